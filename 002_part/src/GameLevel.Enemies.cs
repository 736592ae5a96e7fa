/*
 * The game level's enemies: the prefabs the quests' waves bring (the monks, the knights, the
 * flying pigs) and where they come from and go. The monks come up from below the screen, the
 * leprechaun's thieves from its right edge; the walkers make for the warehouse or the town centre,
 * the pigs fly in high over the warehouse from three corners.
 */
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

		var death = LevelParts.Prefab("EnemyDeath");
		death.transform.rotation = Quaternion.Euler(CameraPitch, 0f, 0f);
		death.AddComponent<ParticleSystemRenderer>();
		var burst = death.AddComponent<ParticleSystem>();
		burst.loop = false;
		burst.duration = 1f;
		death.AddComponent<ParticleDel>();

		var monk = Walker<Spider>("Monk", BaseEnemy.EnemyType.Unknown, 2, death, "walk", "die");
		monk.WalkthroughCost = new List<Products.ProductItem> { new Products.ProductItem(Products.ProductTypes.Gold, 10), new Products.ProductItem(Products.ProductTypes.Wood, 10) };
		monk.Loot = new List<Loot> { EnemyLoot(Products.ProductTypes.Ore, 5, 100f), EnemyLoot(Products.ProductTypes.Crystals, 1, 30f) };
		vars.UnknownPrefab = monk.gameObject;

		var knight = Walker<Knight>("Knight", BaseEnemy.EnemyType.Knight, 3, death, "walk", "walk0", "runwithbag", "die");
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
		var go = LevelParts.Prefab(name);
		go.layer = CharacterLayer;
		var model = LevelParts.Model("AnimationObject", go.transform, Vector3.zero);
		var animation = model.AddComponent<Animation>();
		foreach (string clip in clips)
			animation.AddClip(Clip(clip, clip == "die" ? 1f : 1.2f, clip == "die" ? WrapMode.Once : WrapMode.Loop), clip);

		var enemy = go.AddComponent<T>();
		enemy.Character = go;
		enemy.AnimationObject = model;
		enemy.Name = name;
		enemy.enemyType = type;
		enemy.HP = hp;
		enemy.particle = death;
		return enemy;
	}

	/// <summary>
	/// An enemy that walks the pathfinder's paths, as the ghosts do.
	/// </summary>
	private static T Walker<T>(string name, BaseEnemy.EnemyType type, int hp, GameObject death, params string[] clips) where T : BaseEnemy
	{
		var enemy = Enemy<T>(name, type, hp, death, clips);
		var controller = enemy.gameObject.AddComponent<CharacterController>();
		controller.height = 70f;
		controller.radius = 15f;
		controller.center = new Vector3(0f, 35f, 0f);
		enemy.gameObject.AddComponent<Rigidbody>();
		enemy.gameObject.AddComponent<Seeker>();
		var ai = enemy.gameObject.AddComponent<AStarAI>();
		ai.speed = 5000f;
		ai.nextWaypointDistance = NodeSize / 2f;
		return enemy;
	}

	private static Loot EnemyLoot(Products.ProductTypes type, int amount, float chance)
	{
		return new Loot { Product = new Products.ProductItem(type, amount), HarvestTime = 0f, DropChance = chance };
	}
}
