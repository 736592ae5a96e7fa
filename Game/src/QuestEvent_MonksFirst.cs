using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using System.Linq;

public class QuestEvent_MonksFirst : IQuestEvent
{
    private List<Object> args;
    private bool _isAttack;
    private int i;
    private int _unknownCount = 5;

    public List<Object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent)
    {
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_isAttack)
        {
            CharacterGui.Draw(Characters.Monks);
            _unknownCount = _unknownCount + UnityEngine.Random.Range(1, 5);
            _isAttack = true;

            eGameEvent.arrowPointGameObject = new List<GameObject>();
            GameObjectsDictionaryLinks.Links.StartCoroutine(CallWave(eGameEvent));
            Alarm.On();

            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString(eGameEvent.beginQuestDialog), buttonWait: false));
        }
        else
        {
            if (i < _unknownCount)
                return false;

            foreach (BaseEnemy _unknownes in SystemVars.Instance.EnemiesList)
            {
                if (_unknownes != null)
                    if (_unknownes.enemyType == BaseEnemy.EnemyType.Unknown)
                        return false;
            }

            _isAttack = false;
            _unknownCount = 5;
            Finished.monks = true;
            return true;
        }

        return false;
    }

    private IEnumerator CallWave(GameEvent eGameEvent)
    {
        var spawnPos = new List<Transform>(GameObjectsDictionaryLinks.Links.EnemiesVars.UnknownSpawnPos);

        for (i = 0; i < _unknownCount;)
        {
            for (var posNum = 0; posNum < spawnPos.Count && i < _unknownCount; posNum++)
            {
                var pos = spawnPos[posNum].transform.position;

                var go = ICharacter.SpawnEnemy(GameObjectsDictionaryLinks.Links.EnemiesVars.UnknownPrefab, pos);
                eGameEvent.arrowPointGameObject.Add(go.gameObject);
                go.gameObject.name += "_" + i;

                if (!SystemVars.Instance.EnemiesList.Contains(go as BaseEnemy))
                    SystemVars.Instance.EnemiesList.Add(go as BaseEnemy);

                i++;
            }

            yield return new WaitForSeconds(3);
        }
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }
}
