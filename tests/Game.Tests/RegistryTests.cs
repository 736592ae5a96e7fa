/*
 * Checks how adding a GameObjectsDictionary to a MainLocation object fills SystemVars from the
 * scene. Every scene building goes into BuildingList, and warehouses, food tables and treasures
 * also go into their own lists. A warehouse left in the lists beforehand, but not in the scene,
 * must be gone afterwards. SystemVars is replaced and GameVars cleared before and after each test,
 * so no test sees another's lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The registry of live buildings, as GameObjectsDictionary.Awake fills it from the scene.
public class RegistryTests : IDisposable
{
	public RegistryTests()
	{
		EngineHost.Reset();
		SystemVars.Instance = new SystemVars();
		GameVars.Instance = null;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		SystemVars.Instance = new SystemVars();
		GameVars.Instance = null;
	}

	private static T Building<T>(string name, BaseBuilding.BuildingType type) where T : BaseBuilding
	{
		T building = new GameObject(name).AddComponent<T>();
		building.Type = type;
		return building;
	}

	[Fact]
	public void AwakeRegistersTheSceneBuildingsByKind()
	{
		WarehouseBuilding warehouse = Building<WarehouseBuilding>("warehouse", BaseBuilding.BuildingType.Warehouse);
		FoodTable table = Building<FoodTable>("table", BaseBuilding.BuildingType.FoodTable);
		Treasure treasure = Building<Treasure>("treasure", BaseBuilding.BuildingType.Treasure);
		House house = Building<House>("house", BaseBuilding.BuildingType.House);

		// Left over from an earlier level: not in this scene.
		GameObject old = new GameObject("old warehouse");
		// As a prefab it is not in the scene, so registration must drop it even though it already
		// sits in BuildingList and WarehouseList.
		EngineHost.MakePrefab(old);
		WarehouseBuilding gone = old.AddComponent<WarehouseBuilding>();
		SystemVars.Instance.BuildingList.Add(gone);
		SystemVars.Instance.WarehouseList.Add(gone);

		// AddComponent runs Awake at once, so the lists can be checked on the next line without
		// running a frame.
		new GameObject("MainLocation").AddComponent<GameObjectsDictionary>();

		List<BaseBuilding> buildings = SystemVars.Instance.BuildingList;
		Assert.Equal(4, buildings.Count);
		Assert.Contains(warehouse, buildings);
		Assert.Contains(table, buildings);
		Assert.Contains(treasure, buildings);
		Assert.Contains(house, buildings);
		Assert.Equal(new[] { warehouse }, SystemVars.Instance.WarehouseList);
		Assert.Equal(new[] { table }, SystemVars.Instance.FoodTableList);
		Assert.Equal(new[] { treasure }, SystemVars.Instance.treasureList);
	}
}
