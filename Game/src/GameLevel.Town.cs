/*
 * The game level's building sites, the obstacles, the blockage and the zone behind it, the food
 * source and the lights that show what the pointer is over. Sites wait out of the town on layer 17
 * until the build menu or their quest shows them (layer 9). At the start the houses' and the
 * storehouses' lie past the screen's top, the sawmills' and the mines' past its left edge, the
 * blockage, the zone and the obstacles past its right.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class GameLevel
{
	private const int SiteLayer = 17;

	private static void BuildTownSites(GameObjectsDictionary links)
	{
		var sites = LevelParts.Make("Sites", null);
		var prefabs = LevelParts.Prefab("SiteBuildings");
		var items = links.buildingMenuItems;

		// The houses' tab: house1 first, then the sites in the order the quests point at them (houses
		// 5 and 6 share the quests' slot 4).
		var houseSize = new Vector3(110f, 100f, 90f);
		var housePlaces = new[] { new Vector2(120f, -10f), new Vector2(260f, -10f), new Vector2(120f, -150f), new Vector2(260f, -150f) };
		for (int i = 0; i < housePlaces.Length; i++)
		{
			var house = MakeBuilding<House>(prefabs, "House" + (i + 3), "house" + (i + 3), BaseBuilding.BuildingId.house3 + i, BaseBuilding.BuildingType.House, housePlaces[i].x, housePlaces[i].y, houseSize, 1);
			house.levelUpTime = new List<float> { 15f, 30f };
			items.Add(Site(sites, house, 202 + Mathf.Min(i, 2), new List<BuildMenuItems.LevelCost>
			{
				BuildLevel(Products.ProductTypes.Wood, 10, Products.ProductTypes.Gold, 10),
				BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 20),
				BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Ore, 20, Technology.TechnologyType.WoodenHouse2lvl)
			}, 20f, 2, new Products.ProductItem(Products.ProductTypes.Wood, 20), new Products.ProductItem(Products.ProductTypes.Ore, 10)));
		}

		var sawmill = MakeResource<Building>(prefabs, "Sawmill2", "sawmill2", BaseBuilding.BuildingId.sawmill2, -160f, 220f, new Vector3(150f, 100f, 100f), 2,
			Products.ProductTypes.Wood, 5, new List<int> { 7, 10 }, 20, 2f, CharacterVars.Animations.saws, 10f, 8f, 6f);
		items.Add(Site(sites, sawmill, 109, new List<BuildMenuItems.LevelCost>
		{
			BuildLevel(Products.ProductTypes.Wood, 20, Products.ProductTypes.Gold, 20),
			BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Ore, 10),
			BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Ore, 30, Technology.TechnologyType.Woodcutting2lvl)
		}, 30f, 3, new Products.ProductItem(Products.ProductTypes.Wood, 30), new Products.ProductItem(Products.ProductTypes.Ore, 15)));

		var mine = MakeResource<Building>(prefabs, "Mine2", "mine2", BaseBuilding.BuildingId.mine2, -150f, 560f, new Vector3(130f, 110f, 100f), 2,
			Products.ProductTypes.Ore, 3, new List<int> { 5, 7 }, 15, 3f, CharacterVars.Animations.hack, 12f, 10f, 8f);
		items.Add(Site(sites, mine, 113, new List<BuildMenuItems.LevelCost>
		{
			BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 20),
			BuildLevel(Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 20),
			BuildLevel(Products.ProductTypes.Wood, 80, Products.ProductTypes.Gold, 40, Technology.TechnologyType.Mining2lvl)
		}, 30f, 3, new Products.ProductItem(Products.ProductTypes.Wood, 40), new Products.ProductItem(Products.ProductTypes.Ore, 10)));

		// More warehouses for the storage tab, after the upgrade of the first, at the slots their
		// quests mark (the last two share slot 4).
		var storehousePlaces = new[] { new Vector2(450f, -150f), new Vector2(450f, -10f), new Vector2(600f, -150f), new Vector2(750f, -150f) };
		var storehouseSlots = new[] { 301, 302, 304, 304 };
		for (int i = 0; i < storehousePlaces.Length; i++)
		{
			var storehouse = MakeBuilding<WarehouseBuilding>(prefabs, "Storehouse" + (i + 3), "storehouse", BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Warehouse, storehousePlaces[i].x, storehousePlaces[i].y, new Vector3(150f, 110f, 110f), 2);
			items.Add(Site(sites, storehouse, storehouseSlots[i], new List<BuildMenuItems.LevelCost>
			{
				BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 30),
				BuildLevel(Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 40),
				BuildLevel(Products.ProductTypes.Wood, 80, Products.ProductTypes.Ore, 40, Technology.TechnologyType.Warehousing2lvl)
			}, 30f, 3, new Products.ProductItem(Products.ProductTypes.Wood, 30), new Products.ProductItem(Products.ProductTypes.Ore, 15)));
		}

		// The sites that their quests show themselves: a second mine left of the town, two bridges
		// right of it below; and the obstacles over the swamp and over Conrad.
		var mine1 = MakeResource<Building>(prefabs, "Mine1", "mine1", BaseBuilding.BuildingId.mine1, -150f, 730f, new Vector3(130f, 110f, 100f), 2,
			Products.ProductTypes.Ore, 3, new List<int> { 5, 7 }, 15, 3f, CharacterVars.Animations.hack, 12f, 10f, 8f);
		Site(sites, mine1, 0, null, 30f, 3, new Products.ProductItem(Products.ProductTypes.Wood, 40), new Products.ProductItem(Products.ProductTypes.Ore, 10));

		var bridge = LevelParts.Prefab("Bridge");
		LevelParts.Look(bridge);
		LevelParts.Box(bridge, new Vector3(160f, 10f, 60f), new Vector3(0f, 5f, 0f));
		foreach (float x in new[] { 1100f, 1250f })
		{
			var site = Obstacle(sites, "Bridge" + (x > 1200f ? 2 : 1), "bridge", x, 830f, new Vector3(160f, 30f, 60f), new Products.ProductItem(Products.ProductTypes.Wood, 30), new Products.ProductItem(Products.ProductTypes.Ore, 10));
			site.CompleteBuilding = bridge;
			site.useCustomLayer = true;
			site.gameObject.AddComponent<DestroySave>();
			site.workAnimation = CharacterVars.Animations.build;
			ChangeLayerRecursive.ChangeLayer(site.gameObject, SiteLayer, false);
		}
		ChangeLayerRecursive.ChangeLayer(Obstacle(sites, "Swamp", "swamp", 1420f, 740f, new Vector3(160f, 20f, 120f), new Products.ProductItem(Products.ProductTypes.Wood, 20)).gameObject, SiteLayer, false);
		ChangeLayerRecursive.ChangeLayer(Obstacle(sites, "ConradRubble", "rubble", 1100f, -250f, new Vector3(120f, 60f, 80f), new Products.ProductItem(Products.ProductTypes.Wood, 10), new Products.ProductItem(Products.ProductTypes.Ore, 10)).gameObject, SiteLayer, false);

		BuildZone(sites);
		BuildFoodSource();
		BuildSquareLights(links.DecorManagerScript);
	}

	/// <summary>
	/// A site where the building goes: it takes the building's box and marks, waits on layer 17 and
	/// asks its workers for the cost in stages over its time; its build-menu item buys it
	/// (levels[0]) and then levels the building up.
	/// </summary>
	private static BuildMenuItems.BuildingMenuItem Site(GameObject sites, BaseBuilding complete, int index, List<BuildMenuItems.LevelCost> levels, float time, int stages, params Products.ProductItem[] cost)
	{
		var box = complete.GetComponent<BoxCollider>();
		var go = LevelParts.Make(complete.gameObject.name + "Site", sites.transform, complete.transform.position);
		LevelParts.Box(go, box.size, box.center);
		var model = LevelParts.Model("model", go.transform, Vector3.zero);
		var site = go.AddComponent<RepairBuilding>();
		site.Name = complete.Name;
		site.buildingId = complete.buildingId;
		site.Type = BaseBuilding.BuildingType.Build;
		site.CompleteBuilding = complete.gameObject;
		site.BuildingCost = new List<Products.ProductItem>(cost);
		site.BuildingPayCount = stages;
		site.WorkingTime = time;
		site.WorkingTimePerLevel = new List<float>();
		site.changeTextureGoRenderer = model.renderer;
		site.BuildingLevelTextures = LevelTextures(complete.Name + "Site", 3);
		site.waitAnimation = CharacterVars.Animations.idle;
		site.workAnimation = CharacterVars.Animations.build;
		site.workWaypoints = new List<Transform>();
		foreach (var point in complete.workWaypoints)
			site.workWaypoints.Add(LevelParts.Make(point.name, go.transform, point.localPosition).transform);
		ChangeLayerRecursive.ChangeLayer(go, SiteLayer, false);

		var item = MenuItem(complete, index, levels);
		item.objectToBuild = site;
		return item;
	}

	/// <summary>
	/// The blockage (an obstacle site: workers clear it, nothing is built) and the zone behind it:
	/// two trees, the rock bees' hive, a lantern and the hidden scrolls and statues, which wake when
	/// the blockage is gone.
	/// </summary>
	private static void BuildZone(GameObject sites)
	{
		var blockage = Obstacle(sites, "Blockage", "blockage", 1070f, 260f, new Vector3(160f, 60f, 60f), new Products.ProductItem(Products.ProductTypes.Wood, 10));

		var zone = LevelParts.Make("Zone", null);
		var activator = zone.AddComponent<ZoneActivator>();
		activator.Blockages = new List<GameObject> { blockage.gameObject };

		var trees = new[] { new Vector2(1180f, 230f), new Vector2(1290f, 200f) };
		for (int i = 0; i < trees.Length; i++)
		{
			var tree = MakeResource<Treee>(zone, "ZoneTree" + (i + 1), "tree", BaseBuilding.BuildingId.warehouse, trees[i].x, trees[i].y, new Vector3(60f, 130f, 60f), 1,
				Products.ProductTypes.Wood, 3, new List<int>(), 15, 0f, CharacterVars.Animations.chop, 5f);
			tree.collider.enabled = false;
		}

		var hive = MakeResource<Building>(zone, "Beehive", "beehive", BaseBuilding.BuildingId.warehouse, 1420f, 180f, new Vector3(60f, 70f, 60f), 1,
			Products.ProductTypes.RockyHoney, 1, new List<int>(), 10, 4f, CharacterVars.Animations.beehive, 6f);
		hive.collider.enabled = false;

		var lantern = LevelParts.Model("ZoneLantern", zone.transform, Ground(1380f, 260f));
		var light = LevelParts.Model("Light", lantern.transform, new Vector3(0f, 70f, 0f));
		LevelParts.Box(light, new Vector3(20f, 20f, 20f), Vector3.zero);
		light.AddComponent<ActivateDecorLight>().prt = LevelParts.Particle("Glow", light.transform);
		light.active = false;

		// As many scrolls (a row) and statues (the row below) as the gallery counts, each named apart:
		// a loaded save finds the ones taken by name.
		for (int kind = 0; kind < Bonuses._bonuses.Count; kind++)
		{
			for (int n = 0; n < Bonuses._bonuses[kind].maxAmount; n++)
			{
				var bonus = LevelParts.Model((kind == 0 ? "HiddenScroll" : "HiddenStatue") + (n > 0 ? (n + 1).ToString() : ""), zone.transform, Ground(1160f + 45f * n, 310f + 70f * kind));
				LevelParts.Box(bonus, new Vector3(30f, 20f, 30f), new Vector3(0f, 10f, 0f)).enabled = false;
				bonus.AddComponent<HiddenBonus>().NumBonus = kind;
			}
		}
	}

	/// <summary>
	/// An obstacle site: workers clear it away for its cost in two stages over 20 seconds.
	/// </summary>
	private static RepairBuilding Obstacle(GameObject parent, string objectName, string name, float x, float y, Vector3 size, params Products.ProductItem[] cost)
	{
		var obstacle = MakeBuilding<RepairBuilding>(parent, objectName, name, BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Build, x, y, size, 2);
		obstacle.BuildingCost = new List<Products.ProductItem>(cost);
		obstacle.BuildingPayCount = 2;
		obstacle.WorkingTime = 20f;
		obstacle.WorkingTimePerLevel = new List<float>();
		obstacle.workAnimation = CharacterVars.Animations.brake;
		return obstacle;
	}

	/// <summary>
	/// A berry bush by the town: where the food table sends the hungry when the warehouse has no food.
	/// </summary>
	private static void BuildFoodSource()
	{
		var town = GameObject.Find("Town");
		var bush = MakeResource<Building>(town, "BerryBush", "berrybush", BaseBuilding.BuildingId.warehouse, 20f, 250f, new Vector3(60f, 50f, 60f), 1,
			Products.ProductTypes.Food, 2, new List<int>(), 10, 3f, CharacterVars.Animations.gather, 5f);
		GameObject.Find("FoodTable").GetComponent<FoodTable>().foodSources = new List<BaseBuilding> { bush };
	}

	/// <summary>
	/// A building lights up under the pointer: a pulsing light and one that fades in over it.
	/// </summary>
	private static void Glow(GameObject building)
	{
		var pulsing = LevelParts.Model("lightPulsing", building.transform, Vector3.zero);
		var over = LevelParts.Model("lightOver", building.transform, Vector3.zero);
		building.AddComponent<LightPulsing>().lightsPulsingOver = new List<GameObject> { pulsing, over };
	}

	/// <summary>
	/// The square's decorations brighten under the pointer (on layer 16, where they take it); the
	/// lanterns' lamps switch on and off at a click.
	/// </summary>
	private static void BuildSquareLights(SquareUpgradeManager square)
	{
		foreach (var decoration in square.ObjDecorations)
		{
			foreach (var level in decoration.ObjLevels)
			{
				foreach (var look in level.type)
				{
					var brightness = look.AddComponent<BrightnesChange>();
					brightness.lightsPulsingOver = LevelParts.Model("lightOver", look.transform, Vector3.zero);
					brightness.objs = new List<GameObject> { look };
					if (decoration.type == SquareUpgradeManager.decoration_num.lanterns)
					{
						var lamps = look.AddComponent<Decorations>();
						lamps.laternLight = new List<GameObject>();
						foreach (float x in new[] { -15f, 15f })
						{
							var lamp = LevelParts.Model("Lamp", look.transform, new Vector3(x, 70f, 0f));
							LevelParts.Box(lamp, new Vector3(14f, 14f, 14f), Vector3.zero);
							lamp.AddComponent<ClickableObject>();
							lamps.laternLight.Add(lamp);
						}
					}
					ChangeLayerRecursive.ChangeLayer(look, (int)GameVars.Layers.MutualObjects, false);
				}
			}
		}
	}
}
