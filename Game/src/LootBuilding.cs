/*
 * Runs a harvestable pile backed by a queue of Loot entries. The front entry sets Product,
 * WorkingTime and an artifact. Each elapsed work time removes it, gives its product to the worker,
 * grants the artifact and loads the next entry. When the queue is empty, all workers are released
 * and the building destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootBuilding : BaseBuilding
{
    public bool hideCharacter;
    public List<Loot> loot;
 

    private Artifacts.ArtifactTypes _currentArtifact;
    protected override void Start()
    {
        base.Start();
        Type = BuildingType.Loot;

        // With an empty list, the base building's product and working time stay in use.
        if (loot.Count > 0)
        {
            Product = loot[0].Product;
            WorkingTime = loot[0].HarvestTime;
            _currentArtifact = loot[0].artifactItem;
        }
    }

    public override bool WorkerArrived(BaseCharacter character)
    {        
        if (base.WorkerArrived(character))
        {          
            return true; 
        }
        return false;
    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {
        if (loot.Count > 0)
        {
            // The entry is removed first, but Product and _currentArtifact still hold its values
            // until the next entry is loaded below.
            loot.RemoveAt(0);

            if (Product.Amount > 0 && bchar != null)
            {
                bchar.Product = Product;

                bchar.GetNearestWarehouse();   
            }

            // Entries with artifact None grant nothing.
            if(_currentArtifact != Artifacts.ArtifactTypes.None)
            {                    
                GameVars.Instance.artifacts.GetArtifact(_currentArtifact);
            }

            if (loot.Count > 0)
            {
                Product = loot[0].Product;
                WorkingTime = loot[0].HarvestTime;
                _currentArtifact = loot[0].artifactItem;
            }
            
        }
        else
        {
            List<BaseCharacter> workers = new List<BaseCharacter>(WorkersList);
            foreach (BaseCharacter c in workers)
            {
                c.SetStateList(new List<ICharacter.BehaviourState>());

                WorkedLeaved(c);
            }
            Destroy();
        }
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
        List<ICharacter.BehaviourState> states = new List<ICharacter.BehaviourState>();

        if (character != null)
        {
            if (character.Product.Amount > 0)
            {
                states.Add(new ICharacter.BehaviourState(typeof (Work), _base));
            }

            // The worker returns to the pile while loot remains, otherwise it walks to the town
            // centre.
            states.Add(loot.Count > 0
                       ? new ICharacter.BehaviourState(typeof (Work), gameObject)
                       : new ICharacter.BehaviourState(typeof (Walk), GameObjectsDictionaryLinks.Links.TownCenter));


            WorkedLeaved(character);
            character.SetStateList(states);
        }
        if (loot.Count == 0)
        {
            Destroy();
        }
    }


    protected override void OnGUI()
    {
        base.OnGUI();
        if (WorkersList.Count > 0)
        {

            Rect r = GameObjectToScreenPoint.GetRectangle(gameObject);
            r.height = 20.0f;
            r.y -= r.height;

            // Example: 3 s of a 12 s WorkingTime draws 25 percent.
            PopupGUI.DrawProgressBar(r, (int)(((workingTimeLapsed / WorkingTime) * 100.0f)), 0, 100).Invoke();
        }
    }

    public static void Spawn(GameObject prefabToSpawn, Vector3 position, List<Loot> loot)
    {
        GameObject go = Instantiate(prefabToSpawn, position, Quaternion.identity) as GameObject;
        LootBuilding lootBuilding = go.GetComponent<LootBuilding>();
        // Start has not run yet when Instantiate returns, so it sees this list and loads its first
        // entry.
        lootBuilding.loot = loot;
    }

    protected override void Update()
    {
        base.Update();

       

        foreach (BaseCharacter c in WorkersList)
        {
            c.CrossfadeAnimation(workAnimation);
        }
    }
}
