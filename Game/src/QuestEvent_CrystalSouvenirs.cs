/*
 * Counts Crystal souvenirs reported through GameVars.Instance.ProductGetEvent until 9 are held,
 * refreshing the event comment with the progress on each StartEvent call. The count goes out
 * through ArgsEvent and comes back through startArgsEvent as one boxed int. On completion it
 * removes 9 crystals from GameVars.Instance.souvenirs and adds Crystal to Finished.SouvAvailable.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_CrystalSouvenirs : IQuestEvent
{
    private List<object> args;
    const int QuestProductCount = 9;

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


       // The localized format string receives the current count and the target, for example 4 and
       // 9.
       eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_crystalsouvenirscomment"), _questProductAvailable, QuestProductCount);

        if (_questProductAvailable >= QuestProductCount)
        {
            GameVars.Instance.souvenirs.RemoveItem(Souvenir.SouvenirItem.Crystal, QuestProductCount);
            Finished.SouvAvailable.Add(Souvenir.SouvenirItem.Crystal);
            return true;
        }

        return false;
    }

    private void OnProductGetEvent(object product, int count)
    {
        if (product is Souvenir.SouvenirItem && (Souvenir.SouvenirItem)product == Souvenir.SouvenirItem.Crystal)
        {
            // Negative counts are clamped to 0 before adding, so a loss of souvenirs does not
            // lower progress; a count of -3 adds nothing.
            _questProductAvailable += Mathf.Max(0, count);
            _questProductAvailable = Mathf.Max(0, _questProductAvailable);
        }
    }
    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
