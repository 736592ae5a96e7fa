/*
 * Counts NorthMead products received through GameVars.ProductGetEvent and shows the progress in
 * the event comment. At six, it completes a scripted sequence: event object 1 moves to layer 19,
 * six meads leave stock, and object 0 moves to the Dialog layer. The pathfinding graphs are then
 * rescanned, the recipe is unlocked, the reward products are granted and comic 3 plays. Progress
 * persists as a single int through ArgsEvent and startArgsEvent.
 */
using System.Collections.Generic;

using UnityEngine;

using ProductTypes = Products.ProductTypes;

[Quest(QuestsId.CookNorthMeads)]
public partial class QuestEvent_CookNorthMeads : IQuestEvent
{
    private const int QuestProductCount = 6;
    private List<object> args;

    //-------------------------------

    private int _questProductAvailable;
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
        // The completion branch indexes 0 and 1, so the event needs at least two linked objects.
        List<GameObject> eventObjects = eGameEvent.objectsForEvent;
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.ProductGetEvent += this.OnProductGetEvent;
        }

        // The current count and the target are the two format arguments.
        eGameEvent.comment = string.Format(
                LocalizationVars.Instance.localizationStory.GetString("ids_cooknorthmeadcomment"), 
                this._questProductAvailable, QuestEvent_CookNorthMeads.QuestProductCount);

        // Example: a count of 5 plus a report of 2 gives 7, which is at least 6 and completes.
        // Exactly 6 meads are removed.
        if (this._questProductAvailable >= QuestEvent_CookNorthMeads.QuestProductCount)
        {
            //Inn появляется!
            ChangeLayerRecursive.ChangeLayer(eventObjects[1], 19, false);
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(ProductTypes.NorthMead, QuestEvent_CookNorthMeads.QuestProductCount));
            //Dwarven Counter уходит
            ChangeLayerRecursive.ChangeLayer(eventObjects[0], ChangeLayerRecursive.Layers.Dialog, false);

            // The rescan comes after both objects have changed layers.
            AstarPath pf = GameObjectsDictionaryLinks.Links.PathfindingSystem;
            pf.ScanWithGUI();

            Finished.RecipesAvailable.Add(ProductTypes.NorthMead);
            GameVars.Instance.products.AddProduct(eGameEvent.rewardProducts);

            Comics.Play(3);
            // The handler is removed only after the rewards and the comic, as the last step before
            // returning true.
            GameVars.Instance.ProductGetEvent -= this.OnProductGetEvent;
            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        if (product is ProductTypes && (ProductTypes)product == ProductTypes.NorthMead)
        {
            // Only positive counts raise progress. The result is kept at zero or above.
            this._questProductAvailable += Mathf.Max(0, count);
            this._questProductAvailable = Mathf.Max(0, this._questProductAvailable);
        }
    }
}
