/*
 * Monk attack event. The first StartEvent call draws the Monks character, picks a wave size,
 * sounds the alarm and starts the CallWave coroutine, which spawns Unknown enemies and adds each
 * one as an arrow target. Later calls report completion only once the whole wave has spawned and
 * no Unknown enemy remains in SystemVars.EnemiesList. They then reset the counters and set
 * Finished.monks. ArgsEvent returns null, so no progress passes through ArgsEvent and
 * startArgsEvent.
 */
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
    private int _spawnedCount;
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
            // Random.Range with int bounds excludes the upper one, so this adds 1 to 4 and the
            // wave is 6 to 9 enemies.
            _unknownCount = _unknownCount + UnityEngine.Random.Range(1, 5);
            _isAttack = true;

            // A fresh list is needed here because CallWave adds each spawned enemy to it.
            eGameEvent.arrowPointGameObject = new List<GameObject>();
            GameObjectsDictionaryLinks.Links.StartCoroutine(CallWave(eGameEvent));
            Alarm.On();

            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString(eGameEvent.beginQuestDialog), buttonWait: false));
        }
        else
        {
            // The coroutine may still be spawning, so finishing is blocked until it reaches the
            // target count.
            if (_spawnedCount < _unknownCount)
                return false;

            foreach (BaseEnemy enemy in SystemVars.Instance.EnemiesList)
            {
                // Null entries are skipped; destroyed enemies also compare null in Unity, so dead
                // Unknowns do not block completion.
                if (enemy != null)
                    if (enemy.enemyType == BaseEnemy.EnemyType.Unknown)
                        return false;
            }

            // Resetting to the base size lets a later first call pick a new wave size.
            _isAttack = false;
            _unknownCount = 5;
            Finished.monks = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Spawns in rounds, one enemy per spawn point, with a 3 second pause after each round.
    /// Example: 3 points and 7 enemies gives rounds of 3, 3 and 1.
    /// </summary>
    private IEnumerator CallWave(GameEvent eGameEvent)
    {
        // Works on a copy of the spawn point list.
        var spawnPos = new List<Transform>(GameObjectsDictionaryLinks.Links.EnemiesVars.UnknownSpawnPos);

        // Restarts _spawnedCount at 0, so StartEvent sees the wave unfinished until the last
        // spawn.
        for (_spawnedCount = 0; _spawnedCount < _unknownCount;)
        {
            for (var posNum = 0; posNum < spawnPos.Count && _spawnedCount < _unknownCount; posNum++)
            {
                var pos = spawnPos[posNum].transform.position;

                var enemy = ICharacter.SpawnEnemy(GameObjectsDictionaryLinks.Links.EnemiesVars.UnknownPrefab, pos);
                eGameEvent.arrowPointGameObject.Add(enemy.gameObject);
                enemy.gameObject.name += "_" + _spawnedCount;

                if (!SystemVars.Instance.EnemiesList.Contains(enemy as BaseEnemy))
                    SystemVars.Instance.EnemiesList.Add(enemy as BaseEnemy);

                _spawnedCount++;
            }

            yield return new WaitForSeconds(3);
        }
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }
}
