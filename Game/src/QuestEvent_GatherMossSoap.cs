/*
 * Gathering quest that counts PurpleMoss received through GameVars.ProductGetEvent. It completes
 * only once ten are counted and the SolidSoap artifact is learned, then removes ten PurpleMoss
 * from stock. The progress count goes through ArgsEvent and startArgsEvent. The dialog flag does
 * not, so a restored instance resubscribes on its first call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_GatherMossSoap : IQuestEvent
{
    private const int _questProductCount = 10;
    private List<Object> args;
    private int _questProductAvailable;
    private bool _dialog;
    /// <summary>
    /// Second completion condition, checked alongside the moss count.
    /// </summary>
    private Artifacts.ArtifactTypes _requiredArtifact = Artifacts.ArtifactTypes.SolidSoap;

    public List<Object> ArgsEvent()
    {
        args = new List<Object>();
        args.Add(_questProductAvailable);
        return args;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent)
    {
        _questProductAvailable = (int) inputArgs[0];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }

        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_farmingComment"), _questProductAvailable, _questProductCount);
        // Hides the arrow once any PurpleMoss is in stock. This follows the store's current
        // amount, not the quest's own count.
        if (GameVars.Instance.products.GetProductCount(Products.ProductTypes.PurpleMoss) > 0)
        {
            eGameEvent.showArrow = false;
        }
        
        // Both conditions are needed: ten counted moss alone does not finish the quest until
        // SolidSoap is learned.
        if (_questProductAvailable >= _questProductCount && GameVars.Instance.artifacts.IsLearned(_requiredArtifact))
        {
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.PurpleMoss, _questProductCount));
            GameVars.Instance.ProductGetEvent -= OnProductGetEvent;
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        GameVars.Instance.artifacts.GetArtifact(Artifacts.ArtifactTypes.ExplodePotion);

        throw new NotImplementedException();
    }

    /// <summary>
    /// Counts PurpleMoss only; negative counts add 0 and the total is not capped, so it may exceed
    /// ten.
    /// </summary>
    void OnProductGetEvent(object product, int count)
    {
        if (product is Products.ProductTypes)
        {
            var productType = (Products.ProductTypes) product;

            if (productType == Products.ProductTypes.PurpleMoss)
            {
                _questProductAvailable += Mathf.Max(0, count);
                _questProductAvailable = Mathf.Max(0, _questProductAvailable);
            }
        }
    }
}
