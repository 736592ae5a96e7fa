using System.Collections.Generic;

/// <summary>
/// A quest script. GameEvent creates it by class name and drives it.
/// </summary>
public interface IQuestEvent
{
    /// <summary>
    /// The state to save.
    /// </summary>
    List<object> ArgsEvent();

    /// <summary>
    /// Restores saved state, before the first StartEvent.
    /// </summary>
    void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent);

    /// <summary>
    /// Called every frame while the quest is on; true once its goal is met.
    /// </summary>
    bool StartEvent(GameEvent eGameEvent);

    /// <summary>
    /// Called after the reward is taken; true when the quest is done for good, false to repeat it.
    /// </summary>
    bool PostComplete();
}
