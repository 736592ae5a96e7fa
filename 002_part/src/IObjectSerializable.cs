public interface IObjectSerializable
{
}
