/*
 * Tracks Wood received through GameVars.ProductGetEvent toward a target of thirty and writes the
 * progress into the event comment on every call. Reaching the target returns true without touching
 * stock. The count is persisted as the single element of the args list.
 */
using System.Collections.Generic;

using UnityEngine;
using ProductTypes = Products.ProductTypes;

[Quest(QuestsId.Gather30Wood)]
public partial class QuestEvent_Gather30Wood : IQuestEvent
{
    private const int QuestProductCount = 30;
    private List<object> args;
    //-------------------------------

    private int _questProductAvailable;
    /// <summary>
    /// Guards the one-time subscription. It is not saved, so a new instance subscribes again on its
    /// first call.
    /// </summary>
    private bool _dialog = false;

    public List<object> ArgsEvent()
    {
        this.args = new List<object>();

        this.args.Add(this._questProductAvailable);

        return this.args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        this._questProductAvailable = (int)inputArgs[0];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.ProductGetEvent += this.OnProductGetEvent;
        }

        // Shows the current count and the target of 30, in that order.
        eGameEvent.comment = string.Format(
                LocalizationVars.Instance.localizationStory.GetString(
                        "ids_gatherwood3comment"), 
                this._questProductAvailable, QuestEvent_Gather30Wood.QuestProductCount);

        // Example: a count of 28 plus a report of 5 gives 33, and 33 >= 30 completes.
        if (this._questProductAvailable >= QuestEvent_Gather30Wood.QuestProductCount)
        {
            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        // Other product types, and values that are not ProductTypes, leave the count unchanged.
        if (product is ProductTypes && (ProductTypes)product == ProductTypes.Wood)
        {
            // Negative reports are treated as zero, so spending wood never reduces progress. The
            // count is not capped, so it can exceed 30.
            this._questProductAvailable += Mathf.Max(0, count);
            this._questProductAvailable = Mathf.Max(0, this._questProductAvailable);
        }
    }
}
