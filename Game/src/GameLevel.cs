/*
 * Level 2, "game", as its scene holds it. The world lies on the ground plane (y = 0); the camera
 * rig sits at CameraMover.fixedZ and its camera looks 45 degrees down, orthographic at one unit a
 * pixel, so the town fits the screen at the rig's start. Places are given as the screen point
 * (pixels from the top left) they show at from that start. Layers: 8 ground, 9 buildings, 10
 * characters, 5 the pause collider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class GameLevel
{
	/// <summary>
	/// Layer 5 is shared with the pause lid: BuildCamera puts it in the drag mask together with
	/// CharacterLayer, so the lid catches the character picks once GamePause enables its collider.
	/// </summary>
	public const int PauseLayer = 5;
	/// <summary>
	/// Ground layer: the camera's walkable mesh sits here, and InGameGUI's groundMask covers only
	/// this layer.
	/// </summary>
	public const int GroundLayer = 8;
	/// <summary>
	/// Building layer: MakeBuilding puts each building object and its model here. The pathfinder
	/// grid treats these boxes as obstacles, and the drag and cursor masks include it.
	/// </summary>
	public const int BuildingLayer = 9;
	/// <summary>
	/// Character layer: Character&lt;T&gt; puts every character prefab here, so DragCharacter and
	/// the cursor can pick ghosts and guests apart from buildings.
	/// </summary>
	public const int CharacterLayer = 10;

	/// <summary>
	/// The camera rig's start. Ground() projects every screen position from this point, so moving
	/// it moves every building, tree and spawn point placed by screen coordinates.
	/// </summary>
	public static readonly Vector3 CameraStart = new Vector3(800f, 600f, CameraMover.fixedZ);
	/// <summary>
	/// Pitch in degrees. The main camera, Ground(), the burst and the add-product label all use it,
	/// so the labels face the camera and the screen-to-ground mapping matches what is rendered.
	/// </summary>
	public const float CameraPitch = 45f;
	/// <summary>
	/// Passed to CameraMover as its limits. The x value equals the ground's width of 1800.
	/// </summary>
	public static readonly Vector2 CameraLimits = new Vector2(1800f, 1300f);

	/// <summary>
	/// The ground: x from 0 to 1800, z from -8200 to -6300, which every camera position within the
	/// limits looks at.
	/// </summary>
	public static readonly Vector3 GroundCenter = new Vector3(900f, 0f, -7250f);
	/// <summary>
	/// Ten units thick. BuildGround offsets the box down by half that, so its top face lies on y =
	/// 0.
	/// </summary>
	public static readonly Vector3 GroundSize = new Vector3(1800f, 10f, 1900f);
	/// <summary>
	/// Grid cell edge: 1800 / 20 = 90 columns and 1900 / 20 = 95 rows of nodes. Walking also uses
	/// half of it as the waypoint distance.
	/// </summary>
	public const float NodeSize = 20f;

	/// <summary>
	/// Builds the whole level in one pass onto a new MainLocation object. Its GameObjectsDictionary
	/// carries the shared references between the steps, and the order matters: BuildGround returns
	/// the mesh BuildCamera drags on, and BuildTown creates buildingMenuItems, which BuildWorkshops
	/// later appends to.
	/// </summary>
	public static void Build()
	{
		var mainLocation = new GameObject("MainLocation");
		var links = mainLocation.AddComponent<GameObjectsDictionary>();
		// Three ghosts are ordered from the dark cab when no save exists; see the end of this
		// method.
		links.CharsSpawnAmount = 3;

		// Runs first, so the product, technology, recipe and artifact tables are in links before
		// any building or menu item is made.
		BuildData(links);
		// The ground must exist before the camera, because DragCharacter keeps it as the walkable
		// mesh.
		var ground = BuildGround(links);
		BuildCamera(links, ground);
		// Creates links.buildingMenuItems; BuildWorkshops only adds to it, so it must come after
		// this call.
		BuildTown(links);
		// Also creates links.DarkCabScript, which the new-game check below calls.
		BuildCharacters(links);
		BuildEnemies(links);
		BuildPrefabs(links);
		BuildDecorations(links);
		BuildTownSites(links);
		BuildWorkshops(links);
		BuildGUI(links);
		BuildQuests(links);

		// A player without a save starts a new game: the dark cab brings the starting ghosts.
		if (!File.Exists(GameSerialization._PatchUser + @"\characters.sr"))
			links.DarkCabScript.CharsOrder(links.CharsSpawnAmount);
	}

	/// <summary>
	/// The point of the ground that shows at (x, y) on the screen (GUI pixels) with the camera at its
	/// start.
	/// </summary>
	public static Vector3 Ground(float x, float y)
	{
		// Screen pixels right of the screen's centre; with one unit a pixel this is also the world
		// x offset from the rig.
		float right = x - Screen.width / 2f;
		// GUI y grows downward, so this flips it to pixels above the centre.
		float up = Screen.height / 2f - y;
		// The camera pitch in radians, for the System.Math functions.
		double pitch = CameraPitch * Math.PI / 180.0;
		// Shifting the view up by `up` pixels moves the ray's origin along the camera's up axis
		// (0, cos, sin). Its height and depth therefore grow by up·cos and up·sin.
		float originY = CameraStart.y + up * (float)Math.Cos(pitch);
		// Depth part of that same shift along the camera's up axis.
		float originZ = CameraStart.z + up * (float)Math.Sin(pitch);
		// The ray points down at the pitch and meets y = 0 after originY / tan further in z. At
		// the screen centre with a 45° pitch this is CameraStart.z + 600. Each pixel up adds cos +
		// sin, about 1.414 units of depth. The result depends on Screen.width and Screen.height at
		// the time of the call.
		return new Vector3(CameraStart.x + right, 0f, originZ + originY / (float)Math.Tan(pitch));
	}

	#region data

	/// <summary>
	/// Fills links with the lookup tables the rest of the level and the GUI read: textures keyed by
	/// enum values, spells, technologies, recipes, artifacts and the style textures.
	/// </summary>
	private static void BuildData(GameObjectsDictionary links)
	{
		// The general mark texture. The hotel and the mana generator get their own marks
		// elsewhere.
		links.marktexture = LevelParts.Tex("mark");

		links.productTexture = new List<GameObjectsDictionary.cPaructTexture>();
		// One entry for every ProductTypes value. The texture name is "product" plus the enum
		// name, so a new product type needs a texture of that name.
		foreach (Products.ProductTypes type in Enum.GetValues(typeof(Products.ProductTypes)))
			links.productTexture.Add(new GameObjectsDictionary.cPaructTexture { type = type, texture = LevelParts.Tex("product" + type) });

		links.workshopTexture = new List<GameObjectsDictionary.cWorkShopTexture>();
		// Same pattern for workshop items, with textures named "workshop" plus the item.
		foreach (WorkshopProducts.WorkshopProductItem type in Enum.GetValues(typeof(WorkshopProducts.WorkshopProductItem)))
			links.workshopTexture.Add(new GameObjectsDictionary.cWorkShopTexture { type = type, texture = LevelParts.Tex("workshop" + type) });

		links.souvenirTexture = new List<GameObjectsDictionary.cSouvenirTexture>();
		// Same pattern for souvenirs, with textures named "souvenir" plus the item.
		foreach (Souvenir.SouvenirItem type in Enum.GetValues(typeof(Souvenir.SouvenirItem)))
			links.souvenirTexture.Add(new GameObjectsDictionary.cSouvenirTexture { type = type, texture = LevelParts.Tex("souvenir" + type) });

		// The only spell: WorkSpeedUp for 15 seconds at 100 mana. The mana generator's batch of 50
		// pays for half of one cast.
		links.magicses = new List<GameObjectsDictionary.cMagics>
		{
			new GameObjectsDictionary.cMagics { magicType = AMagic.MagicType.WorkSpeedUp, actionPercentage = 1f, lifeTime = 15f, manaCost = 100 }
		};

		// The generated tables below derive their values from enum order and enum names, so
		// renaming or reordering those enums changes prices, levels and indices.
		links.technology = Technologies();
		links.recipes = Recipes();
		links.artifacts = ArtifactItems();
		links.workshopRecipts = WorkshopRecipts();
		links.souvenirRecipts = SouvenirRecipts();

		// mainProgressBarsStyle, buildingMark and loadingStyle already exist on links; only their
		// textures are set here.
		links.mainProgressBarsStyle.back = LevelParts.Tex("progressBack");
		links.mainProgressBarsStyle.bar = LevelParts.Tex("progressBar");
		links.mainProgressBarsStyle.barBack = LevelParts.Tex("progressBarBack");
		links.buildingMark.marktexture = LevelParts.Tex("buildingMark");
		links.loadingStyle.backTexture = LevelParts.Tex("loadingBack");
	}

	/// <summary>
	/// Every technology but None: a second or third level needs the level before it; the price and
	/// the laboratory level grow with the level.
	/// </summary>
	private static List<Technology.TechnologyItem> Technologies()
	{
		// The index counts only the types kept, so None leaves no gap: the first real technology
		// gets index 0.
		var list = new List<Technology.TechnologyItem>();
		int index = 0;
		foreach (Technology.TechnologyType type in Enum.GetValues(typeof(Technology.TechnologyType)))
		{
			// None is skipped, and it does not advance the index.
			if (type == Technology.TechnologyType.None)
				continue;
			string name = type.ToString();
			int level = 1;
			string baseName = name;
			// A suffixed name carries its level as the single digit before "lvl". For
			// "Farming2lvl", name[length - 4] is '2', so level is 2 and baseName is "Farming".
			if (name.EndsWith("lvl"))
			{
				// Subtracting '0' turns the digit character into its number. Only one digit is
				// read.
				level = name[name.Length - 4] - '0';
				baseName = name.Substring(0, name.Length - 4);
			}
			Technology.TechnologyType needTech = Technology.TechnologyType.None;
			// The required technology is the level before: for level 2 the code first tries
			// "Farming1lvl", then falls back to the bare "Farming". For level 3 it only tries
			// "…2lvl". If nothing matches, needTech stays None, because TryTech resets it on
			// failure.
			if (level > 1 && !TryTech(baseName + (level - 1) + "lvl", out needTech) && level == 2)
				TryTech(baseName, out needTech);
			// Every value scales with the level. Level 1 costs 50 gold and 20 wood, takes 10 s and
			// needs laboratory level 0; level 2 costs 100 gold and 40 wood, takes 20 s and needs
			// laboratory level 1.
			list.Add(new Technology.TechnologyItem
			{
				name = name,
				comment = string.Empty,
				type = type,
				needTech = needTech,
				neededLvl = level - 1,
				price = new List<Products.ProductItem>
				{
					new Products.ProductItem(Products.ProductTypes.Gold, 50 * level),
					new Products.ProductItem(Products.ProductTypes.Wood, 20 * level)
				},
				time = 10f * level,
				icon = LevelParts.Tex("tech" + name),
				show = true,
				index = index++
			});
		}
		return list;
	}

	/// <summary>
	/// Looks up an enum member by its exact name. It checks first so an unknown name returns false
	/// instead of throwing.
	/// </summary>
	private static bool TryTech(string name, out Technology.TechnologyType type)
	{
		// The out value is always set, so a failed lookup leaves None and not a stale value.
		type = Technology.TechnologyType.None;
		// Enum.IsDefined with a string is case-sensitive, so the built names must match the member
		// names exactly.
		if (!Enum.IsDefined(typeof(Technology.TechnologyType), name))
			return false;
		type = (Technology.TechnologyType)Enum.Parse(typeof(Technology.TechnologyType), name);
		return true;
	}

	/// <summary>
	/// The kitchen's menu: eight dishes with neededLvl 0 to 2. Each takes exactly two ingredients
	/// and is built by Recipe().
	/// </summary>
	private static List<Recipes.RecipeItem> Recipes()
	{
		return new List<Recipes.RecipeItem>
		{
			Recipe(Products.ProductTypes.PurplePeek, 0, Products.ProductTypes.PurpleMoss, 2, Products.ProductTypes.Food, 2),
			Recipe(Products.ProductTypes.SweetSteak, 0, Products.ProductTypes.Meat, 2, Products.ProductTypes.RockyHoney, 1),
			Recipe(Products.ProductTypes.FamilyDinner, 1, Products.ProductTypes.Food, 5, Products.ProductTypes.Meat, 2),
			Recipe(Products.ProductTypes.NorthMead, 1, Products.ProductTypes.RockyHoney, 2, Products.ProductTypes.Eyeberries, 2),
			Recipe(Products.ProductTypes.EyeScream, 1, Products.ProductTypes.Eyeberries, 3, Products.ProductTypes.Food, 2),
			Recipe(Products.ProductTypes.PinkPotion, 2, Products.ProductTypes.Mandrake, 2, Products.ProductTypes.MysteriousDust, 1),
			Recipe(Products.ProductTypes.NorthernSide, 2, Products.ProductTypes.Meat, 3, Products.ProductTypes.PurpleMoss, 2),
			Recipe(Products.ProductTypes.SpicyBacon, 2, Products.ProductTypes.LargeHam, 1, Products.ProductTypes.Mandrake, 1)
		};
	}

	/// <summary>
	/// Every dish yields one unit of its product in 20 s. The name is the output's enum name, and
	/// the description is left empty.
	/// </summary>
	private static Recipes.RecipeItem Recipe(Products.ProductTypes output, int level, Products.ProductTypes first, int firstAmount, Products.ProductTypes second, int secondAmount)
	{
		return new Recipes.RecipeItem
		{
			name = output.ToString(),
			description = string.Empty,
			neededLvl = level,
			neededProducts = new List<Products.ProductItem> { new Products.ProductItem(first, firstAmount), new Products.ProductItem(second, secondAmount) },
			outProducts = new Products.ProductItem(output, 1),
			time = 20f,
			show = true
		};
	}

	/// <summary>
	/// Every artifact except None, priced by enum order: the first costs 100 and each next one 25
	/// more, so the third costs 150.
	/// </summary>
	private static List<Artifacts.ArtifactItem> ArtifactItems()
	{
		var list = new List<Artifacts.ArtifactItem>();
		int price = 100;
		foreach (Artifacts.ArtifactTypes type in Enum.GetValues(typeof(Artifacts.ArtifactTypes)))
		{
			// Skipping None also keeps it from raising the price of the artifacts after it.
			if (type == Artifacts.ArtifactTypes.None)
				continue;
			list.Add(new Artifacts.ArtifactItem
			{
				type = type,
				name = type.ToString(),
				description = string.Empty,
				price = price,
				show = true,
				texture = LevelParts.Tex("artifact" + type)
			});
			// The price rises only after an item is added.
			price += 25;
		}
		return list;
	}

	/// <summary>
	/// Every workshop item from the material its name says (stone from ore, crystal from crystals,
	/// the rest from wood); the items numbered 2 and 3 need the higher workshop levels.
	/// </summary>
	private static List<WorkshopProducts.WorkshopProductRecipt> WorkshopRecipts()
	{
		// Unlike the technology table this covers every enum value, with none skipped, and indexes
		// them in enum order.
		var list = new List<WorkshopProducts.WorkshopProductRecipt>();
		int index = 0;
		foreach (WorkshopProducts.WorkshopProductItem item in Enum.GetValues(typeof(WorkshopProducts.WorkshopProductItem)))
		{
			string name = item.ToString();
			// The level comes from the last character of the name: "…3" gives 2, "…2" gives 1, and
			// anything else gives 0.
			int level = name.EndsWith("3") ? 2 : name.EndsWith("2") ? 1 : 0;
			// Only the name's prefix is checked; any name not starting with "Stone" or "Crystal"
			// takes wood.
			var material = name.StartsWith("Stone") ? Products.ProductTypes.Ore : name.StartsWith("Crystal") ? Products.ProductTypes.Crystals : Products.ProductTypes.Wood;
			// Costs and time scale with level + 1. For "Stone2": 10 ore, 20 gold, 30 s, workshop
			// level 1.
			list.Add(new WorkshopProducts.WorkshopProductRecipt
			{
				name = name,
				description = string.Empty,
				neededLvl = level,
				neededProducts = new List<Products.ProductItem>
				{
					new Products.ProductItem(material, 5 * (level + 1)),
					new Products.ProductItem(Products.ProductTypes.Gold, 10 * (level + 1))
				},
				outProducts = item,
				count = 1,
				time = 15f * (level + 1),
				show = true,
				index = index++
			});
		}
		return list;
	}

	/// <summary>
	/// Three souvenirs, one a level, each made from a single material.
	/// </summary>
	private static List<Souvenir.SouvenirRecipt> SouvenirRecipts()
	{
		return new List<Souvenir.SouvenirRecipt>
		{
			SouvenirRecipt(Souvenir.SouvenirItem.Wood, 0, Products.ProductTypes.Wood, 5),
			SouvenirRecipt(Souvenir.SouvenirItem.Stone, 1, Products.ProductTypes.Ore, 5),
			SouvenirRecipt(Souvenir.SouvenirItem.Crystal, 2, Products.ProductTypes.Crystals, 3)
		};
	}

	/// <summary>
	/// Unlike the dishes, a souvenir needs only one input. Every souvenir takes 15 s and yields one
	/// item.
	/// </summary>
	private static Souvenir.SouvenirRecipt SouvenirRecipt(Souvenir.SouvenirItem item, int level, Products.ProductTypes material, int amount)
	{
		return new Souvenir.SouvenirRecipt
		{
			name = item.ToString(),
			description = string.Empty,
			neededLvl = level,
			neededProducts = new List<Products.ProductItem> { new Products.ProductItem(material, amount) },
			outProducts = item,
			count = 1,
			time = 15f,
			show = true
		};
	}

	#endregion

	#region world

	/// <summary>
	/// The ground (the surface dragged characters follow) and the pathfinder's grid over it.
	/// </summary>
	private static GameObject BuildGround(GameObjectsDictionary links)
	{
		// The ground model is centred at GroundCenter, so its collider spans the same x and z
		// range as the grid built below.
		var ground = LevelParts.Model("Ground", null, GroundCenter);
		// Put on the ground layer so InGameGUI's ground mask and the camera's dragging hit it.
		ground.layer = GroundLayer;
		// The box's top face lies at y = 0, the plane Ground() projects onto.
		LevelParts.Box(ground, GroundSize, new Vector3(0f, -GroundSize.y / 2f, 0f));

		// A single pathfinder object is shared by every walking character.
		var astar = LevelParts.Add<AstarPath>("AstarPath", null);
		var grid = new Pathfinding.GridGraph();
		grid.nodeSize = NodeSize;
		// 1800 / 20 = 90 nodes.
		grid.width = (int)(GroundSize.x / NodeSize);
		// 1900 / 20 = 95 nodes, so the grid covers exactly the ground box.
		grid.depth = (int)(GroundSize.z / NodeSize);
		// The grid shares the ground's centre, so node rows line up with the ground's edges.
		grid.center = GroundCenter;
		grid.collision.diameter = 1f;
		// Only building boxes block nodes. Characters, decorations and the pause lid do not.
		grid.collision.mask = LevelParts.Mask(BuildingLayer);
		// The only graph: every path is searched on this grid.
		astar.graphs = new Pathfinding.NavGraph[] { grid };
		// Stored in links for scripts that read the pathfinder from there.
		links.PathfindingSystem = astar;
		return ground;
	}

	/// <summary>
	/// The camera holder moves (CameraMover, its rigidbody, DragCharacter); its child is the main
	/// camera, which renders neither the hidden layer nor the waiting sites.
	/// </summary>
	private static void BuildCamera(GameObjectsDictionary links, GameObject ground)
	{
		// The rig starts at CameraStart, the position every Ground() call assumes.
		var holder = LevelParts.Make("CameraHolder", null, CameraStart);
		var body = holder.AddComponent<Rigidbody>();
		// The high drag stops the rigidbody soon after CameraMover pushes it.
		body.drag = 10f;
		// Frozen rotation keeps the rig's orientation fixed, so the camera's pitch and the
		// screen-to-ground mapping stay valid.
		body.freezeRotation = true;
		var mover = holder.AddComponent<CameraMover>();
		mover.limits = CameraLimits;
		var drag = holder.AddComponent<DragCharacter>();
		// The ground object built just before is the surface dragged characters follow.
		drag.walkableMesh = ground;
		drag.buildingsLayerMask = LevelParts.Mask(BuildingLayer);
		// The pause layer is included here so that, while the game pauses, the lid is hit instead
		// of the characters below it.
		drag.charactersLayerMask = LevelParts.Mask(CharacterLayer, PauseLayer);
		links.cameraHolder = holder;

		var cameraObject = LevelParts.Make("Main Camera", holder.transform);
		// The MainCamera tag makes this the camera Unity's Camera.main returns.
		cameraObject.tag = "MainCamera";
		// Local rotation only: the rig itself is never rotated, so the camera keeps looking 45°
		// down.
		cameraObject.transform.localRotation = Quaternion.Euler(CameraPitch, 0f, 0f);
		// The inverted mask renders every layer except the hidden layer and the site layer.
		cameraObject.AddComponent<Camera>().cullingMask = ~LevelParts.Mask(HiddenLayer, SiteLayer);
		cameraObject.AddComponent<Ortho2dCamera>();
	}

	/// <summary>
	/// Places the town's buildings by screen position and creates links.buildingMenuItems with the
	/// upgrades of the buildings that already stand.
	/// </summary>
	private static void BuildTown(GameObjectsDictionary links)
	{
		var town = LevelParts.Make("Town", null);

		// The town centre is set up by hand instead of through MakeBuilding: it gets no building
		// script or level textures.
		var center = LevelParts.Model("TownCenter", town.transform, Ground(512f, 380f));
		center.layer = BuildingLayer;
		// The box is lifted by half its height so it rests on the ground.
		LevelParts.Box(center, new Vector3(120f, 80f, 120f), new Vector3(0f, 40f, 0f));
		var townCenter = center.AddComponent<TownCenterBuilding>();
		townCenter.Center = LevelParts.Make("Center", center.transform).transform;
		links.TownCenter = center;

		// The food table and the trees have no building id of their own and keep the first one
		// (warehouse); they come before the warehouse, so that a scan for the last building with that
		// id finds the warehouse.
		var foodTable = MakeBuilding<FoodTable>(town, "FoodTable", "foodtable", BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.FoodTable, 680f, 440f, new Vector3(120f, 50f, 70f), 3);
		// Overrides MakeBuilding's default working time of 10.
		foodTable.WorkingTime = 5f;
		foodTable.waitTime = 5f;
		foodTable.workAnimation = CharacterVars.Animations.eating;
		// Points at the model object the level textures go on.
		foodTable.changeTextureGo = foodTable.changeTextureGoRenderer.gameObject;
		// Four level looks, replacing the three MakeBuilding gives.
		foodTable.BuildingLevelTextures = LevelTextures("foodtable", 4);

		// Five trees, each given as a screen point that Ground() turns into a ground position.
		var trees = new[] { new Vector2(90f, 160f), new Vector2(170f, 120f), new Vector2(560f, 150f), new Vector2(950f, 160f), new Vector2(990f, 480f) };
		for (int i = 0; i < trees.Length; i++)
		{
			// Each tree gives 2 wood a chop from a stock of 10, takes 5 s a chop, and has no
			// per-level amounts.
			var tree = MakeResource<Treee>(town, "Tree" + (i + 1), "tree", BaseBuilding.BuildingId.warehouse, trees[i].x, trees[i].y, new Vector3(60f, 130f, 60f), 1,
				Products.ProductTypes.Wood, 2, new List<int>(), 10, 0f, CharacterVars.Animations.chop, 5f);
		}

		// Two work points, spaced at 150 / 2 = 75: x = -37.5 and 37.5, z = -55 - 30 = -85.
		var warehouse = MakeBuilding<WarehouseBuilding>(town, "Warehouse", "warehouse", BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Warehouse, 300f, 270f, new Vector3(150f, 110f, 110f), 2);

		var house1 = MakeBuilding<House>(town, "House1", "house1", BaseBuilding.BuildingId.house1, BaseBuilding.BuildingType.House, 210f, 460f, new Vector3(110f, 100f, 90f), 1);
		// Faster level-ups than MakeBuilding's default of 20 and 40 s.
		house1.levelUpTime = new List<float> { 15f, 30f };
		var house2 = MakeBuilding<House>(town, "House2", "house2", BaseBuilding.BuildingId.house2, BaseBuilding.BuildingType.House, 370f, 520f, new Vector3(110f, 100f, 90f), 1);
		house2.levelUpTime = new List<float> { 15f, 30f };

		// 5 wood a unit from a stock of 20 that grows back one every 2 s. The three working times
		// (10, 8, 6 s) are one per level.
		var sawmill = MakeResource<Building>(town, "Sawmill", "sawmill1", BaseBuilding.BuildingId.sawmill1, 770f, 220f, new Vector3(150f, 100f, 100f), 2,
			Products.ProductTypes.Wood, 5, new List<int> { 7, 10 }, 20, 2f, CharacterVars.Animations.saws, 10f, 8f, 6f);
		sawmill.artifactItem = Artifacts.ArtifactTypes.WoodmanAxe;

		// 3 ore a unit from a stock of 15, growing back one every 3 s. Working times are 12, 10
		// and 8 s.
		var mine = MakeResource<Building>(town, "Mine", "mine1", BaseBuilding.BuildingId.mine1, 900f, 340f, new Vector3(130f, 110f, 100f), 2,
			Products.ProductTypes.Ore, 3, new List<int> { 5, 7 }, 15, 3f, CharacterVars.Animations.hack, 12f, 10f, 8f);
		mine.artifactItem = Artifacts.ArtifactTypes.MinerHelmet;

		// Each index's hundreds digit picks the menu tab: 107, 112 and 114 go on the first tab,
		// and 201 and 206 on the second.
		links.buildingMenuItems = new List<BuildMenuItems.BuildingMenuItem>
		{
			Upgrade(107, warehouse, BuildLevel(Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 40), BuildLevel(Products.ProductTypes.Wood, 80, Products.ProductTypes.Ore, 40, Technology.TechnologyType.Warehousing2lvl)),
			Upgrade(201, house1, BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 20), BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Ore, 20, Technology.TechnologyType.WoodenHouse2lvl)),
			Upgrade(206, house2, BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 20), BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Ore, 20, Technology.TechnologyType.WoodenHouse2lvl)),
			Upgrade(112, sawmill, BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Ore, 10), BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Ore, 30, Technology.TechnologyType.Woodcutting2lvl)),
			Upgrade(114, mine, BuildLevel(Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 20), BuildLevel(Products.ProductTypes.Wood, 80, Products.ProductTypes.Gold, 40, Technology.TechnologyType.Mining2lvl))
		};
	}

	/// <summary>
	/// A building on layer 9: its box, a model child whose texture follows the level, and work points
	/// in front of it (the pathfinder moves them onto free ground).
	/// </summary>
	private static T MakeBuilding<T>(GameObject town, string objectName, string name, BaseBuilding.BuildingId id, BaseBuilding.BuildingType type, float x, float y, Vector3 size, int workPoints) where T : BaseBuilding
	{
		// Ground() maps the screen point to the ground, so the object stands where that pixel
		// shows at the camera's start.
		var go = LevelParts.Make(objectName, town.transform, Ground(x, y));
		go.layer = BuildingLayer;
		// The box's centre is half its height up, so its base sits on y = 0.
		LevelParts.Box(go, size, new Vector3(0f, size.y / 2f, 0f));
		// The model is the renderer that level textures go on; changeTextureGoRenderer is pointed
		// at it below.
		var model = LevelParts.Model("model", go.transform, Vector3.zero);
		model.layer = BuildingLayer;
		Glow(go);

		// AddComponent<T> happens after the object is on the building layer and has its collider
		// and model.
		var building = go.AddComponent<T>();
		building.Name = name;
		building.buildingId = id;
		building.Type = type;
		building.changeTextureGoRenderer = model.renderer;
		// Three level looks named name + "Level0" to name + "Level2". Callers with more or fewer
		// levels replace this list.
		building.BuildingLevelTextures = LevelTextures(name, 3);
		// These defaults hold unless a caller overrides them, as the resources, farms and trade
		// post do.
		building.WorkingTimePerLevel = new List<float> { 10f, 8f, 6f };
		building.WorkingTime = 10f;
		// Level-up times for the two upgrades: 20 s to level 1 and 40 s to level 2.
		building.levelUpTime = new List<float> { 20f, 40f };
		building.waitAnimation = CharacterVars.Animations.idle;
		building.workWaypoints = new List<Transform>();
		for (int i = 0; i < workPoints; i++)
		{
			// Points are spread evenly across the width, centred on the building. For 3 points and
			// width 120 the offsets are -40, 0 and 40; a single point sits at the centre.
			float offset = workPoints == 1 ? 0f : (i - (workPoints - 1) / 2f) * size.x / workPoints;
			// Placed 30 units beyond the box's near face, in local space, so the points move and
			// turn with the building.
			var point = LevelParts.Make("workPoint" + (i + 1), go.transform, new Vector3(offset, 0f, -size.z / 2f - 30f));
			building.workWaypoints.Add(point.transform);
		}
		return building;
	}

	/// <summary>
	/// A building that gives a product: a stock of MaximumProductCount that grows back one every
	/// regeneration seconds (never, for 0: a tree runs out), one look a unit of stock; the work takes
	/// the working time of its level.
	/// </summary>
	private static T MakeResource<T>(GameObject town, string objectName, string name, BaseBuilding.BuildingId id, float x, float y, Vector3 size, int workPoints,
		Products.ProductTypes product, int amount, List<int> perLevel, int maximum, float regeneration, CharacterVars.Animations work, params float[] workingTimes) where T : Building
	{
		// Every resource has BuildingType.Mine, whatever it gives (trees and the pigsty too).
		var building = MakeBuilding<T>(town, objectName, name, id, BaseBuilding.BuildingType.Mine, x, y, size, workPoints);
		building.WorkingTimePerLevel = new List<float>(workingTimes);
		// Needs at least one working time; with none, workingTimes[0] throws.
		building.WorkingTime = workingTimes[0];
		building.Product = new Products.ProductItem(product, amount);
		building.ProductPerLevel = perLevel;
		building.MaximumProductCount = maximum;
		building.ProductCountRegeneration = regeneration;
		building.workAnimation = work;
		building.changeTextureGo = building.changeTextureGoRenderer.gameObject;
		// One texture for each stock count from the maximum down to 1. For a maximum of 10, index
		// 0 is "treeStock10" and index 9 is "treeStock1"; there is no texture for an empty stock.
		building.ProductCountTextures = new List<Texture>();
		for (int i = 0; i < maximum; i++)
			building.ProductCountTextures.Add(LevelParts.Tex(name + "Stock" + (maximum - i)));
		return building;
	}

	/// <summary>
	/// Level look textures are named name + "Level" + i, counting from 0.
	/// </summary>
	private static List<BaseBuilding.LevelBuildingTexture> LevelTextures(string name, int count)
	{
		var list = new List<BaseBuilding.LevelBuildingTexture>();
		for (int i = 0; i < count; i++)
			list.Add(new BaseBuilding.LevelBuildingTexture { back = LevelParts.Tex(name + "Level" + i) });
		return list;
	}

	/// <summary>
	/// A build-menu item that levels up a building of the scene; the entry for level 0 (building it)
	/// is unused, since it stands already. The index is the tab (1 to 3) times 100 plus the slot the
	/// quests point at (buildingMenu).
	/// </summary>
	private static BuildMenuItems.BuildingMenuItem Upgrade(int index, BaseBuilding building, BuildMenuItems.LevelCost level1, BuildMenuItems.LevelCost level2)
	{
		// The level-0 cost of 0 wood and 0 gold fills the slot for building, so level1 and level2
		// fall at indices 1 and 2 of costPerLevel.
		var item = MenuItem(building, index, new List<BuildMenuItems.LevelCost> { BuildLevel(Products.ProductTypes.Wood, 0, Products.ProductTypes.Gold, 0), level1, level2 });
		// Links the item to the building that already exists in the scene.
		item.baseBuilding = building;
		return item;
	}

	/// <summary>
	/// Builds the shared part of a building menu item. The icon is named "build" + the building's
	/// Name, so Name must match a texture.
	/// </summary>
	private static BuildMenuItems.BuildingMenuItem MenuItem(BaseBuilding building, int index, List<BuildMenuItems.LevelCost> levels)
	{
		// The menu type comes from the index's hundreds: 107 / 100 - 1 = 0 (first tab), 201 gives
		// 1. An index under 100 is clamped to 0.
		return new BuildMenuItems.BuildingMenuItem
		{
			name = building.Name,
			comment = string.Empty,
			completeBuildingId = building.buildingId,
			costPerLevel = levels,
			show = true,
			icon = LevelParts.Tex("build" + building.Name),
			index = index,
			menuType = (BuildMenuItems.MenuType)Mathf.Max(0, index / 100 - 1)
		};
	}

	/// <summary>
	/// Technology requirements are optional: with none passed, tech is an empty list. Artifacts and
	/// workshop items are always empty.
	/// </summary>
	private static BuildMenuItems.LevelCost BuildLevel(Products.ProductTypes first, int firstAmount, Products.ProductTypes second, int secondAmount, params Technology.TechnologyType[] tech)
	{
		// Every level cost has exactly two products in price.
		return new BuildMenuItems.LevelCost
		{
			tech = new List<Technology.TechnologyType>(tech),
			artifact = new List<Artifacts.ArtifactTypes>(),
			workshopItem = new List<WorkshopProducts.WorkshopProductItem>(),
			price = new List<Products.ProductItem> { new Products.ProductItem(first, firstAmount), new Products.ProductItem(second, secondAmount) }
		};
	}

	#endregion

	#region characters

	/// <summary>
	/// Every clip that repeats while a state lasts. Their names are used as the clip keys in each
	/// ghost's Animation.
	/// </summary>
	private static readonly string[] LoopingClips =
	{
		"idle", "walk", "brake", "build", "fear", "gather", "water", "chop", "cook", "cook1", "carry", "hoe", "walktired", "walkhunger",
		"trade", "hotel", "drag", "juggles", "bulb", "hack", "workshop", "fire", "saws", "eating", "beehive"
	};

	/// <summary>
	/// Clips that play once and stop: reactions and the spawn.
	/// </summary>
	private static readonly string[] OnceClips = { "happy", "discontent", "discontent1", "good", "spawn" };

	/// <summary>
	/// The character prefabs (six ghost men, six ghost women), where they appear, and where the dark
	/// cab stops.
	/// </summary>
	private static void BuildCharacters(GameObjectsDictionary links)
	{
		// Parent object that links.CharactersParent points at.
		links.CharactersParent = LevelParts.Make("Characters", null);

		var clips = new List<AnimationClip>();
		// Idle gets a 2 s cycle, and every other looping clip 1.2 s. These clips carry only a
		// name, a length and a wrap mode.
		foreach (string name in LoopingClips)
			clips.Add(Clip(name, name == "idle" ? 2f : 1.2f, WrapMode.Loop));
		foreach (string name in OnceClips)
			clips.Add(Clip(name, 1.5f, WrapMode.Once));

		// One 128×128 render texture with a 16-bit depth buffer, shared by every ghost's face
		// camera.
		var faceTexture = new RenderTexture(128, 128, 16);
		faceTexture.name = "characterFace";

		var vars = links.CharactersVars;
		// Each prefab list has a parallel flag list of the same length, all false at the start.
		vars.CharacterPrefabsMan = new List<GameObject>();
		vars.CharacterPrefabsManFlag = new List<bool>();
		vars.CharacterPrefabsWoman = new List<GameObject>();
		vars.CharacterPrefabsWomanFlag = new List<bool>();
		// Six of each kind, named GhostMan1 to GhostMan6 and GhostWoman1 to GhostWoman6. All share
		// the same clip list and face texture.
		for (int i = 0; i < 6; i++)
		{
			vars.CharacterPrefabsMan.Add(Ghost("GhostMan" + (i + 1), CharacterVars.CharTypes.GhostMan, clips, faceTexture));
			vars.CharacterPrefabsManFlag.Add(false);
			vars.CharacterPrefabsWoman.Add(Ghost("GhostWoman" + (i + 1), CharacterVars.CharTypes.GhostWoman, clips, faceTexture));
			vars.CharacterPrefabsWomanFlag.Add(false);
		}

		var arrival = LevelParts.Make("Arrival", null);
		links.DarkCabPos = LevelParts.Make("DarkCabPos", arrival.transform, Ground(60f, 500f)).transform;
		vars.SkeletonSpawnPos = new List<Transform>();
		for (int i = 0; i < 6; i++)
			vars.SkeletonSpawnPos.Add(LevelParts.Make("SpawnPos" + (i + 1), arrival.transform, Ground(110f + 30f * (i % 3), 470f + 50f * (i / 3))).transform);

		// The cab starts on its stop, at DarkCabPos.
		var cab = LevelParts.Make("DarkCab", null, links.DarkCabPos.position);
		LevelParts.Model("model", cab.transform, Vector3.zero);
		links.DarkCabScript = cab.AddComponent<DarkCab>();
	}

	/// <summary>
	/// Creates a clip that has only a name, a length and a wrap mode.
	/// </summary>
	private static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		var clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		return clip;
	}

	/// <summary>
	/// A ghost: what moves it, its animated model with the products it carries and its tools, and
	/// its children: the face camera for the HUD portrait, the HUD mark, the shadow and the happy and
	/// hungry icons.
	/// </summary>
	private static GameObject Ghost(string name, CharacterVars.CharTypes type, List<AnimationClip> clips, RenderTexture faceTexture)
	{
		// The same AnimationClip objects go into every ghost's Animation component.
		var skeleton = Character<Skeleton>(name, clips.ToArray());
		var go = skeleton.gameObject;
		var model = skeleton.AnimationObject;
		// Adds the controller, rigidbody, seeker and AI before the ghost-specific parts.
		Walking(go);
		var audio = go.AddComponent<AudioSource>();
		// Sounds play only when the script asks; nothing plays on spawn.
		audio.playOnAwake = false;
		skeleton.CharacterType = type;
		skeleton.audioSource = audio;
		// The full-hunger cycle is 240 s, and 5 food fills a ghost.
		skeleton.hungerVars = new BaseCharacter.HungerV { hungerFullTime = 240f, workHungerMultiply = 1f, fullHungerProductCount = new Products.ProductItem(Products.ProductTypes.Food, 5) };

		skeleton.productsGO = new List<BaseCharacter.productData>();
		// One carried-product model for each of five product types, all at the same spot above the
		// model. The skeleton picks which one shows.
		foreach (var product in new[] { Products.ProductTypes.Wood, Products.ProductTypes.Ore, Products.ProductTypes.Crystals, Products.ProductTypes.Meat, Products.ProductTypes.Food })
			skeleton.productsGO.Add(new BaseCharacter.productData { _key = product, _value = LevelParts.Model("carry" + product, model.transform, new Vector3(0f, 50f, 10f)) });

		skeleton.tools = new List<BaseCharacter.ToolData>();
		// Tools are keyed by the work animation that uses them, so a chopping ghost can show its
		// own tool.
		foreach (var tool in new[] { CharacterVars.Animations.chop, CharacterVars.Animations.saws, CharacterVars.Animations.hack, CharacterVars.Animations.brake, CharacterVars.Animations.hoe })
			skeleton.tools.Add(new BaseCharacter.ToolData { _key = tool, _value = new List<GameObject> { LevelParts.Model("tool" + tool, model.transform, new Vector3(15f, 35f, 0f)) } });

		skeleton.particles = new List<BaseCharacter.ParticlData>();
		// Particles exist only for the brake and chop animations.
		foreach (var work in new[] { CharacterVars.Animations.brake, CharacterVars.Animations.chop })
			skeleton.particles.Add(new BaseCharacter.ParticlData { _key = work, _value = LevelParts.Particle("particle" + work, model.transform) });

		// Placed 100 units behind and 50 up, looking along the ghost's forward axis at its face.
		var face = LevelParts.Make("FaceCamera", go.transform, new Vector3(0f, 50f, -100f));
		var faceCamera = face.AddComponent<Camera>();
		faceCamera.orthographic = true;
		// Orthographic size 40 frames a view 80 units high, a little more than the controller's
		// 70.
		faceCamera.orthographicSize = 40f;
		// Every face camera writes into the same shared render texture.
		faceCamera.targetTexture = faceTexture;
		face.AddComponent<GUIcamCharacter>();
		skeleton.faceCamera = faceCamera;
		skeleton.faceRenderTexture = faceTexture;

		// The HUD mark sits at y = 80, just above the 70-high controller. The happy and sad icons
		// sit higher, at 95.
		skeleton.GUI_Texture = LevelParts.Model("GUITexture", go.transform, new Vector3(0f, 80f, 0f)).GetComponent<MeshRenderer>();
		skeleton.shadow = LevelParts.Model("Shadow", go.transform, Vector3.zero).GetComponent<MeshRenderer>();
		skeleton.happyIcon = Icon("HappyIcon", go.transform);
		skeleton.sadIcon = Icon("SadIcon", go.transform);
		return go;
	}

	/// <summary>
	/// A character prefab on layer 10: its script, and its model child with the clips.
	/// </summary>
	private static T Character<T>(string name, params AnimationClip[] clips) where T : ICharacter
	{
		// The character is built as a prefab, not as a live scene object.
		var go = LevelParts.Prefab(name);
		go.layer = CharacterLayer;
		var character = go.AddComponent<T>();
		// The script keeps a reference to its own game object.
		character.Character = go;
		character.AnimationObject = Animated(go, clips);
		return character;
	}

	private static GameObject Animated(GameObject go, params AnimationClip[] clips)
	{
		// The Animation component goes on the model child, not on the root that the controller
		// moves.
		var model = LevelParts.Model("AnimationObject", go.transform, Vector3.zero);
		var animation = model.AddComponent<Animation>();
		foreach (var clip in clips)
			animation.AddClip(clip, clip.name);
		return model;
	}

	/// <summary>
	/// What moves a character along the pathfinder's paths: the controller, rigidbody, seeker and
	/// AStarAI.
	/// </summary>
	private static void Walking(GameObject go)
	{
		var controller = go.AddComponent<CharacterController>();
		// The 70-unit height with its centre at 35 puts the capsule's bottom at the root's y = 0,
		// on the ground.
		controller.height = 70f;
		controller.radius = 15f;
		controller.center = new Vector3(0f, 35f, 0f);
		// Added alongside the CharacterController; the AI drives the movement.
		go.AddComponent<Rigidbody>();
		// The seeker asks the shared AstarPath for paths; AStarAI follows them.
		go.AddComponent<Seeker>();
		var ai = go.AddComponent<AStarAI>();
		ai.speed = 5000f;
		// A waypoint is reached within half a node: a panicking ghost (five times as fast) moves 10 a step.
		ai.nextWaypointDistance = NodeSize / 2f;
	}

	/// <summary>
	/// A particle prefab that plays once and then removes itself.
	/// </summary>
	private static GameObject Burst(string name)
	{
		// Turned into a prefab through EngineHost so that copies can be spawned later.
		var go = EngineHost.MakePrefab(LevelParts.Particle(name, null).gameObject);
		// Tilted to the camera pitch so the effect faces the orthographic camera.
		go.transform.rotation = Quaternion.Euler(CameraPitch, 0f, 0f);
		// ParticleDel is what removes a finished copy.
		go.AddComponent<ParticleDel>();
		return go;
	}

	/// <summary>
	/// A two-frame icon 95 units above its owner. Each frame lasts 0.4 s, so the cycle repeats
	/// every 0.8 s.
	/// </summary>
	private static PictureAnimation Icon(string name, Transform parent)
	{
		var go = LevelParts.Model(name, parent, new Vector3(0f, 95f, 0f));
		var icon = go.AddComponent<PictureAnimation>();
		icon.animationSize = new Vector2(32f, 32f);
		icon.clips = new List<PictureAnimationClip>
		{
			new PictureAnimationClip { picture = LevelParts.Mat(name + "1"), clipTime = 0.4f },
			new PictureAnimationClip { picture = LevelParts.Mat(name + "2"), clipTime = 0.4f }
		};
		return icon;
	}

	#endregion

	#region prefabs and decorations

	private static void BuildPrefabs(GameObjectsDictionary links)
	{
		// The work waypoint prefab, kept in links for scripts that place their own work points.
		links.WorkWaypoint = LevelParts.Prefab("WorkWaypoint");

		var label = LevelParts.Prefab("AddProduct");
		// Tilted like the camera so the floating product text reads flat on screen.
		label.transform.rotation = Quaternion.Euler(CameraPitch, 0f, 0f);
		LevelParts.Look(label);
		var visualization = label.AddComponent<AddProductVisualization>();
		visualization.textMesh = label.GetComponent<TextMesh>();
		// The product's icon sits 30 units left of the text.
		visualization.iconRenderer = LevelParts.Model("Icon", label.transform, new Vector3(-30f, 0f, 0f)).GetComponent<MeshRenderer>();
		links.addProductPrefab = label;
	}

	/// <summary>
	/// The square's decorations: for each kind, one look a level, shown where the square is.
	/// </summary>
	private static void BuildDecorations(GameObjectsDictionary links)
	{
		// The SquareUpgradeManager and the decoration menu items are built together, one entry of
		// each per decoration kind, so both lists stay in the same order.
		var square = LevelParts.Make("Square", null);
		var manager = square.AddComponent<SquareUpgradeManager>();
		// Ground(512, 250) lies above the town centre's Ground(512, 380) on screen, so the
		// fountain spot is further from the camera.
		manager.fountainPos = LevelParts.Make("FountainPos", square.transform, Ground(512f, 250f)).transform;
		manager.ObjDecorations = new List<SquareUpgradeManager.DecorObjectsList>();
		links.decorationMenuItems = new List<BuildMenuItems.DecorationMenuItem>();
		int index = 0;
		// Every kind in the enum gets a menu item and a set of looks. Indices count from 0 in enum
		// order.
		foreach (SquareUpgradeManager.decoration_num kind in Enum.GetValues(typeof(SquareUpgradeManager.decoration_num)))
		{
			var decoration = new SquareUpgradeManager.DecorObjectsList { type = kind, ObjLevels = new List<SquareUpgradeManager.DecorObjectsList.ObjTypes>() };
			var item = new BuildMenuItems.DecorationMenuItem
			{
				name = kind.ToString(),
				comment = string.Empty,
				decorationEnum = kind,
				type = 0,
				costPerLevel = new List<BuildMenuItems.LevelCost>(),
				show = true,
				icon = LevelParts.Tex("decoration" + kind),
				index = index++,
				menuType = BuildMenuItems.MenuType.Second
			};
			// Three looks and three costs per kind, kept at the same index: ObjLevels[i] belongs
			// to costPerLevel[i].
			for (int level = 0; level < 3; level++)
			{
				// The manager puts a copy 300 lower and 300 further than the prefab (the fountain at its
				// place): the prefab lies that much toward the camera, which shows it where the copy goes.
				var look = LevelParts.Prefab(kind + "" + (level + 1));
				// Kinds are placed 70 pixels apart from x = 400, so kind 2 stands at x = 540
				// before the lift described above.
				look.transform.position = Ground(400f + 70f * (int)kind, 215f) + new Vector3(0f, 300f, -300f);
				LevelParts.Look(look);
				LevelParts.Box(look, new Vector3(40f, 60f, 40f), new Vector3(0f, 30f, 0f));
				decoration.ObjLevels.Add(new SquareUpgradeManager.DecorObjectsList.ObjTypes { type = new List<GameObject> { look } });
				// Each level costs 20 times its number in both wood and gold: 20, 40 and 60.
				item.costPerLevel.Add(BuildLevel(Products.ProductTypes.Wood, 20 * (level + 1), Products.ProductTypes.Gold, 20 * (level + 1)));
			}
			manager.ObjDecorations.Add(decoration);
			links.decorationMenuItems.Add(item);
		}
		links.DecorManagerScript = manager;
	}

	#endregion

	#region GUI

	/// <summary>
	/// Creates the HUD and overlay scripts under one GUI object and gives them their textures and
	/// the screen layout values they read.
	/// </summary>
	private static void BuildGUI(GameObjectsDictionary links)
	{
		var gui = LevelParts.Make("GUI", null);

		var infoView = LevelParts.Add<InfoView>("InfoView", gui.transform);
		// The field name is used as it stands.
		infoView.backgtound = LevelParts.Tex("infoBack");

		var inGame = LevelParts.Add<InGameGUI>("InGameGUI", gui.transform);
		inGame.characterAreaBack = LevelParts.Tex("characterArea");
		inGame.mapAreaBack = LevelParts.Tex("mapArea");
		inGame.manaBottleAreaBack = LevelParts.Tex("manaBottleArea");
		inGame.menuAreaBack = LevelParts.Tex("menuArea");
		inGame.characterTexture = LevelParts.Tex("character");
		inGame.manaBottleTexture = LevelParts.Tex("manaBottle");
		inGame.manaTexture = LevelParts.Tex("mana");
		inGame.lockTexture = LevelParts.Tex("lock");
		inGame.texMessage = LevelParts.Tex("message");
		inGame.rectMessage = new Vector4(2f, 6f, 1f, 16f);
		// The previous and next buttons on either side of the portrait, as high as it is.
		inGame.perctCharButtons = new Vector4(18.3f, 1.76f, 7.25f, 3f);
		// The HUD uses the ground mask when it casts its rays.
		inGame.groundMask = LevelParts.Mask(GroundLayer);
		// The HUD keeps the info view created just above, so InfoView must be created first.
		inGame.infoView = infoView;
		inGame.buildingsGUI.windowTexture = LevelParts.Tex("buildingsWindow");
		inGame.buildingsGUI.itemTexture = LevelParts.Tex("buildingsItem");
		// The main buttons: warehouse, build, laboratory, workshop, trade, kitchen, theatre (mana);
		// each tooltip is the end of its localization id.
		inGame.mainButtonIcons = new List<GUIContent>();
		// Seven buttons in this order; each GUIContent's tooltip is the same word as its texture
		// suffix.
		foreach (string button in new[] { "Warehouse", "Build", "Laboratory", "Workshop", "Trade", "Kitchen", "Theatre" })
			inGame.mainButtonIcons.Add(new GUIContent(LevelParts.Tex("button" + button), button));
		// Two icons for the god-hand button, its on state first.
		inGame.mainButtonGodHand = new List<GUIContent> { new GUIContent(LevelParts.Tex("godHandOn")), new GUIContent(LevelParts.Tex("godHandOff")) };

		LevelParts.Add<DrawMessageSystemDepth>("DrawMessageSystemDepth", gui.transform);
		LevelParts.Add<TooltipGUI>("TooltipGUI", gui.transform);

		var notifications = LevelParts.Add<NotificationGUI>("NotificationGUI", gui.transform);
		notifications.backGround = LevelParts.Tex("notificationBack");

		var pause = LevelParts.Add<GamePause>("GamePause", gui.transform);
		pause.backGround = LevelParts.Tex("pauseBack");
		// The pause window's layout values.
		pause.rectBackGround = new Vector4(2f, 2f, 1.5f, 1.5f);
		pause.rectButton = new Vector4(2f, 5f, 2.5f, 8f);
		pause.ident = 1.3f;
		// While the game pauses, this lid over the whole ground (above the characters) takes the rays
		// that would pick them.
		var lid = LevelParts.Make("PauseCollider", pause.transform, GroundCenter + new Vector3(0f, 80f, 0f));
		// On the pause layer, which DragCharacter's character mask also covers.
		lid.layer = PauseLayer;
		// The lid spans the whole ground and is 1 unit thick. At y = 80 it lies above the 70-high
		// character capsules.
		pause.PauseCollider = LevelParts.Box(lid, new Vector3(GroundSize.x, 1f, GroundSize.z), Vector3.zero);
		// Off until the game pauses, so it does not block picks during play.
		pause.PauseCollider.enabled = false;

		var dialog = LevelParts.Add<DialogGUI>("DialogGUI", gui.transform);
		dialog.textholderTexture = LevelParts.Tex("dialogText");
		// The text in the lower half (the text holder), the close button under it.
		dialog.dialogTextRectPercentage = new Vector4(2f, 0.72f, 0.8f, 1.3f);
		// The close button's layout values.
		dialog.closeRect = new Vector4(2f, 1.06f, 2.5f, 10f);
		dialog.characterPortraits = new List<DialogStructure.CharacterTexture>();
		// One portrait for every speaker in the enum, named "portrait" plus the speaker.
		foreach (DialogStructure.Characters speaker in Enum.GetValues(typeof(DialogStructure.Characters)))
			dialog.characterPortraits.Add(new DialogStructure.CharacterTexture { character = speaker, texture = LevelParts.Tex("portrait" + speaker) });

		var cursor = LevelParts.Add<Cursor>("Cursor", gui.transform);
		// Layer 23 is where a hidden bonus puts itself.
		cursor.buildingsLayerMask = LevelParts.Mask(0, BuildingLayer, CharacterLayer, (int)GameVars.Layers.MutualObjects, 23);
		cursor.cursors = new List<Cursor.CursorData>();
		// Every cursor type gets a normal and an active texture, with matching path strings
		// "cursor" + type and the same plus "Active".
		foreach (Cursor.CursorType type in Enum.GetValues(typeof(Cursor.CursorType)))
			cursor.cursors.Add(new Cursor.CursorData { type = type, path = "cursor" + type, activePath = "cursor" + type + "Active", texture = LevelParts.Tex("cursor" + type), textureActive = LevelParts.Tex("cursor" + type + "Active") });
		// The burst prefab the cursor spawns; see Burst.
		cursor.particle = Burst("MagicParticle");

		var comics = LevelParts.Add<Comics>("Comics", gui.transform);
		comics.backgroundTex = LevelParts.Tex("comicsBack");
		comics.rectButton = new Vector4(2f, 1.08f, 6f, 16f);
		comics.ListComics = new List<Comics.DataComics>();
		// Six comics of three panels each, with textures "comic1_1" to "comic6_3".
		for (int i = 0; i < 6; i++)
		{
			var comic = new Comics.DataComics { picture = new List<Comics.DataPicture>() };
			// Three panels side by side in the comic's area (its width and 0.625 of it high).
			foreach (float x in new[] { 6f, 2f, 1.2f })
				comic.picture.Add(new Comics.DataPicture { texture = LevelParts.Tex("comic" + (i + 1) + "_" + (comic.picture.Count + 1)), rect = new Vector4(x, 2f, 2.2f, 1.6f), rectFrameVector = new Vector4(x, 2f, 2f, 1.5f) });
			comics.ListComics.Add(comic);
		}

		var sounds = LevelParts.Add<SoundsCharacters>("SoundsCharacters", gui.transform);
		sounds.sounds = new List<SoundsCharacters.SoundData>();
		// A sound for each of eight work animations, keyed by the animation like the ghosts'
		// tools.
		foreach (var work in new[] { CharacterVars.Animations.brake, CharacterVars.Animations.chop, CharacterVars.Animations.saws, CharacterVars.Animations.hack, CharacterVars.Animations.gather, CharacterVars.Animations.water, CharacterVars.Animations.trade, CharacterVars.Animations.eating })
			sounds.sounds.Add(new SoundsCharacters.SoundData { _key = work, _value = AudioClip.Create("sound" + work, 44100, 1, 44100, false, false) });

		var arrows = LevelParts.Add<QuestArrowsManager>("QuestArrowsManager", gui.transform);
		var arrow = LevelParts.Prefab("QuestArrow");
		// The arrow prefab is set up like the other world labels before it becomes the manager's
		// template.
		LevelParts.Look(arrow);
		arrow.AddComponent<QuestObjectArrow>();
		arrows.arrowPrefab = arrow;

		// These two scripts need no settings; they are only added.
		LevelParts.Add<Cheating>("Cheating", gui.transform);
		LevelParts.Add<WindowMod>("WindowMod", gui.transform);
	}

	#endregion

	private static void BuildQuests(GameObjectsDictionary links)
	{
		// The quest controller lives on MainLocation itself, not under the GUI object.
		var controller = LevelParts.Add<GameEventController>("GameEventController", links.transform);
		controller.backMainTexture = LevelParts.Tex("questBack");
		controller.preCompleteTexture = LevelParts.Tex("questPreComplete");
		controller.newQuestTexture = LevelParts.Tex("questNew");
		// The quest list is filled before the controller is stored in links.
		BuildQuestList(links, controller);
		links.gameEventController = controller;
	}
}
