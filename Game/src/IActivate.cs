/// <summary>
/// A contract for objects that are activated by one parameterless call.
/// </summary>
public interface IActivate
{
    void ActivateObject();
}
