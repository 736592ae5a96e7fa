/// <summary>
/// Holds one static flag, isQuestOn, that any code can read or set.
/// </summary>
public static class HotelRepeat
{
    public static bool isQuestOn;
}
