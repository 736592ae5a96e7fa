/*
 * The game level's enemies: the prefabs the quests' waves bring (the monks, the knights, the
 * flying pigs) and where they come from and go. The monks come up from below the screen, the
 * leprechaun's thieves from its right edge; the walkers make for the warehouse or the town centre,
 * the pigs fly in high over the warehouse from three corners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameLevel
{
	private const float PigHeight = 200f;

	private static void BuildEnemies(GameObjectsDictionary links)
	{
		var places = LevelParts.Make("Enemies", null);
		var vars = links.EnemiesVars;

		vars.UnknownSpawnPos = Places(places, "MonkSpawn", 0f, new Vector2(450f, 920f), new Vector2(750f, 920f));
		vars.KnightSpawnPos = Places(places, "KnightSpawn", 0f, new Vector2(1480f, 260f), new Vector2(1480f, 400f));
		vars.EnemiesTargetPos = Places(places, "EnemyTarget", 0f, new Vector2(330f, 340f), new Vector2(590f, 500f));
		vars.FlyingPigSpawnPos = Places(places, "PigSpawn", PigHeight, new Vector2(-250f, 900f), new Vector2(1450f, 900f), new Vector2(1450f, -300f));
		vars.FlyingPigTargetPos = Places(places, "PigTarget", PigHeight, new Vector2(300f, 270f))[0];

		var death = Burst("EnemyDeath");

		var monk = Enemy<Spider>("Monk", BaseEnemy.EnemyType.Unknown, 2, death, "walk", "die");
		Walking(monk.gameObject);
		monk.WalkthroughCost = new List<Products.ProductItem> { new Products.ProductItem(Products.ProductTypes.Gold, 10), new Products.ProductItem(Products.ProductTypes.Wood, 10) };
		monk.Loot = new List<Loot> { EnemyLoot(Products.ProductTypes.Ore, 5, 100f), EnemyLoot(Products.ProductTypes.Crystals, 1, 30f) };
		vars.UnknownPrefab = monk.gameObject;

		var knight = Enemy<Knight>("Knight", BaseEnemy.EnemyType.Knight, 3, death, "walk", "walk0", "runwithbag", "die");
		Walking(knight.gameObject);
		knight.WalkthroughCost = new List<Products.ProductItem> { new Products.ProductItem(Products.ProductTypes.Gold, 20) };
		knight.Loot = new List<Loot> { EnemyLoot(Products.ProductTypes.Gold, 20, 100f), EnemyLoot(Products.ProductTypes.Ore, 5, 100f) };
		knight.bag = LevelParts.Model("Bag", knight.AnimationObject.transform, new Vector3(0f, 40f, -15f));
		knight.sword = LevelParts.Model("Sword", knight.AnimationObject.transform, new Vector3(20f, 40f, 0f));
		vars.KnightPrefab = knight.gameObject;

		var pig = Enemy<FlyingPig>("FlyingPig", BaseEnemy.EnemyType.Pig, 1, death, "walk", "walkfull", "die");
		LevelParts.Box(pig.gameObject, new Vector3(60f, 40f, 60f), new Vector3(0f, 20f, 0f));
		pig.moveSpeed = 150;
		pig.rotationSpeed = 4;
		pig.maxDistance = 40;
		pig.WalkthroughCost = new List<Products.ProductItem> { new Products.ProductItem(Products.ProductTypes.Wood, 5) };
		pig.Loot = new List<Loot> { EnemyLoot(Products.ProductTypes.Gold, 10, 100f) };
		vars.FlyingPigPrefab = pig.gameObject;
	}

	private static List<Transform> Places(GameObject parent, string name, float height, params Vector2[] screen)
	{
		var list = new List<Transform>();
		for (int i = 0; i < screen.Length; i++)
			list.Add(LevelParts.Make(name + (i + 1), parent.transform, Ground(screen[i].x, screen[i].y) + Vector3.up * height).transform);
		return list;
	}

	/// <summary>
	/// An enemy prefab: its model with the clips named, the particle it leaves when killed.
	/// </summary>
	private static T Enemy<T>(string name, BaseEnemy.EnemyType type, int hp, GameObject death, params string[] clips) where T : BaseEnemy
	{
		var enemy = Character<T>(name, Array.ConvertAll(clips, clip => Clip(clip, clip == "die" ? 1f : 1.2f, clip == "die" ? WrapMode.Once : WrapMode.Loop)));
		enemy.Name = name;
		enemy.enemyType = type;
		enemy.HP = hp;
		enemy.particle = death;
		return enemy;
	}

	private static Loot EnemyLoot(Products.ProductTypes type, int amount, float chance)
	{
		return new Loot { Product = new Products.ProductItem(type, amount), HarvestTime = 0f, DropChance = chance };
	}
}
