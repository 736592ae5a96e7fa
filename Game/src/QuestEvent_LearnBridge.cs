/*
 * Completes when the Bridgebuilding technology is learned. It checks once at setup whether the
 * technology is already known, and otherwise waits for a matching ProductGetEvent report. The
 * count is saved and restored as the single element of the args list.
 */
using System.Collections.Generic;
using TechnologyType = Technology.TechnologyType;

[Quest(QuestsId.LearnBridge)]
public partial class QuestEvent_LearnBridge : IQuestEvent
{
    /// <summary>
    /// One report of the technology is enough to complete.
    /// </summary>
    private const int QuestProductCount = 1;
    private List<object> args;
    //-------------------------------

    private int _questProductAvailable;
    private bool _dialog = false;
    /// <summary>
    /// The handler compares incoming values against this technology type.
    /// </summary>
    private TechnologyType needTechType = TechnologyType.Bridgebuilding;

    public List<object> ArgsEvent()
    {
        this.args = new List<object>();

        this.args.Add(this._questProductAvailable); //1

        return this.args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        this._questProductAvailable = (int)inputArgs[0]; //1
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.ProductGetEvent += this.OnProductGetEvent;
            // Covers the case where the technology was learned before the quest started, so no
            // event would arrive. The quest then completes on this same call.
            if (GameVars.Instance.technology.IsLearned(needTechType))
            {
                this._questProductAvailable = QuestEvent_LearnBridge.QuestProductCount;
            }
        }

        // Example: with a count of 0, a report of 1 for Bridgebuilding gives 1, which completes on
        // the next call.
        if (this._questProductAvailable >= QuestEvent_LearnBridge.QuestProductCount)
        {
            GameVars.Instance.ProductGetEvent -= this.OnProductGetEvent;

            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        // ProductGetEvent also carries technologies. Anything that is not a TechnologyType equal
        // to needTechType is ignored.
        if (product is TechnologyType && (TechnologyType)product == needTechType)
        {
            // The count is added unclamped, unlike the product quests.
            this._questProductAvailable += count;
        }
    }
}
