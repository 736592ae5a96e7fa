public partial class QuestEvent_RepairGolem
{
    /// <summary>
    /// Always reports the post-completion step finished, doing nothing else.
    /// </summary>
    public bool PostComplete()
    {
        return true;
    }
}
