/*
 * Runs a hotel that needs at least one worker present. While staffed and not ready, an arrival
 * timer counts toward a random arriveTime. When it is reached, the hotel becomes ready and spawns
 * one or two guests, if fewer than five are present. Guests walk in through scripted states.
 * Clicking while ready collects the product and restarts the timer. After a random life time,
 * Leave walks the current guests out, destroys them and adds the product again. The first worker
 * is also watched for hunger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hotel : BaseBuilding
{
    public List<GameObject> guestsPrefabs;
    /// <summary>
    /// GetRandom is read each time a new arrival time or guest stay is needed.
    /// </summary>
    public RandomInspector randomArrive = new RandomInspector(50, 70);
    public RandomInspector randomLife = new RandomInspector(10, 15);
    private Transform arrivalPoint;
    public Transform guestWP;
    public Transform entrancePoint;

    public float _arriveTimer;
    public float arriveTime;
    /// <summary>
    /// Counts down while guests are present; Arrive resets it.
    /// </summary>
    public float _lifeTimeTimer;
    
    private List<Guest> _guests;
    private List<Guest> _killguests;

    private bool isReady;
    private bool _dialog;

    public Texture marktexture;

    public Vector4 rectMarktexture;

    public Vector4 rectProgressBar;
    public GameObject targetProgressBar;

    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {

    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {

    }

    protected override void Start()
    {
        base.Start();
        
        _guests = new List<Guest>();
        _killguests = new List<Guest>();

        arriveTime = randomArrive.GetRandom;
        _arriveTimer = 0f;        
        arrivalPoint = GameObjectsDictionaryLinks.Links.DarkCabPos;
    }

    protected override void Update()
    {
        
        // Sound plays only while someone is working here.
        if(_audio != null)
        {
            if(WorkersList.Count > 0)
            {
                
                if(!_audio.isPlaying)
                {
                    _audio.Play();
                }
            }
            else
            {
                _audio.Stop();
            }
        }

        if (WorkersList.Count > 0)
        {
            // Only the first worker is checked for hunger.
            BaseCharacter character = WorkersList[0];
            // A starving worker leaves every building named in its queued states, then heads to
            // the nearest food table.
            if (character.hunger.hunger <= 0f)
            {
                List<ICharacter.BehaviourState> statelist = character.StateBehaviours;
                foreach (ICharacter.BehaviourState state in statelist)
                {
                    if (state.Target != null)
                    {
                        BaseBuilding building = state.Target.GetComponent<BaseBuilding>();
                        if (building != null)
                        {
                            building.WorkedLeaved(character);
                        }

                    }
                   
                }

                character.CrossfadeAnimation(CharacterVars.Animations.walkhunger);
                character.GoToNearestFoodTable();

            }
        }

        // The timer advances only while staffed and not ready. Setting isReady before Arrive makes
        // arrivals happen once per cycle, until a click resets it.
        if (WorkersList.Count > 0 && !isReady)
        {     
            
            if (_arriveTimer < arriveTime)
            {
                _arriveTimer += Time.deltaTime;
            }
            else
            {
                isReady = true;
                Arrive();

                // The tutorial dialog is added only the first time guests arrive.
                if (!Finished.hoteltutorial)
                {
                    DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant, LocalizationVars.Instance.localizationStory.GetString("ids_tutorialhotel3"), false));
                    Finished.hoteltutorial = true;
                }
            }
        }

        if (_guests.Count > 0)
        {
            _lifeTimeTimer -= Time.deltaTime;
            // Leave empties _guests, so the countdown stops until the next arrival.
            if (_lifeTimeTimer <= 0)
                Leave();
        }

        foreach (BaseCharacter c in WorkersList)
        {
            // Any worker not playing the greeting animation falls back to trade, so a greeting
            // started by GreetGuest plays and then reverts.
            if (!c.AnimationObject.animation.IsPlaying(CharacterVars.Animations.hotel.ToString()))
            {
                c.CrossfadeAnimation(CharacterVars.Animations.trade);
            }
        }
    }

    protected override void MouseClick()
    {
        if (isReady)
        {            
            // Adds the building's product amount at its position, then starts a new random wait.
            GameVars.Instance.products.AddProduct(new Products.ProductItem(Product.Type, Product.Amount), gameObject.transform.position);
            
            arriveTime = randomArrive.GetRandom;
            _arriveTimer = 0;
            isReady = false;
        }
        else
        {
            // When not ready, a click gets the base building behaviour.
            base.MouseClick();
            return;
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        Rect targetRect = GameObjectToScreenPoint.GetRectangle(targetProgressBar);

        if (WorkersList.Count > 0 && !isReady)
        {
            Rect r = UI.CalculateRect(rectProgressBar);
            r.x = r.y = 0;
            // Places the bar just above the target rectangle, with its right edge at the
            // rectangle's horizontal centre.
            Rect bar = new Rect(targetRect.x + targetRect.width / 2 - r.width, targetRect.y - r.height, r.width, r.height);
            // Percent of the wait elapsed: for example, 30 s of a 60 s arriveTime draws 50.
            PopupGUI.DrawProgressBar(bar, (int)((_arriveTimer / arriveTime) * 100.0f), 0, 100).Invoke();
        }

        if (isReady)
        {
            Rect markSize = new Rect(0, 0, 70, 70);
            Rect r = new Rect(targetRect.x + targetRect.width / 2 - markSize.width, targetRect.y-markSize.height, markSize.width, markSize.height);

            GUI.DrawTexture(r, marktexture, ScaleMode.ScaleToFit);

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

    void Arrive()
    {
        if (_guests.Count < 5)
        {
            // Each arrival restarts the stay timer, even if earlier guests are still present.
            _lifeTimeTimer = randomLife.GetRandom;
            // Random.Range with integers excludes the upper bound, so one or two guests spawn.
            StartCoroutine(SpawnGuests(Random.Range(1, 3)));


        }
    }

    /// <summary>
    /// Spawns one guest per second as a coroutine. Each guest walks to guestWP, triggers
    /// GreetGuest, walks to the entrance and is then moved to layer 11.
    /// </summary>
    IEnumerator SpawnGuests(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject prefab = guestsPrefabs[Random.Range(0, guestsPrefabs.Count)];

            // guest is declared inside the loop, so each layer-change delegate captures its own
            // guest.
            Guest guest = (Guest)ICharacter.SpawnQuest(prefab, arrivalPoint.position);
            _killguests.Add(guest);

            guest.UpdateSpeed();

            guest.SetStateList(new List<ICharacter.BehaviourState>
                                    {
                                        new ICharacter.BehaviourState(typeof (Walk), null, guestWP.position),
                                        new ICharacter.BehaviourState(typeof (CustomAction), null, new System.Action(GreetGuest)),
                                        new ICharacter.BehaviourState(typeof (Walk), null, entrancePoint.position),
                                        new ICharacter.BehaviourState(typeof (CustomAction), null, new System.Action(delegate()
                                                                                                                            {
                                                                                                                                guest.gameObject.ChangeLayer(11);
                                                                                                                            }))
                                    }
                );

            _guests.Add(guest);
            
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Every current guest gets the same two walks, back to guestWP and then to the arrival point,
    /// followed by its own destroy action.
    /// </summary>
    void Leave()
    {
        List<ICharacter.BehaviourState> states = new List<ICharacter.BehaviourState>
                                                     {
                                                             new ICharacter.BehaviourState(typeof (Walk), null, guestWP.position),
                                                             new ICharacter.BehaviourState(typeof (Walk), null, arrivalPoint.position),                                                             
                                                     };

        for (int i = 0; i < _guests.Count; i++)
        {
            Guest guest = _guests[i];
            guest.gameObject.ChangeLayer(Layer.Default);
            
            // The shared walk list is copied for each guest, so adding one guest's destroy action
            // leaves the others' lists unchanged.
            List<ICharacter.BehaviourState> guestStates = new List<ICharacter.BehaviourState>(states);
            guestStates.Add(new ICharacter.BehaviourState(typeof (CustomAction), null, new System.Action(delegate
                                                                                                     {
                                                                                                         Debug.Log("guest leaved: "+i+guest.GetInstanceID());

                                                                                                         Destroy(guest.gameObject);
                                                                                                     })));

            guest.SetStateList(guestStates);
        }
        _guests.Clear();
        arriveTime = randomArrive.GetRandom;
        // Leaving also pays out the hotel's product, separately from the click payout.
        GameVars.Instance.products.AddProduct(new Products.ProductItem(Product.Type, Product.Amount), gameObject.transform.position);
    }

    void GreetGuest()
    {
        foreach (BaseCharacter c in WorkersList)
        {
            c.CrossfadeAnimation(CharacterVars.Animations.hotel);
        }
    }
}
