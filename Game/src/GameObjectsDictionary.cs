/*
 * Holds scene references and inspector data for characters, enemies, magic, textures and GUI
 * styles, and rebuilds the static game registries when the scene starts. Awake sorts the linked
 * menu item lists and replaces SystemVars with a fresh instance. It then files every BaseBuilding
 * in the scene into the registry lists and grants starting mana. Start loads the saved game, and
 * Update runs one further load step when the static start flag is set, then raises UpdateEvent
 * every frame. When either load throws, the player's save folder is deleted and scene 1 is loaded
 * with an error notice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class GameObjectsDictionary : MonoBehaviour
{
    /// <summary>
    /// Character prefabs with parallel flag lists: a true flag at index i marks the prefab at i as
    /// already handed out, so each flag list must be at least as long as its prefab list, and the
    /// prefab lists must not be empty.
    /// </summary>
    [Serializable]
    public class cCharacters
    {
        [Serializable]
        public class Costume
        {
            public Texture hair;
            public Texture cloth;
        }
        public List<Transform> SkeletonSpawnPos = new List<Transform>();
        public GameObject QuestHungryTonyPrefab;
        public List<GameObject> CharacterPrefabsMan;
        public List<bool> CharacterPrefabsManFlag;
        public List<GameObject> CharacterPrefabsWoman;
        public List<bool> CharacterPrefabsWomanFlag;
        public GameObject SkeletonPrefab
        {
            get
            {
                // Random.Range with int arguments excludes the upper bound, so this is 0 or 1, an
                // even choice between the man and woman pickers.
                if (UnityEngine.Random.Range(0, 2) == 0)
                    return ManPrefab;
                return WomanPrefab;
            }
        }
        public GameObject ManPrefab
        {
            get
            {
                var i = 0;
                // Starts at a random index, scans upward, then downward from that same index, and
                // takes the first unused prefab. For example, with 4 prefabs, startIndex 2 and
                // flags [false, true, true, true], indexes 2 and 3 fail on the way up, then 2, 1
                // and 0 are tried on the way down and index 0 is taken.
                var startIndex = UnityEngine.Random.Range(0, CharacterPrefabsMan.Count);
                for (i = startIndex; i < CharacterPrefabsMan.Count; i++)
                {
                    if (!CharacterPrefabsManFlag[i])
                    {
                        CharacterPrefabsManFlag[i] = true;
                        CharacterPrefabsMan[i].GetComponent<BaseCharacter>().num = i;
                        return CharacterPrefabsMan[i];
                    }
                }
                for (i = startIndex; i >= 0; i--)
                {
                    if (!CharacterPrefabsManFlag[i])
                    {
                        CharacterPrefabsManFlag[i] = true;
                        CharacterPrefabsMan[i].GetComponent<BaseCharacter>().num = i;
                        return CharacterPrefabsMan[i];
                    }
                }
                // With every man taken, a free woman is preferred; if none is free either, the
                // randomly chosen man prefab is returned again with no flag changed. This cannot
                // recurse endlessly, because WomanPrefab calls back here only when some man flag
                // is false, which the loops above then find.
                return CharacterPrefabsWomanFlag.Contains(false) ? WomanPrefab : CharacterPrefabsMan[startIndex];
            }
        }
        public GameObject WomanPrefab
        {
            get
            {

                var i = 0;
                var startIndex = UnityEngine.Random.Range(0, CharacterPrefabsWoman.Count);
                for (i = startIndex; i < CharacterPrefabsWoman.Count; i++)
                {
                    if (!this.CharacterPrefabsWomanFlag[i])
                    {
                        this.CharacterPrefabsWomanFlag[i] = true;
                        this.CharacterPrefabsWoman[i].GetComponent<BaseCharacter>().num = i;
                        return CharacterPrefabsWoman[i];
                    }
                }
                // Same upward-then-downward search as ManPrefab, over the woman lists.
                for (i = startIndex; i >= 0; i--)
                {
                    if (!this.CharacterPrefabsWomanFlag[i])
                    {
                        this.CharacterPrefabsWomanFlag[i] = true;
                        this.CharacterPrefabsWoman[i].GetComponent<BaseCharacter>().num = i;
                        return CharacterPrefabsWoman[i];
                    }
                }
                // Mirror of the ManPrefab fallback: a free man is preferred, otherwise the random
                // woman is reused.
                return CharacterPrefabsManFlag.Contains(false) ? ManPrefab : CharacterPrefabsWoman[startIndex];
            }
        }
    }

    [Serializable]
    public class cEnemies
    {
        public List<Transform> EnemiesSpawnPos = new List<Transform>();
        public List<Transform> EnemiesTargetPos = new List<Transform>();
        public GameObject SpiderPrefab;

        public GameObject FlyingPigPrefab;
        public Transform FlyingPigTargetPos;
        public List<Transform> FlyingPigSpawnPos = new List<Transform>();

        public GameObject KnightPrefab;
        public List<Transform> KnightSpawnPos = new List<Transform>();
        public GameObject UnknownPrefab;
        public List<Transform> UnknownSpawnPos = new List<Transform>();
        public GameObject LeprPrefab;
        public List<Transform> LeprSpawnPos = new List<Transform>();
    }

    [Serializable]
    public class cMagics
    {
        public AMagic.MagicType magicType;
        public float actionPercentage;
        public float lifeTime;
        public int manaCost;
    }

    [Serializable]
    public class cPaructTexture
    {
        public Products.ProductTypes type;
        public Texture texture;
    }
    [Serializable]
    public class cWorkShopTexture
    {
        public WorkshopProducts.WorkshopProductItem type;
        public Texture texture;
    }
    [Serializable]
    public class cSouvenirTexture
    {
        public Souvenir.SouvenirItem type;
        public Texture texture;
    }
    [Serializable]
    public class cMainProgressBarsStyle
    {
        public Texture back;
        public GUIStyle backStyle;
        public Texture bar;
        public GUIStyle barStyle;
        public Texture barBack;
        public GUIStyle barBackStyle;
        public GUIStyle textStyle;
        public Vector2 padding = new Vector2(0.04f, 0.15f);
    }
    [Serializable]
    public class cBuildingMark
    {
        public Texture marktexture;
        public Rect sizeAndPadding = new Rect(0, 0, 32, 64);
    }
    [Serializable]
    public class cLoadingStyle
    {
        public Texture backTexture;
        public GUIStyle textStyle;
        public Vector2 size = new Vector2(525, 104);
    }
    public List<GameObject> SaveObject;
    public GameObject CharactersParent;
    public GameObject TownCenter;
    public AstarPath PathfindingSystem;
    public GameObject WorkWaypoint;
    public int CharsSpawnAmount = 3;
    public Texture marktexture;
    public cCharacters CharactersVars;
    public cEnemies EnemiesVars;
    public List<cMagics> magicses;

    public List<Technology.TechnologyItem> technology;
    public List<Recipes.RecipeItem> recipes;
    public List<Artifacts.ArtifactItem> artifacts;
    public List<WorkshopProducts.WorkshopProductRecipt> workshopRecipts;
    public List<Souvenir.SouvenirRecipt> souvenirRecipts;
    public List<BuildMenuItems.BuildingMenuItem> buildingMenuItems;
    public List<BuildMenuItems.DecorationMenuItem> decorationMenuItems;

    public List<cPaructTexture> productTexture;
    public List<cWorkShopTexture> workshopTexture;
    public List<cSouvenirTexture> souvenirTexture;
    public cMainProgressBarsStyle mainProgressBarsStyle;
    public cBuildingMark buildingMark;

    public cLoadingStyle loadingStyle;
    public Transform DarkCabPos;
    public GameEventController gameEventController;

    /// <summary>
    /// Static flag read by Update; when true, Update clears it and runs GameSerialization.LoadNext
    /// once.
    /// </summary>
    public static bool start = false;

    public delegate void UpdateEventHandler(object sender, EventArgs e);
    public event UpdateEventHandler UpdateEvent;

    public DarkCab DarkCabScript;
    public SquareUpgradeManager DecorManagerScript;
    public GameObject addProductPrefab;
    public GameObject cameraHolder;

    public void Awake()
    {
        // OrderBy is a stable sort by index, and the sorted copies replace the shared lists.
        var tmpBuildingMenuItems = GameObjectsDictionaryLinks.Links.buildingMenuItems.OrderBy(t => t.index).ToList();
        GameObjectsDictionaryLinks.Links.buildingMenuItems = tmpBuildingMenuItems;
        var tmpDecorationMenuItems = GameObjectsDictionaryLinks.Links.decorationMenuItems.OrderBy(t => t.index).ToList();
        GameObjectsDictionaryLinks.Links.decorationMenuItems = tmpDecorationMenuItems;


        // Covers only the buildings present in the scene at this point; buildings created later
        // are not collected by this pass.
        var objects = FindObjectsOfType(typeof(BaseBuilding)) as BaseBuilding[];
        // The registries and the game state are static and outlive a level load: each load starts them afresh.
        SystemVars.Instance = new SystemVars();
        GameVars.Instance = null;
        SystemVars.Instance.BuildingList = new List<BaseBuilding>();
        SystemVars.Instance.WarehouseList = new List<WarehouseBuilding>();
        if (objects != null)
        {
            foreach (BaseBuilding building in objects)
            {
                // The cast must match the Type value: a building that reports Warehouse, FoodTable
                // or Treasure but is of another class throws InvalidCastException here.
                if (building.Type == BaseBuilding.BuildingType.Warehouse)
                {
                    SystemVars.Instance.WarehouseList.Add((WarehouseBuilding)building);
                }
                else if (building.Type == BaseBuilding.BuildingType.FoodTable)
                {
                    SystemVars.Instance.FoodTableList.Add((FoodTable)building);
                }
                else if (building.Type == BaseBuilding.BuildingType.Treasure)
                {
                    SystemVars.Instance.treasureList.Add((Treasure)building);
                }
                // Skips a building already registered, so each building appears once in
                // BuildingList, besides any type list it was added to.
                if (SystemVars.Instance.BuildingList.Contains(building))
                    continue;
                SystemVars.Instance.BuildingList.Add(building);
            }
        }
        // Every scene load grants 500 mana.
        GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Mana, 500));


        MessageSystem.showMessages = false;
        MessageSystem.showMessages = true;
    }

    void Start()
    {
        MessageSystem.showMessages = false;
        // Messages stay off while the save loads and are switched back on afterwards, whether the
        // load succeeded or not.
        try
        {
            GameSerialization.LoadAll();
        }
        catch
        {
            // Any load failure discards the player's save: all files in the folder are deleted,
            // then the folder itself.
            string[] files = Directory.GetFiles(GameSerialization._PatchUser);
            for (int i = 0; i < files.Length; i++) File.Delete(files[i]);
            Directory.Delete(GameSerialization._PatchUser);
            // Menu page 1 is used when no player folders remain, page 2 otherwise.
            if (Directory.GetDirectories(MenuGUI.AppData).Length == 0)
                MenuGUI._numMenu = 1;
            else
                MenuGUI._numMenu = 2;
            // The player name is the save path with the AppData prefix and a backslash removed, so
            // "<AppData>\Player1" gives "Player1"; that name fills {0} in the localized error.
            var playerName = GameSerialization._PatchUser.Replace(MenuGUI.AppData + "\\", String.Empty);
            NotificationGUI.StartDraw(UI.LocalizationString("ids_errorplayer").Replace("{0}", playerName));
            Application.LoadLevel(1);
        }
        

        MessageSystem.showMessages = true;
    }
    private void Update()
    {
        if (start)
        {
            // Cleared before loading, so a LoadNext that throws runs only once.
            start = false;
            try
            {
                GameSerialization.LoadNext();
            }
            catch
            {
                // Same recovery as in Start, with audio switched back on first.
                Audio.On = true;
                string[] files = Directory.GetFiles(GameSerialization._PatchUser);
                for (int i = 0; i < files.Length; i++) File.Delete(files[i]);
                Directory.Delete(GameSerialization._PatchUser);
                if (Directory.GetDirectories(MenuGUI.AppData).Length == 0)
                    MenuGUI._numMenu = 1;
                else
                    MenuGUI._numMenu = 2;
                var playerName = GameSerialization._PatchUser.Replace(MenuGUI.AppData + "\\", String.Empty);
                NotificationGUI.StartDraw(UI.LocalizationString("ids_errorplayer").Replace("{0}", playerName));
                Application.LoadLevel(1);
            }
        }
        // Raised every frame after any load step; subscribers get this component as sender and an
        // empty EventArgs.
        if (UpdateEvent != null)
            UpdateEvent(this, new EventArgs());
    }
}
