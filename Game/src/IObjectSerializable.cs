/// <summary>
/// An empty marker interface that asks no members of its implementers.
/// </summary>
public interface IObjectSerializable
{
}
