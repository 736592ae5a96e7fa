/*
 * Counts FamilyDinner products reported through GameVars.ProductGetEvent and writes the progress
 * into the event comment on every call. When the count reaches six, it unsubscribes, removes six
 * dinners from stock, unlocks the recipe and moves event object 0 to the Dialog layer. The count
 * is the only saved state: ArgsEvent stores it as a one-element list and startArgsEvent reads it
 * back from index 0.
 */
using System.Collections.Generic;

using UnityEngine;

using ProductTypes = Products.ProductTypes;

[Quest(QuestsId.CookFamilyDinners)]
public partial class QuestEvent_CookFamilyDinners : IQuestEvent
{
    /// <summary>
    /// The target count is also the amount removed from stock on completion and the second value
    /// shown in the comment.
    /// </summary>
    private const int QuestProductCount = 6;
    private List<object> args;
    //-------------------------------

    private int _questProductAvailable;
    private bool _dialog = false;
    private bool _poodlePlaced = false;

    /// <summary>
    /// The list layout must match startArgsEvent, which casts index 0 to int.
    /// </summary>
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
        // _poodlePlaced is not saved, so a new instance moves object 0 back to the Default layer
        // on its first call.
        if (!this._poodlePlaced)
        {
            ChangeLayerRecursive.ChangeLayer(eGameEvent.objectsForEvent[0], ChangeLayerRecursive.Layers.Default);
            this._poodlePlaced = true;
        }

        // Subscribes once. The handler stays attached until the target is reached.
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.ProductGetEvent += this.OnProductGetEvent;
        }

        // Passes the current count and the target, in that order, as format arguments.
        eGameEvent.comment = string.Format(
                LocalizationVars.Instance.localizationStory.GetString("ids_cookfamilydinnercomment"), 
                this._questProductAvailable,
                QuestEvent_CookFamilyDinners.QuestProductCount);

        // Example: receiving 4 dinners and then 3 gives a count of 7, and 7 >= 6 completes. Only 6
        // are removed, because the removal uses the constant rather than the count.
        if (this._questProductAvailable >= QuestEvent_CookFamilyDinners.QuestProductCount)
        {
            GameVars.Instance.ProductGetEvent -= this.OnProductGetEvent;
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(ProductTypes.FamilyDinner, QuestEvent_CookFamilyDinners.QuestProductCount));
            Finished.RecipesAvailable.Add(ProductTypes.FamilyDinner);

            //Poodle уходит
            ChangeLayerRecursive.ChangeLayer(eGameEvent.objectsForEvent[0], ChangeLayerRecursive.Layers.Dialog);

            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        // The event passes the product as object, so anything that is not a FamilyDinner
        // ProductTypes value is ignored.
        if (product is ProductTypes && (ProductTypes)product == ProductTypes.FamilyDinner)
        {
            // A negative count adds nothing, so losing dinners never lowers progress. The second
            // Max clamps a negative restored value to zero.
            this._questProductAvailable += Mathf.Max(0, count);
            this._questProductAvailable = Mathf.Max(0, this._questProductAvailable);
        }
    }
}
