public partial class QuestEvent_Gather10Ore
{
    /// <summary>
    /// Always reports the post-completion step finished, doing nothing else.
    /// </summary>
    public bool PostComplete()
    {
        return true;
    }
}
