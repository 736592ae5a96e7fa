/*
 * The game level's workshops, in two rows below the town (the first just above the HUD's buttons
 * at the start, the second past the screen's bottom). The farm with its garden beds stands; the
 * kitchen, laboratory, workshop and souvenir shop beside it, and the trade post, the circus with
 * its ghost, the hotel with its guests and the mana generator in the second row, are building
 * sites that the build menu's first tab buys (at the slots its quests mark) and then upgrades; so
 * is the second farm, past the screen's top. A pigsty stands left of the trade post.
 * A loot pile lies in the second row, a treasure past the screen's left edge. The hidden bonuses
 * get the pictures their windows show.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class GameLevel
{
	private static void BuildWorkshops(GameObjectsDictionary links)
	{
		var parent = LevelParts.Make("Workshops", null);
		var sites = LevelParts.Make("WorkshopSites", null);
		var prefabs = LevelParts.Prefab("WorkshopBuildings");
		var items = links.buildingMenuItems;

		var farm = BuildFarm(parent, "Farm", "farm1", BaseBuilding.BuildingId.farm1, 300f, 650f);
		items.Add(Upgrade(110, farm, BuildLevel(Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 30), BuildLevel(Products.ProductTypes.Wood, 60, Products.ProductTypes.Gold, 60, Technology.TechnologyType.Farming2lvl)));
		items.Add(WorkshopSite(sites, BuildFarm(prefabs, "Farm2", "farm2", BaseBuilding.BuildingId.farm2, 600f, -10f), 108, Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 30, Technology.TechnologyType.Farming2lvl));

		// The pigs' sty left of the trade post: the kitchen's meat.
		MakeResource<Building>(parent, "Pigsty", "pigsty", BaseBuilding.BuildingId.warehouse, 60f, 790f, new Vector3(90f, 50f, 70f), 1,
			Products.ProductTypes.Meat, 2, new List<int>(), 10, 4f, CharacterVars.Animations.gather, 6f);

		var kitchen = MakeBuilding<OrderBuilding_Kitchen>(prefabs, "Kitchen", "kitchen", BaseBuilding.BuildingId.kitchen, BaseBuilding.BuildingType.University, 590f, 650f, new Vector3(120f, 90f, 90f), 1);
		kitchen.workAnimation = CharacterVars.Animations.cook;
		kitchen.kitchenFarmTexture = new List<Texture> { LevelParts.Tex("tabFarm"), LevelParts.Tex("tabKitchen") };
		items.Add(WorkshopSite(sites, kitchen, 111, Products.ProductTypes.Wood, 30, Products.ProductTypes.Ore, 10, Technology.TechnologyType.Cooking2lvl));

		var laboratory = MakeBuilding<OrderBuilding_Laboratory>(prefabs, "Laboratory", "laboratory", BaseBuilding.BuildingId.laboratory, BaseBuilding.BuildingType.University, 740f, 650f, new Vector3(120f, 110f, 90f), 1);
		laboratory.workAnimation = CharacterVars.Animations.bulb;
		laboratory.topTexture = LevelParts.Tex("laboratoryTop");
		laboratory.mainBackTexture = LevelParts.Tex("laboratoryBack");
		laboratory.backTexture = LevelParts.Tex("laboratoryList");
		laboratory.blockBackTexture = LevelParts.Tex("laboratoryBlock");
		laboratory.nonTexture = LevelParts.Tex("laboratoryNone");
		laboratory.hoverBtnTexture = LevelParts.Tex("laboratoryHover");
		laboratory.skinScrollBar = new GUISkin();
		items.Add(WorkshopSite(sites, laboratory, 101, Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 20, Technology.TechnologyType.Sorcery));

		var workshop = MakeBuilding<OrderBuilding_Workshop>(prefabs, "Workshop", "workshop", BaseBuilding.BuildingId.workshop, BaseBuilding.BuildingType.University, 890f, 650f, new Vector3(120f, 90f, 90f), 1);
		workshop.workAnimation = CharacterVars.Animations.workshop;
		workshop.workshopSouvenirTexture = new List<Texture> { LevelParts.Tex("tabWorkshop"), LevelParts.Tex("tabSouvenir") };
		items.Add(WorkshopSite(sites, workshop, 101, Products.ProductTypes.Wood, 40, Products.ProductTypes.Ore, 20, Technology.TechnologyType.Manufacture2lvl));

		var souvenirShop = MakeBuilding<OrderBuilding_SouvenirShop>(prefabs, "SouvenirShop", "souvenirshop", BaseBuilding.BuildingId.souvenirshop, BaseBuilding.BuildingType.University, 1040f, 650f, new Vector3(110f, 90f, 90f), 1);
		souvenirShop.workAnimation = CharacterVars.Animations.workshop;
		souvenirShop.workshopSouvenirTexture = workshop.workshopSouvenirTexture;
		items.Add(WorkshopSite(sites, souvenirShop, 105, Products.ProductTypes.Wood, 30, Products.ProductTypes.Gold, 20, Technology.TechnologyType.Souvenirs2lvl));

		items.Add(WorkshopSite(sites, BuildTradePost(prefabs), 102, Products.ProductTypes.Wood, 40, Products.ProductTypes.Gold, 30, Technology.TechnologyType.Trade2lvl));
		items.Add(WorkshopSite(sites, BuildCircus(prefabs), 106, Products.ProductTypes.Wood, 50, Products.ProductTypes.Gold, 40, Technology.TechnologyType.Culture2lvl));
		items.Add(WorkshopSite(sites, BuildHotel(prefabs), 104, Products.ProductTypes.Wood, 50, Products.ProductTypes.Ore, 20, Technology.TechnologyType.Tourism2lvl));

		var generator = MakeBuilding<Managenerator>(prefabs, "Managenerator", "managenerator", BaseBuilding.BuildingId.managenerator, BaseBuilding.BuildingType.University, 780f, 810f, new Vector3(80f, 120f, 80f), 1);
		generator.manaTime = 30f;
		generator.Product = new Products.ProductItem(Products.ProductTypes.Mana, 50);
		generator.marktexture = LevelParts.Tex("manaReady");
		generator.rectMarktexture = new Vector4(0.5f, 1f, 15f, 15f);
		items.Add(WorkshopSite(sites, generator, 103, Products.ProductTypes.Ore, 30, Products.ProductTypes.Crystals, 5, Technology.TechnologyType.Sorcery2lvl));

		// A broken cart and a chest: what the workers take from them, in turn.
		var loot = MakeBuilding<LootBuilding>(parent, "Loot", "loot", BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Loot, 900f, 810f, new Vector3(70f, 40f, 60f), 1);
		loot.workAnimation = CharacterVars.Animations.gather;
		loot.loot = new List<Loot>
		{
			new Loot { Product = new Products.ProductItem(Products.ProductTypes.Wood, 5), HarvestTime = 4f, artifactItem = Artifacts.ArtifactTypes.None },
			new Loot { Product = new Products.ProductItem(Products.ProductTypes.Ore, 3), HarvestTime = 4f, artifactItem = Artifacts.ArtifactTypes.ToxicWaste }
		};
		var treasure = MakeBuilding<Treasure>(parent, "Treasure", "treasure", BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Treasure, -170f, 370f, new Vector3(60f, 40f, 50f), 1);
		treasure.workAnimation = CharacterVars.Animations.brake;
		treasure.loot = new List<Loot>
		{
			new Loot { Product = new Products.ProductItem(Products.ProductTypes.Gold, 40), HarvestTime = 5f, artifactItem = Artifacts.ArtifactTypes.GoldenScarab },
			new Loot { Product = new Products.ProductItem(Products.ProductTypes.Crystals, 5), HarvestTime = 5f, artifactItem = Artifacts.ArtifactTypes.None }
		};

		// The found scrolls' and statues' pictures.
		Bonuses._bonuses[0].icon = LevelParts.Tex("bonusScroll");
		Bonuses._bonuses[1].icon = LevelParts.Tex("bonusStatue");
	}

	/// <summary>
	/// A workshop's site: bought for the two products (half as much again for the first upgrade,
	/// twice as much and the technology for the second); its workers pay the same in two stages
	/// over 30 seconds.
	/// </summary>
	private static BuildMenuItems.BuildingMenuItem WorkshopSite(GameObject sites, BaseBuilding building, int index, Products.ProductTypes first, int firstAmount, Products.ProductTypes second, int secondAmount, Technology.TechnologyType tech)
	{
		var levels = new List<BuildMenuItems.LevelCost>
		{
			BuildLevel(first, firstAmount, second, secondAmount),
			BuildLevel(first, firstAmount * 3 / 2, second, secondAmount * 3 / 2),
			BuildLevel(first, firstAmount * 2, second, secondAmount * 2, tech)
		};
		return Site(sites, building, index, levels, 30f, 2, new Products.ProductItem(first, firstAmount), new Products.ProductItem(second, secondAmount));
	}

	/// <summary>
	/// A farm and its garden beds right of it, two a level: those of levels above the farm's
	/// stay hidden until it is upgraded. Each level of the farm offers one more crop.
	/// </summary>
	private static Farm BuildFarm(GameObject parent, string objectName, string name, BaseBuilding.BuildingId id, float x, float y)
	{
		var farm = MakeBuilding<Farm>(parent, objectName, name, id, BaseBuilding.BuildingType.Farm, x, y, new Vector3(100f, 80f, 80f), 1);
		farm.WorkingTimePerLevel = new List<float> { 8f, 7f, 6f };
		farm.WorkingTime = 8f;
		farm.availableProducts = new List<Products.ProductItem>
		{
			new Products.ProductItem(Products.ProductTypes.Food, 3),
			new Products.ProductItem(Products.ProductTypes.PurpleMoss, 2),
			new Products.ProductItem(Products.ProductTypes.Eyeberries, 2)
		};
		farm._gardenCellTextures = new List<Farm.CellTexture>();
		foreach (var crop in farm.availableProducts)
		{
			var textures = new List<Texture>();
			foreach (string stage in new[] { "Empty", "Planted", "Watered", "Grown" })
				textures.Add(LevelParts.Tex("bed" + crop.Type + stage));
			farm._gardenCellTextures.Add(new Farm.CellTexture { key = crop.Type, Textures = textures });
		}

		farm.GardenCellList = new List<Farm.gardenCells>();
		farm.allGardenCell = new List<GardenCell>();
		for (int level = 0; level < 3; level++)
		{
			var beds = new Farm.gardenCells { cell = new List<GameObject>() };
			for (int i = 0; i < 2; i++)
			{
				var go = LevelParts.Make("GardenBed" + (level * 2 + i + 1), farm.transform, new Vector3(90f + 55f * i, 0f, 25f - 50f * level));
				go.layer = (int)GameVars.Layers.MutualObjects;
				LevelParts.Box(go, new Vector3(45f, 4f, 40f), new Vector3(0f, 2f, 0f));
				var bed = go.AddComponent<GardenCell>();
				bed.textureGo = LevelParts.Model("model", go.transform, Vector3.zero);
				bed.textureGo.layer = go.layer;
				bed.workWaypoints = new List<Transform> { LevelParts.Make("workPoint", go.transform).transform };
				beds.cell.Add(go);
				farm.allGardenCell.Add(bed);
			}
			farm.GardenCellList.Add(beds);
		}
		return farm;
	}

	/// <summary>
	/// The trade post and its window; the artifacts it sells.
	/// </summary>
	private static OrderBuilding_TradePost BuildTradePost(GameObject parent)
	{
		var post = MakeBuilding<OrderBuilding_TradePost>(parent, "TradePost", "tradepost", BaseBuilding.BuildingId.tradepost, BaseBuilding.BuildingType.University, 300f, 810f, new Vector3(120f, 90f, 90f), 1);
		post.WorkingTimePerLevel = new List<float> { 20f, 15f, 10f };
		post.WorkingTime = 20f;
		post.artifactsToSale = new List<Artifacts.ArtifactTypes> { Artifacts.ArtifactTypes.CellarMap, Artifacts.ArtifactTypes.Microscope, Artifacts.ArtifactTypes.SolidSoap, Artifacts.ArtifactTypes.RabbitBone, Artifacts.ArtifactTypes.FakeGold, Artifacts.ArtifactTypes.WoodooDoll };
		post.titleIcon = LevelParts.Tex("tradeTitle");
		post.mainBackTexture = LevelParts.Tex("tradeBack");
		post.backLeftTexture = LevelParts.Tex("tradeLeft");
		post.backCenterTexture = LevelParts.Tex("tradeCenter");
		post.backRightTexture = LevelParts.Tex("tradeRight");
		post.productBlockBack = LevelParts.Tex("tradeBlock");
		post.centerTradeCab = LevelParts.Tex("tradeCab");
		post.centerLine = LevelParts.Tex("tradeLine");
		post.skinScrollBar = new GUISkin();
		post.sellButtonPlus.normal.background = LevelParts.Tex("tradePlus");
		post.sellButtonPlus.hover.background = LevelParts.Tex("tradePlusHover");
		post.sellButtonPlus.active.background = LevelParts.Tex("tradePlusActive");
		post.sellButtonMinus.normal.background = LevelParts.Tex("tradeMinus");
		post.sellButtonMinus.hover.background = LevelParts.Tex("tradeMinusHover");
		post.sellButtonMinus.active.background = LevelParts.Tex("tradeMinusActive");
		return post;
	}

	/// <summary>
	/// The circus, its three parties (one more a level) and the ghost that juggles on its stage
	/// while a party lasts.
	/// </summary>
	private static Theatre BuildCircus(GameObject parent)
	{
		var circus = MakeBuilding<Theatre>(parent, "Circus", "circus", BaseBuilding.BuildingId.circus, BaseBuilding.BuildingType.University, 470f, 810f, new Vector3(140f, 100f, 100f), 1);
		circus.cooldown = 30f;
		circus.mainBackTexture = LevelParts.Tex("circusBack");
		circus.mainBackTexture2 = LevelParts.Tex("circusParty");
		circus.mainBackTexture3 = LevelParts.Tex("circusText");
		circus.perctInnerLeft = new List<float> { 0.02f, 0.35f, 0.68f };
		circus.parties = new List<Theatre.Party>();
		foreach (Theatre.PartyType type in System.Enum.GetValues(typeof(Theatre.PartyType)))
		{
			int level = (int)type;
			var style = new GUIStyle();
			style.normal.background = LevelParts.Tex("party" + (level + 1));
			circus.parties.Add(new Theatre.Party
			{
				type = type,
				name = (level + 1).ToString(),
				needLvl = level,
				description = (level + 1).ToString(),
				lifeTime = 30f * (level + 1),
				cost = new List<Products.ProductItem> { new Products.ProductItem(Products.ProductTypes.Food, 10 * (level + 1)), new Products.ProductItem(Products.ProductTypes.Gold, 20 * (level + 1)) },
				blocklAndIconStyle = style
			});
		}

		var ghost = LevelParts.Make("CircusGhost", circus.transform, new Vector3(0f, 100f, -40f));
		var animation = ghost.AddComponent<Animation>();
		animation.AddClip(Clip("juggles", 1.2f, WrapMode.Loop), "juggles");
		var circusGhost = ghost.AddComponent<CircusGhost>();
		circusGhost.nameAnimation = "juggles";
		circusGhost.meshs = new[] { LevelParts.Model("body", ghost.transform, Vector3.zero).transform, LevelParts.Model("balls", ghost.transform, new Vector3(0f, 30f, 0f)).transform };
		circus.character = circusGhost;
		return circus;
	}

	/// <summary>
	/// The hotel: its guests come by the road from the dark cab's stop to the door, and leave the
	/// same way.
	/// </summary>
	private static Hotel BuildHotel(GameObject parent)
	{
		var hotel = MakeBuilding<Hotel>(parent, "Hotel", "hotel", BaseBuilding.BuildingId.hotel, BaseBuilding.BuildingType.House, 630f, 810f, new Vector3(130f, 120f, 90f), 1);
		hotel.workAnimation = CharacterVars.Animations.trade;
		hotel.Product = new Products.ProductItem(Products.ProductTypes.Gold, 30);
		hotel.randomArrive = new RandomInspector(40f, 60f);
		hotel.randomLife = new RandomInspector(10f, 15f);
		hotel.marktexture = LevelParts.Tex("hotelReady");
		hotel.rectProgressBar = new Vector4(2f, 2f, 7.68f, 48f);
		hotel.targetProgressBar = hotel.gameObject;
		hotel.guestWP = LevelParts.Make("GuestPoint", hotel.transform, new Vector3(-40f, 0f, -100f)).transform;
		hotel.entrancePoint = LevelParts.Make("Entrance", hotel.transform, new Vector3(0f, 0f, -50f)).transform;
		hotel.guestsPrefabs = new List<GameObject> { Guest("Guest1"), Guest("Guest2") };
		return hotel;
	}

	private static GameObject Guest(string name)
	{
		var guest = Character<Guest>(name, Clip("idle", 1.2f, WrapMode.Loop), Clip("walk", 1.2f, WrapMode.Loop), Clip("spawn", 1.5f, WrapMode.Once));
		Walking(guest.gameObject);
		guest.CharacterType = CharacterVars.CharTypes.QuestSkelet;
		return guest.gameObject;
	}
}
