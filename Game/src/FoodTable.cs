/*
 * Runs an eating station that stays open to many characters at once. Each frame, every worker not
 * waiting tries to eat; a successful meal raises hunger until it reaches 100, and then the worker
 * leaves. Workers who get no food wait. Every waitTime seconds, waiting workers retry, and those
 * still without food are sent to a random food source. The table's texture also follows the stored
 * food amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodTable : BaseBuilding
{
    public List<BaseBuilding> foodSources;

    public GameObject changeTextureGo;

    private List<BaseCharacter> _waitChars;
    private float _waitTimeElapsed;
    public float waitTime = 5f;
    private int _foodMaximum
    {
        // The food cap is read fresh on each access, so a changed maximum shows up at once.
        get { return GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Food); }
    }

    protected override void Start()
    {
        base.Start();
        Type = BuildingType.FoodTable;
        if (!SystemVars.Instance.FoodTableList.Contains(this))
            SystemVars.Instance.FoodTableList.Add(this);
        // Zero multipliers mean working here costs no hunger or tiredness.
        workHungerMultiply = 0f;
        workTiredMultiply = 0f;
        workersMaximum = 1000;
        _waitChars = new List<BaseCharacter>();
    }

    protected override void OnGUI()
    {

    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        // A character who is already full does not join; it moves on to its next state and true is
        // returned.
        if (character.hunger.hunger < 100f)
        {
            if (base.WorkerArrived(character))
            {
                character.CrossfadeAnimation(workAnimation);
                return true;
            }

            return false;
        }
        else
        {
            character.NextState();
            return true;
        }
    }

    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
    }
    
    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {

    }

    protected override void Update()
    {
        List<BaseCharacter> charlist = new List<BaseCharacter>(WorkersList);
        foreach (BaseCharacter c in charlist)
        {
            // Waiting workers are handled only by the timed retry below, not every frame.
            if (_waitChars.Contains(c))
            {
                continue;
            }

            if (c.hunger.EatFood())
            {
                if (c.hunger.hunger < 100f)
                {
                    c.CrossfadeAnimation(workAnimation);
                    // Hunger rises by 100 over WorkingTime seconds. Example: with WorkingTime 10
                    // and a 0.02 s frame, each frame adds 0.2.
                    c.hunger.AddHunger(100f * Time.deltaTime / WorkingTime);
                }
                else
                {
                    WorkedLeaved(c);
                    c.NextState();
                    c.hunger.orderedToEat = false;
                }

            }
            else
            {
                c.CrossfadeAnimation(waitAnimation);
                _waitChars.Add(c);
            }

          
        }

        _waitTimeElapsed += Time.deltaTime;
        if (_waitTimeElapsed >= waitTime)
        {
            _waitTimeElapsed = 0f;
            List<BaseCharacter> waitcharlist = new List<BaseCharacter>(_waitChars);
            foreach (BaseCharacter c in waitcharlist)
            {

                if (c.hunger.EatFood())
                {
                    _waitChars.Remove(c);
                    continue;
                }

                // With no food sources, a waiting worker stays in the list and retries at the next
                // interval.
                if (foodSources.Count > 0)
                {
                    GameObject foodSource = foodSources[Random.Range(0, foodSources.Count)].gameObject;
                    WorkedLeaved(c);
                    _waitChars.Remove(c);
                    c.hunger.orderedToEat = false;

                    c.SetStateList(new List<ICharacter.BehaviourState> {new ICharacter.BehaviourState(typeof (Work), foodSource)});

                }

            }


        }

        // With a maximum of 100: stock of 90 or more uses texture 0, above 50 uses 1, above 0 up
        // to 50 uses 2, and none uses 3. Halving the maximum is integer division, so a maximum of
        // 101 halves to 50.
        if (GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) >=
            _foodMaximum - _foodMaximum * 0.1f)
        {
            changeTextureGo.renderer.material.mainTexture = BuildingLevelTextures[0].back;
        }
        else if (GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) > (_foodMaximum / 2) &&
                 GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) <= _foodMaximum)
        {
            changeTextureGo.renderer.material.mainTexture = BuildingLevelTextures[1].back;
        }
        else if (GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) > 0 &&
                 GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) <= (_foodMaximum / 2))
        {
            changeTextureGo.renderer.material.mainTexture = BuildingLevelTextures[2].back;
        }
        else
        {
            changeTextureGo.renderer.material.mainTexture = BuildingLevelTextures[3].back;
        }


    }
}
