/*
 * Runs a leprechaun that hops between an event's spawn points and calls waves of enemies. Spawn
 * places it and Init sets its state. Update then alternates two phases: while idle it counts down
 * time and can be hit, and when the timer runs out CallWave spawns a wave, during which hits do
 * nothing and Update only prunes dead enemies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterLepreQuest : MonoBehaviour
{
    public int HP;

    public float time;
    public float _currentTime;

    private bool CallWaveFlag = true;

    private int _enemieCount = 5;

    private int posNum;
    private int posNumMax;

    private List<Vector3> SpawnPos;

    private GameEvent _eGameEvent;

    private GameObject enemiePrefab;
    private List<BaseEnemy> EnemiesList;
    private int _spawnedCount;

    public static GameObject Spawn(GameEvent eGameEvent)
    {
        // objectsForEvent[0] is the leprechaun prefab and the rest are spawn points, so 4 objects
        // give 3 points at list indices 0 to 2, which Random.Range with its exclusive upper bound
        // covers.
        int _posNumMax = eGameEvent.objectsForEvent.Count - 1;
        int _posNum = UnityEngine.Random.Range(0, _posNumMax);
        List<Vector3> _SpawnPos = new List<Vector3>();
        for (int i = 1; i <= _posNumMax; i++)
        {
            _SpawnPos.Add(eGameEvent.objectsForEvent[i].transform.position);
        }

        var leprechaun = Instantiate(eGameEvent.objectsForEvent[0], _SpawnPos[_posNum],
                             eGameEvent.objectsForEvent[0].transform.rotation) as GameObject;

        CharacterLepreQuest lepreQuest = leprechaun.GetComponent<CharacterLepreQuest>();
        lepreQuest.Init(_posNumMax, _posNum, _SpawnPos, eGameEvent);
        return leprechaun;
    }

    private void Init(int _posNumMax, int _posNum, List<Vector3> _SpawnPos, GameEvent eGameEvent)
    {
        // Counting the wave as fully spawned lets the idle phase begin at once, before any wave.
        _spawnedCount = _enemieCount;
        EnemiesList = new List<BaseEnemy>();

        posNumMax = _posNumMax;
        posNum = _posNum;
        SpawnPos = _SpawnPos;
        _eGameEvent = eGameEvent;

        _currentTime = time;
    }

    private void Update()
    {
        // Idle only with no wave running, the last wave fully spawned and all its enemies gone.
        if (CallWaveFlag && EnemiesList.Count == 0 && _spawnedCount >= _enemieCount)
        {
            ChangeLayerRecursive.ChangeLayer(transform, (int)Layer.Char);
            if (_currentTime > 0)
            {
                _currentTime -= Time.deltaTime;
            }
            else
            {
                GameObjectsDictionaryLinks.Links.StartCoroutine(CallWave());
                Alarm.On();

                _currentTime = time;

                TranslatePos();
            }

            // HP is checked only while idle, so the leprechaun cannot be removed while a wave is
            // still on the field.
            if (HP <= 0)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Killed thieves are destroyed objects, equal to null only by Unity's ==.
            EnemiesList.RemoveAll(e => e == null);
        }
    }

    public void MouseUp()
    {
        // Hits count only in the idle phase; each costs one HP and moves it to a random point,
        // possibly the same one.
        if (CallWaveFlag && EnemiesList.Count == 0 && _spawnedCount >= _enemieCount)
        {
            HP--;
            TranslatePos();
        }
    }

    private void TranslatePos()
    {
        posNum = UnityEngine.Random.Range(0, posNumMax);

        transform.position = SpawnPos[posNum];
    }

    private System.Collections.IEnumerator CallWave()
    {
        EnemiesList = new List<BaseEnemy>();

        CallWaveFlag = false;
        // Switched from the Char layer while the wave spawns; Update sets it back.
        ChangeLayerRecursive.ChangeLayer(transform, 11);
        List<Transform> spawnPos = new List<Transform>(GameObjectsDictionaryLinks.Links.EnemiesVars.KnightSpawnPos);

        _spawnedCount = 0;
        // Each pass spawns one enemy at each knight spawn point until five exist, waiting 3
        // seconds between passes: with 2 points the passes spawn 2, 2 and 1.
        while (_spawnedCount < _enemieCount)
        {
            for (int posNum = 0; posNum < spawnPos.Count; posNum++)
            {
                if (_spawnedCount < _enemieCount)
                {
                    Vector3 pos = spawnPos[posNum].transform.position;

                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            enemiePrefab = GameObjectsDictionaryLinks.Links.EnemiesVars.FlyingPigPrefab;
                            break;
                        case 1:
                            enemiePrefab = GameObjectsDictionaryLinks.Links.EnemiesVars.UnknownPrefab;
                            break;
                        case 2:
                            enemiePrefab = GameObjectsDictionaryLinks.Links.EnemiesVars.KnightPrefab;
                            break;
                    }

                    var enemie = ICharacter.SpawnEnemy(enemiePrefab, pos);
                    _eGameEvent.arrowPointGameObject.Add(enemie.gameObject);
                    enemie.gameObject.name += "_" + _spawnedCount.ToString(); //debug - rename

                    _spawnedCount++;

                    if (!EnemiesList.Contains(enemie as BaseEnemy))
                        EnemiesList.Add(enemie as BaseEnemy);
                }
            }

            yield return new WaitForSeconds(3.0f);
        }

        // Back to idle only once all five are spawned; Update then waits for them to die.
        CallWaveFlag = true;
    }
}
