using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The workshops (B6-B15, B18, B19), each run as a player runs it in the game level: its window
// opened and clicked, ghosts dropped on it, game time run.
public class WorkshopTests
{
	readonly ITestOutputHelper output;

	public WorkshopTests(ITestOutputHelper output)
	{
		this.output = output;
	}

	static readonly Regex Line = new Regex("^(\\w+) \\[(-?\\d+) (-?\\d+) (-?\\d+) (-?\\d+)\\] \"(.*?)\"(.*)$");

	static List<string> Controls()
	{
		MethodInfo describe = typeof(GUI).GetMethod("DescribeControls", BindingFlags.Static | BindingFlags.NonPublic);
		return ((IEnumerable<string>)describe.Invoke(null, null)).ToList();
	}

	// The last control of that kind and text (any text for null) drawn in the last frame whose
	// line also holds rest (image, tooltip ...).
	static Rect? Find(string kind, string text, string rest = null)
	{
		Rect? found = null;
		foreach (string line in Controls())
		{
			Match m = Line.Match(line);
			if (m.Success && m.Groups[1].Value == kind && (text == null || m.Groups[6].Value == text) && (rest == null || m.Groups[7].Value.Contains(rest)))
				found = new Rect(Num(m, 2), Num(m, 3), Num(m, 4), Num(m, 5));
		}
		return found;
	}

	static float Num(Match m, int group)
	{
		return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
	}

	static void Click(Rect r)
	{
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	static void ClickButton(string text, string rest = null)
	{
		EngineHost.RunFrame();
		Rect? r = Find("Button", text, rest);
		Assert.True(r.HasValue, "no button \"" + text + "\" " + rest + " on the screen");
		Click(r.Value);
	}

	static void ClickObject(GameObject go)
	{
		Click(go.GetRectangle());
	}

	static Products Stock
	{
		get { return GameVars.Instance.products; }
	}

	static void Give(Products.ProductTypes type, int amount)
	{
		Stock.AddProduct(new Products.ProductItem(type, amount));
	}

	static int Count(Products.ProductTypes type)
	{
		return Stock.GetProductCount(type);
	}

	// The camera looks at the object (as the arrow keys would bring it), a frame runs.
	static void LookAt(GameObject go)
	{
		Transform rig = GameObjectsDictionaryLinks.Links.cameraHolder.transform;
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		rig.position += new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0f);
		EngineHost.RunFrame();
	}

	// The ghosts the dark cab brings to a new town.
	static List<BaseCharacter> Ghosts()
	{
		EngineHost.RunSeconds(6f);
		return new List<BaseCharacter>(SystemVars.Instance.CharacterList);
	}

	// A player picks the ghost up and drops it on the building.
	static void PutToWork(BaseCharacter ghost, GameObject building)
	{
		LookAt(ghost.gameObject);
		ClickObject(ghost.gameObject);
		Assert.True(DragCharacter.flagMouse, ghost.Name + " was not picked up");
		LookAt(building);
		Rect r = building.GetRectangle();
		EngineHost.SetMouse(r.center.x, r.center.y);
		EngineHost.RunFrame();
		Click(r);
		Assert.Equal(typeof(Work), ghost.CurrentState.BehavioutType);
	}

	// The site of the build menu's item for the building, finished as its workers finish it.
	static T Built<T>(BaseBuilding.BuildingId id) where T : BaseBuilding
	{
		BuildMenuItems.BuildingMenuItem item = GameObjectsDictionaryLinks.Links.buildingMenuItems.First(i => i.completeBuildingId == id && i.objectToBuild != null);
		GameObject building = item.objectToBuild.CompleteRepair();
		EngineHost.RunFrames(2);
		return building.GetComponent<T>();
	}

	[Fact]
	public void FarmGrowsTheChosenCropAndItGoesToTheWarehouse()
	{
		using (GameLevelFixture.Game())
		{
			Farm farm = GameObject.Find("Farm").GetComponent<Farm>();
			farm.LevelUp();
			List<BaseCharacter> ghosts = Ghosts();
			EngineHost.RunSeconds(15f);
			Assert.Equal(1, farm.BuildingLevel);
			Assert.Equal(4, farm.GardenCellDic.Count);

			LookAt(farm.gameObject);
			ClickObject(farm.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
			ClickButton(Products.GetLocalizationString(Products.ProductTypes.PurpleMoss));
			Assert.All(farm.GardenCellDic.Keys, cell => Assert.Equal(Products.ProductTypes.PurpleMoss, cell.Product.Type));
			ClickButton(UI.LocalizationString("ids_close"));

			PutToWork(ghosts[0], farm.gameObject);
			PutToWork(ghosts[1], farm.gameObject);
			for (int s = 0; s < 120 && Count(Products.ProductTypes.PurpleMoss) == 0; s++)
			{
				EngineHost.RunSeconds(1f);
				output.WriteLine(s + " " + farm.state + " " + string.Join(" | ", ghosts.Take(2).Select(g => g.CurrentState.BehavioutType.Name + " " + (g.CurrentState.Target == null ? "-" : g.CurrentState.Target.name) + " " + g.Product)));
			}
			Assert.Equal(8, Count(Products.ProductTypes.PurpleMoss));
		}
	}
}
