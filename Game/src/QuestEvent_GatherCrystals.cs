/*
 * Counts Crystals products reported through GameVars.Instance.ProductGetEvent until 10 are
 * gathered. The first StartEvent call subscribes, and each call writes the count and target into
 * the event comment. Reaching the target unsubscribes and reports completion. The count goes out
 * through ArgsEvent and comes back through startArgsEvent as one boxed int.
 */
using System.Collections.Generic;

public class QuestEvent_GatherCrystals : IQuestEvent
{
    private List<object> args;
    const int QuestProductCount = 10;

    private int _questProductAvailable;
    private bool _dialog;
    public List<object> ArgsEvent()
    {
        args = new List<object>();
        args.Add(_questProductAvailable);
        return args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        _questProductAvailable = (int)inputArgs[0];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }


        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_gathercrystalscomment"), _questProductAvailable, QuestProductCount);
    
        if (_questProductAvailable >= QuestProductCount)
        {
            GameVars.Instance.ProductGetEvent -= OnProductGetEvent;
            
            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        // The product arrives as object, so the type test guards the unboxing cast; souvenir
        // values and other product types fall through.
        if (product is Products.ProductTypes && (Products.ProductTypes)product == Products.ProductTypes.Crystals)
        {
            // A negative count adds 0, so the progress only grows.
            _questProductAvailable += UnityEngine.Mathf.Max(0, count);
            _questProductAvailable = UnityEngine.Mathf.Max(0, _questProductAvailable);
        }
    }
    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
