/*
 * Counts RockyHoney received through GameVars.ProductGetEvent toward a target of five and shows
 * the progress in the event comment. On completion it removes five honey from stock. The count is
 * saved and restored through a one-element args list.
 */
using System.Collections.Generic;

using UnityEngine;
using ProductTypes = Products.ProductTypes;

[Quest(QuestsId.Gather5Honey)]
public partial class QuestEvent_Gather5Honey : IQuestEvent
{
    /// <summary>
    /// The target is also the amount removed from stock when the quest completes.
    /// </summary>
    private const int QuestProductCount = 5;
    private List<object> args;

    //-------------------------------

    private int _questProductAvailable;
    private bool _dialog = false;

    public List<object> ArgsEvent()
    {
        this.args = new List<object>();

        this.args.Add(this._questProductAvailable); //1

        return this.args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        // Expects an int at index 0, in the layout produced by ArgsEvent.
        this._questProductAvailable = (int)inputArgs[0]; //1
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.ProductGetEvent += this.OnProductGetEvent;
        }

        // The format arguments are the current count followed by the target.
        eGameEvent.comment = string.Format(
                LocalizationVars.Instance.localizationStory.GetString(
                        "ids_gatherhoneycomment"), 
                this._questProductAvailable, 
                QuestEvent_Gather5Honey.QuestProductCount);

        // Example: a count of 3 plus a report of 4 gives 7, which completes. Only 5 honey are
        // removed, leaving the other 2 in stock.
        if (this._questProductAvailable >= QuestEvent_Gather5Honey.QuestProductCount)
        {
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(ProductTypes.RockyHoney, QuestEvent_Gather5Honey.QuestProductCount));
            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        // Only RockyHoney values advance the count.
        if (product is ProductTypes && (ProductTypes)product == ProductTypes.RockyHoney)
        {
            // Negative counts contribute nothing. The running total is kept at zero or above but
            // is not capped at 5.
            this._questProductAvailable += Mathf.Max(0, count);
            this._questProductAvailable = Mathf.Max(0, this._questProductAvailable);
        }
    }
}
