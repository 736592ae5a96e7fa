/// <summary>
/// Names the layer indices 0, 8 and 10 for the ChangeLayer overload that takes a Layer.
/// </summary>
public enum Layer
{
    Default = 0,
    MiniGame = 8,
    Char = 10
}
