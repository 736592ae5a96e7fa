/*
 * Takes snapshots of live game state into serializable objects and writes them back when a save is
 * loaded. The state covers buildings, characters, quests, inventories, tutorial flags, square
 * upgrades and bonus amounts. Each snapshot class reads a live object or static globals in its
 * constructor, and its ApplyTo or Apply pushes the values onto objects that already exist, so the
 * scene must be built before restoring. Values that depend on the building type are packed by
 * position into an untyped args list, and the order must match between the constructor and
 * ApplyTo. Buildings and destroyed objects are found again through strings made from their
 * position and names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class ObjectSerializable
{
    #region Serializable

    /// <summary>
    /// Copies a Vector3 into plain float fields so it can be serialized. It is used for positions,
    /// Euler-angle rotations and the Vector3 arguments of behaviour states.
    /// </summary>
    [Serializable]
    public class SerializableVector3 : IObjectSerializable
    {
        public float X;
        public float Y;
        public float Z;

        public SerializableVector3(Vector3 v)
        {
            X = v.x;
            Y = v.y;
            Z = v.z;
        }

        public SerializableVector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3 ToVector()
        {
            return new Vector3(X, Y, Z);
        }
    }

    [Serializable]
    public class SerializableBuildingList : IObjectSerializable
    {
        public List<SerializableBuilding> serializableBuildings;

        /// <summary>
        /// Makes one snapshot for each non-null building. If a snapshot throws, the error is logged
        /// and that building is left out, so the result can be shorter than the input and its
        /// indexes need not match the input's.
        /// </summary>
        public SerializableBuildingList(List<BaseBuilding> buildings)
        {
            serializableBuildings = new List<SerializableBuilding>();

            foreach (var building in buildings)
            {
                if (building == null) continue;
                try
                {
                    serializableBuildings.Add(new SerializableBuilding(building));
                }
                catch
                {
                    Debug.LogError("Error SerializableBuildingList Add :" + building);
                }
            }
        }
    }

    [Serializable]
    public class SerializableBuilding : IObjectSerializable
    {
        /// <summary>
        /// Splits the magic type number from the remaining lifetime in each magics entry, so type 3
        /// with lifetime 12.5 gives the text 3, the separator, then 12.5.
        /// </summary>
        private const Char Separator = ':';

        #region vars

        private float _levelingUp;
        public List<int> ProductPerLevel;
        public Products.ProductItem Product;
        /// <summary>
        /// Holds the world position at save time.
        /// </summary>
        public SerializableVector3 id; //float x, float y, float z
        public String name;
        public int type;
        public int layer;
        public int level;
        public float WorkingTime;
        public float workingTimeLapsed;
        public List<String> magics;
        /// <summary>
        /// Holds values for one building subtype in a fixed order. ApplyTo reads them by index, so
        /// each branch of the constructor must append in exactly the order its matching ApplyTo
        /// branch reads.
        /// </summary>
        public List<Object> args;
        public bool colliderEnabled;
        private float workTiredMultiply;
        private List<float> WorkingTimePerLevel;
        private float magicWorkSpeedUp;
        private List<float> levelUpTime;

        #endregion

        /// <summary>
        /// Copies the fields every building shares, then appends the values of the first matching
        /// subtype. List fields such as WorkingTimePerLevel, levelUpTime and ProductPerLevel are
        /// assigned by reference, so the snapshot shares those lists with the building until it is
        /// written out.
        /// </summary>
        public SerializableBuilding(BaseBuilding building)
        {
            _levelingUp = building._levelingUp;
            workTiredMultiply = building.workTiredMultiply;
            WorkingTimePerLevel = building.WorkingTimePerLevel;
            magicWorkSpeedUp = building.magicWorkSpeedUp;
            levelUpTime = building.levelUpTime;
            id = new SerializableVector3(building.gameObject.transform.position);
            name = building.Name;
            // Builds a new item from the product's type and amount instead of keeping the
            // building's product object.
            Product = new Products.ProductItem(building.Product.Type, building.Product.Amount);
            type = (int) building.Type;
            layer = building.gameObject.layer;
            level = building.BuildingLevel;
            workingTimeLapsed = building.workingTimeLapsed;
            WorkingTime = building.WorkingTime;
            colliderEnabled = building.collider.enabled;
            ProductPerLevel = building.ProductPerLevel;
            args = new List<object>();

            // Only the first type in this chain that matches adds values. A building of none of
            // these types leaves args empty, and ApplyTo then skips all type-specific restoring.
            if (building is Building)
            {
                args.Add((building as Building).ProductCountAvailable);
                args.Add((building as Building)._productCountRegenerationElapsed);
            }
            else if (building is LootBuilding)
            {
                args.Add((building as LootBuilding).loot.Count);
            }
            else if (building is GardenCell)
            {
                args.Add((building as GardenCell).productIndex);

                // The stored flag is false only when the cell is not empty and finished. An empty
                // cell stores true, and a non-empty, unfinished cell also stores true. ApplyTo
                // writes this value back into empty.
                if (!(building as GardenCell).empty && !(building as GardenCell).finished)
                    args.Add(true);
                else
                    args.Add((building as GardenCell).empty);
                args.Add((building as GardenCell).finished);
                args.Add((building as GardenCell).num);
            }
            else if (building is Farm)
            {
                args.Add((building as Farm).state);
                args.Add((building as Farm).availableProducts);
            }
            else if (building is OrderBuilding_Laboratory)
            {
                args.Add((building as OrderBuilding_Laboratory)._payed);
                // Stores the technology by name, or null when there is none. ApplyTo looks the
                // name up again among the known technologies.
                args.Add((building as OrderBuilding_Laboratory)._technology == null ? null : (building as OrderBuilding_Laboratory)._technology.name);
            }
            else if (building is OrderBuilding_Workshop)
            {
                args.Add((building as OrderBuilding_Workshop)._payed);
                args.Add((building as OrderBuilding_Workshop)._started);
                args.Add((building as OrderBuilding_Workshop)._itemCount);

                // Stores workshop recipes only by name. On load, each name is matched against
                // workshopRecipts.
                var recipeNames = new List<object>();

                foreach (var recipe in (building as OrderBuilding_Workshop)._recipeItems)
                {
                    recipeNames.Add(recipe.name);
                }

                args.Add(recipeNames);
            }
            else if (building is OrderBuilding_Kitchen)
            {
                // Unlike the workshop, the kitchen and souvenir shop store their recipe lists as
                // objects, so ApplyTo casts them back directly.
                args.Add((building as OrderBuilding_Kitchen)._recipeItems);
                args.Add((building as OrderBuilding_Kitchen)._payed);
                args.Add((building as OrderBuilding_Kitchen)._started);
            }
            else if (building is OrderBuilding_SouvenirShop)
            {
                args.Add((building as OrderBuilding_SouvenirShop)._recipeItems);
                args.Add((building as OrderBuilding_SouvenirShop)._payed);
                args.Add((building as OrderBuilding_SouvenirShop)._started);
                args.Add((building as OrderBuilding_SouvenirShop)._souvenir);
                args.Add((building as OrderBuilding_SouvenirShop)._itemCount);
                args.Add((building as OrderBuilding_SouvenirShop)._recipeOrders);
            }
            else if (building is Theatre)
            {
                args.Add((building as Theatre)._cooldown);
                // Saves the cooldown, whether the character is playing and its play time. ApplyTo
                // restarts play with that time only when the flag is true.
                args.Add((building as Theatre).character.play);
                args.Add((building as Theatre).character.time);
            }
            else if (building is RepairBuilding)
            {
                args.Add((building as RepairBuilding).BuildingCost);
            }

            magics = new List<string>();
            try
            {
                // Managenerator buildings keep no magics. If the loop throws, the error is logged
                // and magics keeps the entries added before the failure.
                if (!(building is Managenerator))
                    foreach (var magic in building.magicList)
                        magics.Add((int)magic.type + string.Empty + Separator + magic.lifeTime);
            }
            catch
            {
                Debug.LogError("Error building.magicList SerializableBuilding "+building);
            }
        }

        /// <summary>
        /// Restores the snapshot onto an existing building, and a null building is logged and
        /// ignored. The subtype branch runs before the final level and working-time assignments, so
        /// those final values win.
        /// </summary>
        public void ApplyTo(BaseBuilding building)
        {
            if (building == null)
            {
                Debug.LogError("building is null!");
                return;
            }
            
            // A null Product leaves the building's current product in place.
            if (Product != null)
                building.Product = new Products.ProductItem(Product.Type, Product.Amount);
            
            building.workTiredMultiply = workTiredMultiply;
            building.WorkingTimePerLevel = WorkingTimePerLevel;
            building.magicWorkSpeedUp = magicWorkSpeedUp;

            // Progress above zero starts the level-up again, then overwrites _levelingUp with the
            // saved progress, so the saved value stays whatever LevelUp set.
            if (_levelingUp > 0f)
            {
                building.LevelUp();
                building._levelingUp = _levelingUp;
            }

            building.levelUpTime = levelUpTime;
            building.collider.enabled = colliderEnabled;

            // Empty args means no subtype data was saved, so no subtype state is restored.
            if (args.Count > 0)
            {
                // These branches mirror the constructor's. For a LootBuilding, items are removed
                // from the front until the saved count is left: 5 current items and 3 saved remove
                // the first 2.
                if (building is Building)
                {
                    (building as Building).ProductCountAvailable = (int) args[0];
                    (building as Building)._productCountRegenerationElapsed = (float) args[1];
                }
                else if (building is LootBuilding)
                {
                    (building as LootBuilding).loot.RemoveRange(0, (building as LootBuilding).loot.Count - (int) args[0]);
                }
                else if (building is OrderBuilding_Laboratory)
                {
                    (building as OrderBuilding_Laboratory)._payed = (bool) args[0];

                    // Does a linear search by name, and the first match wins. If nothing matches,
                    // _technology keeps its current value.
                    foreach (var technologyItem in GameVars.Instance.technology.technologyItems.Values)
                    {
                        if (technologyItem.name == (string) args[1])
                        {
                            (building as OrderBuilding_Laboratory)._technology = technologyItem;
                            break;
                        }
                    }
                }
                else if (building is OrderBuilding_Workshop)
                {
                    (building as OrderBuilding_Workshop)._payed = (bool) args[0];
                    (building as OrderBuilding_Workshop)._started = (bool) args[1];
                    (building as OrderBuilding_Workshop)._itemCount = (int) args[2];

                    var recipes = new List<WorkshopProducts.WorkshopProductRecipt>();

                    // Each saved name becomes the first recipe with that name. Names with no match
                    // are dropped, so recipes can be shorter than the saved list.
                    foreach (var recipeName in (List<object>) args[3])
                    {
                        foreach (var recipe in GameObjectsDictionaryLinks.Links.workshopRecipts)
                        {
                            if (recipe.name == (string) recipeName)
                            {
                                recipes.Add(recipe);
                                break;
                            }
                        }
                    }

                    (building as OrderBuilding_Workshop)._recipeItems = recipes;

                    // The first resolved recipe sets the output, cost, time and item count. When
                    // any recipe resolves, its count replaces the _itemCount restored from
                    // args[2].
                    if (recipes.Count > 0)
                    {
                        var recipeItem = recipes[0];

                        (building as OrderBuilding_Workshop)._workshopProductItem = recipeItem.outProducts;
                        (building as OrderBuilding_Workshop).CostProducts = recipeItem.neededProducts;
                        (building as OrderBuilding_Workshop).WorkingTime = recipeItem.time;
                        (building as OrderBuilding_Workshop)._itemCount = recipeItem.count;
                    }
                }
                else if (building is GardenCell)
                {
                    (building as GardenCell).productIndex = (int) args[0];
                    (building as GardenCell).empty = (bool) args[1];
                    (building as GardenCell).finished = (bool) args[2];
                    (building as GardenCell).num = (int) args[3];
                }
                else if (building is Farm)
                {
                    (building as Farm).state = (Farm.States) (int) args[0];
                    (building as Farm).availableProducts = (List<Products.ProductItem>) args[1];
                }
                else if (building is OrderBuilding_Kitchen)
                {
                    // Uses the stored list object directly as the kitchen's recipes.
                    var recipes = (List<Recipes.RecipeItem>) args[0];

                    (building as OrderBuilding_Kitchen)._recipeItems = recipes;
                    (building as OrderBuilding_Kitchen)._payed = (bool) args[1];
                    (building as OrderBuilding_Kitchen)._started = (bool) args[2];

                    // As for the workshop, the first recipe sets the product, cost and working
                    // time, but the kitchen keeps no item count.
                    if (recipes.Count > 0)
                    {
                        var recipeItem = recipes[0];

                        (building as OrderBuilding_Kitchen).Product = recipeItem.outProducts;
                        (building as OrderBuilding_Kitchen).CostProducts = recipeItem.neededProducts;
                        (building as OrderBuilding_Kitchen).WorkingTime = recipeItem.time;
                    }
                }
                else if (building is OrderBuilding_SouvenirShop)
                {
                    // The souvenir and item count saved at args[3] and args[4] are not read here.
                    // When a recipe exists, both come from the first recipe instead.
                    var recipes = (List<Souvenir.SouvenirRecipt>) args[0];

                    (building as OrderBuilding_SouvenirShop)._recipeItems = recipes;
                    (building as OrderBuilding_SouvenirShop)._payed = (bool) args[1];
                    (building as OrderBuilding_SouvenirShop)._started = (bool) args[2];

                    if (recipes.Count > 0)
                    {
                        var recipeItem = recipes[0];

                        (building as OrderBuilding_SouvenirShop)._souvenir = recipeItem.outProducts;
                        (building as OrderBuilding_SouvenirShop).CostProducts = recipeItem.neededProducts;
                        (building as OrderBuilding_SouvenirShop).WorkingTime = recipeItem.time;
                        (building as OrderBuilding_SouvenirShop)._itemCount = recipeItem.count;
                    }
                }
                else if (building is Theatre)
                {
                    (building as Theatre)._cooldown = (float) args[0];

                    // args[2] is the play time saved with the flag. It is used only when the
                    // character was playing.
                    if ((bool) args[1])
                        (building as Theatre).character.Play((float) args[2]);
                }
                else if (building is RepairBuilding)
                {
                    (building as RepairBuilding).BuildingCost = (List<Products.ProductItem>) args[0];
                }
            }

            // The root layer is set first, and ChangeLayer then applies the same layer down the
            // hierarchy.
            building.gameObject.layer = layer;
            ChangeLayerRecursive.ChangeLayer(building.transform,layer);
            
            // These are applied last, so WorkingTime replaces any recipe time set by the
            // order-building branches above.
            building.BuildingLevel = level;
            building.workingTimeLapsed = workingTimeLapsed;
            building.WorkingTime = WorkingTime;
        }
    }

    [Serializable]
    public class SerializableProducts : IObjectSerializable
    {
        public int warehouseLvl;
        public int manageneratorLvl;
        public Dictionary<int, int> products;

        /// <summary>
        /// Keeps the given dictionary by reference and reads both levels from GameVars at the
        /// moment of the snapshot.
        /// </summary>
        public SerializableProducts(Dictionary<int, int> product)
        {
            products = product;
            warehouseLvl = GameVars.Instance.products.warehouseLvl;
            manageneratorLvl = GameVars.Instance.products.manageneratorLvl;
        }
    }

    [Serializable]
    public class SerializableWorkshop : IObjectSerializable
    {
        public Dictionary<int, int> products;

        /// <summary>
        /// Keeps the caller's dictionary itself. Changes made before serialization therefore show
        /// up in the saved data, and the same holds for the tech, souvenir and artifact wrappers
        /// below.
        /// </summary>
        public SerializableWorkshop(Dictionary<int, int> product)
        {
            products = product;
        }
    }

    [Serializable]
    public class SerializableTech : IObjectSerializable
    {
        public List<int> products;

        public SerializableTech(List<int> product)
        {
            products = product;
        }
    }

    [Serializable]
    public class SerializableSouvenirs : IObjectSerializable
    {
        public Dictionary<int, int> products;

        public SerializableSouvenirs(Dictionary<int, int> product)
        {
            products = product;
        }
    }

    [Serializable]
    public class SerializableArtifacts : IObjectSerializable
    {
        public List<int> products;

        public SerializableArtifacts(List<int> product)
        {
            products = product;
        }
    }

    [Serializable]
    public class SerializableUnit : IObjectSerializable
    {
        public int num;

        public String name;
        public Products.ProductItem product;
        public SerializableVector3 position;
        public SerializableVector3 rotation;
        public String animation;
        public float animationTime;
        public CharacterVars.CharTypes type;
        public float hunger;
        public bool hidden;
        public int layer;

        public float happy;

        public List<SerializableBehaviourState> behaviourStates;

        /// <summary>
        /// Records the transform, the current animation, needs, visibility and the behaviour queue.
        /// Building targets are kept as text keys because a GameObject reference cannot be stored.
        /// </summary>
        public SerializableUnit(BaseCharacter character)
        {
            #region activeitem

            name = character.Name;
            product = character.Product;
            position = new SerializableVector3(character.gameObject.transform.position);
            rotation = new SerializableVector3(character.gameObject.transform.rotation.eulerAngles);

            // Keeps the first playing animation state and its time. If none is playing, animation
            // stays null and ApplyTo leaves the animation alone.
            foreach (AnimationState state in character.AnimationObject.animation)
            {
                if (!character.AnimationObject.animation.IsPlaying(state.name)) continue;
                animation = state.name;
                animationTime = state.time;
                break;
            }

            type = character.CharacterType;
            hunger = character.hunger.hunger;
            happy = character.happiness.happy;

            hidden = character.Hidden;
            layer = character.gameObject.layer;

            num = character.num;

            #endregion

            behaviourStates = new List<SerializableBehaviourState>();
            foreach (var state in character.StateBehaviours)
            {
                var behaviourState = new SerializableBehaviourState();
                // Only Vector3 arguments survive. Any other argument type leaves Args null.
                if (state.Args is Vector3)
                {
                    behaviourState.Args = new SerializableVector3((Vector3) state.Args);
                }
                behaviourState.BehavioutType = state.BehavioutType;

                if (state.Target != null)
                {
                    BaseBuilding building = state.Target.GetComponent<BaseBuilding>();
                    if (building != null)
                    {
                        // The key joins the position's text form, the type name and the building
                        // name. ApplyTo finds the target again only if all three produce the same
                        // text on load.
                        behaviourState.TargetID = building.transform.position + building.Type.ToString() +
                                                  building.Name;
                    }
                }
                behaviourStates.Add(behaviourState);
            }
        }

        /// <summary>
        /// Writes the snapshot onto an existing character and rebuilds its behaviour list, putting
        /// a short wait first.
        /// </summary>
        public void ApplyTo(BaseCharacter character)
        {
            character.num = num;
            character.Name = name;
            character.Product = product;
            character.gameObject.transform.position = position.ToVector();
            character.gameObject.transform.rotation = Quaternion.Euler(rotation.ToVector());
            if (animation != null)
            {
                // Turns the saved state name back into a CharacterVars.Animations value.
                // Enum.Parse throws if the name is not a member.
                character.CrossfadeAnimation((CharacterVars.Animations) Enum.Parse(typeof (CharacterVars.Animations), animation));
                character.AnimationObject.animation[animation].time = animationTime;
            }
            character.CharacterType = type;
            character.hunger.hunger = hunger;
            character.Hidden = hidden;
            character.gameObject.layer = layer;
            List<ICharacter.BehaviourState> list = new List<ICharacter.BehaviourState>();

            // Puts a two-unit WaitTime first, so the character waits before the saved states
            // resume.
            list.Add(new ICharacter.BehaviourState(typeof(WaitTime), null, 2f));
            foreach (SerializableBehaviourState behaviourState in behaviourStates)
            {

                GameObject target = null;
                if (!String.IsNullOrEmpty(behaviourState.TargetID))
                {
                    // Takes the first building whose rebuilt key matches. If none matches, target
                    // stays null.
                    foreach (var building in SystemVars.Instance.BuildingList)
                    {
                        if (behaviourState.TargetID == building.transform.position + building.Type.ToString() + building.Name)
                        {
                            target = building.gameObject;
                            break;
                        }
                    }
                }

                // States with Vector3 arguments are always added, even with a null target. Other
                // states are added only when their building was found, so a state whose building
                // is gone is dropped.
                if (behaviourState.Args is SerializableVector3)
                {
                    list.Add(new ICharacter.BehaviourState(behaviourState.BehavioutType, target, new Vector3(((SerializableVector3)behaviourState.Args).X, ((SerializableVector3)behaviourState.Args).Y, ((SerializableVector3)behaviourState.Args).Z)));
                }
                else
                {
                    ICharacter.BehaviourState item = new ICharacter.BehaviourState(behaviourState.BehavioutType, target);
                    if(target != null)
                        list.Add(item);
                }
            }
            // Sets happiness before installing the rebuilt state list.
            character.happiness.Cast(happy);
            character.SetStateList(list);
        }
    }

    [Serializable]
    public class SerializableUnitList : IObjectSerializable
    {
        public List<SerializableUnit> serializableUnits;

        /// <summary>
        /// Skips null entries, but an exception from a single character is not caught here.
        /// </summary>
        public SerializableUnitList(List<BaseCharacter> characters)
        {
            serializableUnits = new List<SerializableUnit>();

            foreach (var character in characters)
            {
                if (character == null)
                    continue;

                serializableUnits.Add(new SerializableUnit(character));
            }
        }
    }

    [Serializable]
    public class SerializableBehaviourState : IObjectSerializable
    {
        /// <summary>
        /// Holds the behaviour's class as a Type, which ApplyTo passes back to BehaviourState.
        /// </summary>
        public Type BehavioutType;
        public string TargetID;
        public object Args;
    }

    [Serializable]
    public class SerializableQuest : IObjectSerializable
    {
        public String GUID;
        public float time;

        public float timeEvent;

        public bool showInGUI;
        public bool isComplete;
        public bool isPreComplete;
        public bool isAutoComplete;
        public bool isOn;
        public bool activeHotelQuest;
        public bool isTimeEvent;
        public bool showArrow;

        public String name;

        public List<object> args;

        /// <summary>
        /// Copies the quest's flags and timers. args comes from the event's own ArgsEvent.
        /// </summary>
        public SerializableQuest(GameEvent eEvent)
        {
            GUID = eEvent.GUID;
            time = eEvent.timeoutDurationElapsed;
            isComplete = eEvent.isComplete;
            isPreComplete = eEvent.isPreComplete;
            isOn = eEvent.isOn;
            activeHotelQuest = eEvent.activeHotelQuest;
            args = eEvent.ArgsEvent();
            isAutoComplete = eEvent.isAutoComplete;
            isTimeEvent = eEvent.isTimeEvent;
            showInGUI = eEvent.showInGUI;
            timeEvent = eEvent.timeEvent;
            showArrow = eEvent.showArrow;
            name = eEvent.name;
        }

        /// <summary>
        /// Writes the saved flags and timers back. The args list is assigned by reference, not
        /// copied.
        /// </summary>
        public void ApplyTo(GameEvent eEvent)
        {
            eEvent.showArrow = showArrow;
            eEvent.timeEvent = timeEvent;
            eEvent.showInGUI = showInGUI;
            eEvent.isAutoComplete = isAutoComplete;
            eEvent.isTimeEvent = isTimeEvent;
            eEvent.args = args;
            eEvent.timeoutDurationElapsed = time;
            eEvent.isComplete = isComplete;
            eEvent.isPreComplete = isPreComplete;
            eEvent.isOn = isOn;
            eEvent.activeHotelQuest = activeHotelQuest;
        }
    }

    [Serializable]
    public class SerializableQuestList : IObjectSerializable
    {
        public List<SerializableQuest> serializableQ;

        /// <summary>
        /// Snapshots each event in list order. The list itself must not be null.
        /// </summary>
        public SerializableQuestList(List<GameEvent> eventList)
        {
            serializableQ = new List<SerializableQuest>();

            foreach (var e in eventList)
            {
                serializableQ.Add(new SerializableQuest(e));
            }
        }
    }

    [Serializable]
    public class SerializableBuildMenu : IObjectSerializable
    {
        public SerializableBuildMenu()
        {
        }
    }

    [Serializable]
    public class SquareDataSave
    {
        public SquareUpgradeManager.decoration_num num;
        
        public int buildLvl;
        public int type;

        /// <summary>
        /// Reads the build level and type stored for this decoration in SquareUpgradeManager.data.
        /// </summary>
        public SquareDataSave(SquareUpgradeManager.decoration_num _num)
        {
             num = _num;
             buildLvl = SquareUpgradeManager.data[_num].buildLvl;
             type = SquareUpgradeManager.data[_num].type;
        }
    }

    [Serializable]
    public class SerializableOther : IObjectSerializable
    {
        private Boolean Intro;
        private Boolean Intro1;
        List<SquareDataSave> squareSave;
        private bool GolemPlay;
        public int ver = 1;
        bool genclicktutorial;
        List<int> layerObject;
        List<SerializableVector3> layerPos;
        private List<Artifacts.ArtifactTypes> artifacts;

        public bool knights;
        public bool treasuretutorial;
        public bool monks;
        public bool buildtutorial;
        public bool labtutorial;
        public bool workshoptutorial;
        public bool tradeposttutorial;
        public bool hoteltutorial;
        public bool circusmenututorial;
        List<Products.ProductTypes> RecipesAvailable;
        public List<Souvenir.SouvenirItem> SouvAvailable;
        public List<Theatre.PartyType> PartyAvailable;
        public List<WorkshopProducts.WorkshopProductItem> ItemsAvailable;
        public List<bool> GUIactiveObjects;
        public bool HotelRepeatisQuestOn;
        public int CharsQuantity;
        public List<Other.DestroyData> DestroyGO;
        public bool upgradetutorial;
        public int espertime;

        public Queue<Economic.Trade> trades;

        /// <summary>
        /// Captures the static game-wide state: trades, square builds, save-object layers and
        /// positions, tutorial flags, unlocked items and destroyed objects.
        /// </summary>
        public SerializableOther()
        {
            // Keeps the live trade queue by reference, not a copy.
            trades = Economic.trades;

            squareSave = new List<SquareDataSave>();
            // Makes one entry for each decoration key present at save time.
            foreach (var item in SquareUpgradeManager.data.Keys)
            {
                squareSave.Add(new SquareDataSave(item));
            }
            layerObject = new List<int>();
            layerPos = new List<SerializableVector3>();

            // layerObject and layerPos line up with SaveObject by index. Apply restores them by
            // index, so SaveObject must have the same order when loading.
            foreach (GameObject item in GameObjectsDictionaryLinks.Links.SaveObject)
            {
                GolemReviving golem = item.GetComponent<GolemReviving>();
                if (golem != null)
                {
                    // If several save objects have a GolemReviving component, the last one sets
                    // GolemPlay.
                    GolemPlay = golem._isRepaired;
                }
                layerObject.Add(item.layer);
                layerPos.Add(new SerializableVector3(item.transform.position));
            }
            genclicktutorial = Finished.genclicktutorial;
            artifacts = InfoView.artifacts;
            buildtutorial = Finished.buildtutorial;
            circusmenututorial = Finished.circusmenututorial;
            hoteltutorial = Finished.hoteltutorial;
            ItemsAvailable = Finished.ItemsAvailable;
            knights = Finished.knights;
            labtutorial = Finished.labtutorial;
            monks = Finished.monks;
            PartyAvailable = Finished.PartyAvailable;
            
            RecipesAvailable = Finished.RecipesAvailable;
            
            SouvAvailable = Finished.SouvAvailable;
            tradeposttutorial = Finished.tradeposttutorial;
            workshoptutorial = Finished.workshoptutorial;
            upgradetutorial = Finished.upgradetutorial;
            espertime = Finished.espertime;
            treasuretutorial = Finished.treasuretutorial;
            DestroyGO = Other.DestroyObj;
            GUIactiveObjects = InGameGUI.activeObjects;
            HotelRepeatisQuestOn = HotelRepeat.isQuestOn;
            CharsQuantity = Other.CharsOrderQuantity;

            Intro = Other.Intro;
            Intro1 = Other.Intro1;
        }

        /// <summary>
        /// Pushes the saved globals back and replays destruction of saved objects. It then restores
        /// layers, positions and square builds, and sets the tutorial flags last.
        /// </summary>
        public void Apply()
        {
            Economic.trades = trades;

            Other.Intro = Intro;
            Other.Intro1 = Intro1;

            // Placing characters is requested again only when a positive quantity was saved.
            if (CharsQuantity > 0)
            {
                GameObjectsDictionaryLinks.Links.DarkCabScript.CharsOrder(CharsQuantity);
            }

            if (DestroyGO != null)
            {
                // Copies the list, so later calls to Other.AddDestroy do not change DestroyGO
                // while it is being looped over below.
                Other.DestroyObj = new List<Other.DestroyData>(DestroyGO);
                try
                {
                    foreach (Other.DestroyData destroyData in DestroyGO)
                    {
                        foreach (var building in SystemVars.Instance.BuildingList)
                        {
                            // Builds the same key as Other.DestroyData, using the GameObject name,
                            // not building.Name.
                            string uniqueId = building.transform.position + building.name;
                            if (destroyData.id == uniqueId)
                            {
                                if (building is RepairBuilding)
                                {
                                    (building as RepairBuilding).CompleteRepair();
                                }
                                // Removes the treasure from BuildingList, unsubscribes its
                                // waypoint handlers, destroys its object and counts it as found.
                                if (building is Treasure)
                                {
                                    if (SystemVars.Instance.BuildingList.Contains(building))
                                    {
                                        SystemVars.Instance.BuildingList.Remove(building);
                                    }
                                    GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanCompleteEvent -= building.CheckWorkWaypoints;
                                    Utils.SwitchCompleteEvent -= building.CheckWorkWaypoints;
                                    UnityEngine.Object.Destroy(building.gameObject);
                                    GameVars.Instance.treasureFinded++;
                                }
                                // Stopping at the first match matters because the Treasure branch
                                // removes an item from the list being looped over, and going on
                                // with that foreach would throw.
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    // An exception stops the first pass for every remaining entry, but the second
                    // pass below still runs.
                    Debug.LogError("destroyError");
                }

                // In the second pass, GameObject.Find returns one active object with the saved
                // name, and it is destroyed only if its position and name key equals the saved id.
                foreach (Other.DestroyData destroyData in DestroyGO)
                {
                    GameObject found = GameObject.Find(destroyData.name);
                    if (found != null)
                    {
                        string uniqueId = found.transform.position + found.name;
                        if (uniqueId == destroyData.id)
                        {
                            UnityEngine.Object.Destroy(found);
                        }
                    }
                }
            }
			InGameGUI.activeObjects = GUIactiveObjects;
			HotelRepeat.isQuestOn = HotelRepeatisQuestOn;
            
            // Index i pairs each save object with the layer and position saved at the same index.
            for (int i = 0; i < GameObjectsDictionaryLinks.Links.SaveObject.Count; i++)
            {
                GameObject item = GameObjectsDictionaryLinks.Links.SaveObject[i];
                try
                {
                    // When a golem had been repaired, Play is called on every GolemReviving found
                    // among the save objects.
                    if (GolemPlay)
                    {
                        GolemReviving golem = item.GetComponent<GolemReviving>();
                        if (golem != null)
                        {
                            golem.Play();
                        }
                    }

                    // If fewer layers were saved than there are save objects now, the extra
                    // objects keep their layer and an error is logged.
                    if (i < layerObject.Count)
                    {
                        ChangeLayerRecursive.ChangeLayer(item.transform, layerObject[i]);
                    }
                    else
                    {
                    Debug.LogError("Error SerializableOther->Apply->ChangeLayerRecursive :" + item + " " + layerObject.Count +" "+i);
                    }
                }
                catch
                {
                    Debug.LogError("Error SerializableOther->Apply->ChangeLayerRecursive :" + item + " " + layerObject.Count + " " + i);
                }

                // Position is restored outside the try, so it still applies when the layer change
                // throws.
                if (i < layerPos.Count)
                    item.transform.position = layerPos[i].ToVector();
            }
            // The outer try covers the tutorial flags, so a failure before them leaves the
            // remaining flags at their current values.
            try
            {
                foreach (SquareDataSave item in squareSave)
                {
                    try
                    {
                        // Each square builds inside its own try, so one failing square does not
                        // stop the others.
                        SquareUpgradeManager.Square.Build(item.num, item.buildLvl, item.type);
                    }
                    catch
                    {
                        Debug.LogError("Error SerializableOther->Apply->Square.Build :" + item.num);
                    }
                }
                InfoView.artifacts = artifacts;

                Finished.genclicktutorial = genclicktutorial;
                Finished.buildtutorial = buildtutorial;
                Finished.circusmenututorial = circusmenututorial;
                Finished.hoteltutorial = hoteltutorial;
                Finished.ItemsAvailable = ItemsAvailable;
                Finished.knights = knights;
                Finished.labtutorial = labtutorial;
                Finished.monks = monks;
                Finished.PartyAvailable = PartyAvailable;
                Finished.RecipesAvailable = RecipesAvailable;
                Finished.SouvAvailable = SouvAvailable;
                Finished.tradeposttutorial = tradeposttutorial;
                Finished.workshoptutorial = workshoptutorial;
                Finished.upgradetutorial = upgradetutorial;
                Finished.espertime = espertime;
                Finished.treasuretutorial = treasuretutorial;
            }
            catch
            {
                Debug.LogError("Erorr");
            }
        }
    }

    [Serializable]
    public class SerializableMenu : IObjectSerializable
    {
        List<int> amountBonuses;

        public SerializableMenu()
        {
            amountBonuses = new List<int>();
            // Records amounts in the same order as Bonuses._bonuses.
            foreach (Bonuses.DataBonus data in Bonuses._bonuses)
            {
                amountBonuses.Add(data.amount);
            }
        }

        /// <summary>
        /// Writes the amounts back by index. This needs _bonuses to have at least as many entries,
        /// in the same order, as when saved.
        /// </summary>
        public void Apply()
        {
            for (int i = 0; i < amountBonuses.Count; i++)
            {
                Bonuses._bonuses[i].amount = amountBonuses[i];
            }
        }
    }

    #endregion
}
