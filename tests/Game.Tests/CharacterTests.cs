using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CharacterTests
{
	readonly ITestOutputHelper output;

	public CharacterTests(ITestOutputHelper output)
	{
		this.output = output;
	}

	static Vector2 OnScreen(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, Screen.height - p.y);
	}

	[Fact]
	public void Explore()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(7f);
			var seen = new HashSet<string>();
			Application.RegisterLogCallback((c, st, t) => { if (seen.Add(c)) output.WriteLine("LOG " + t + " " + c + " " + st); });
			GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Wood, 50));
			GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Gold, 50));
			var monks = GameObjectsDictionaryLinks.Links.gameEventController.EventsList.First(e => e.Script.name == "QuestEvent_MonksFirst");
			monks.InvokeEvent();
			for (int s = 0; s < 6; s++)
			{
				EngineHost.RunSeconds(1f);
				string line = s + ": enemies " + SystemVars.Instance.EnemiesList.Count + " wood " + GameVars.Instance.products.GetProductCount(Products.ProductTypes.Wood)
					+ " gold " + GameVars.Instance.products.GetProductCount(Products.ProductTypes.Gold);
				foreach (var c in SystemVars.Instance.CharacterList)
					line += " | " + c.Name + " " + c.CurrentState.BehavioutType.Name + " L" + c.gameObject.layer + " " + OnScreen(c.transform.position) + " mv " + c.GetComponent<AStarAI>().isMoving + " en " + c.GetComponent<AStarAI>().enabled + " wp " + c.GetComponent<AStarAI>().currentWaypoint + "/" + (c.GetComponent<AStarAI>().path == null ? -1 : c.GetComponent<AStarAI>().path.vectorPath.Count) + " tgt " + OnScreen(c.GetComponent<AStarAI>().targetPosition) + " sp " + c.GetComponent<AStarAI>().speed;
				foreach (var e in SystemVars.Instance.EnemiesList)
					line += " || " + (e == null ? "null" : e.name + " " + e.CurrentState.BehavioutType + " " + OnScreen(e.transform.position));
				output.WriteLine(line);
			}
		}
	}
}
