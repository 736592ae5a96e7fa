/*
 * Keeps the catalogue of technologies and the set the player has learned. The constructor sorts
 * the shared links list by index, writes the sorted list back to the links, and maps each type to
 * its first item. LearnTechnology adds a catalogued type once and raises the product-get event.
 * IsLearned also treats a fixed set of default technologies as learned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class Technology
{
	 /// <summary>
	 /// SetProducts and GetProducts exchange these as ints, so moving or inserting members changes
	 /// which technology a stored number means.
	 /// </summary>
	 public enum TechnologyType
	 {
		  None,
		  Bridgebuilding,
		  Cooking2lvl,
		  Cooking3lvl,
		  Culture,
		  Culture2lvl,
		  Culture3lvl,
		  Farming,
		  Manufacture,
		  Manufacture2lvl,
		  Manufacture3lvl,
		  Mining,
		  Mining2lvl,
		  Mining3lvl,
		  Bridgebuilding2lvl,
		  Sorcery,
		  Sorcery2lvl,
		  Sorcery3lvl,
		  Souvenirs,
		  Souvenirs2lvl,
		  Souvenirs3lvl,
		  Tourism,
		  Tourism2lvl,
		  Tourism3lvl,
		  Trade,
		  Trade2lvl,
		  Trade3lvl,
		  Warehousing2lvl,
		  Warehousing3lvl,
		  Woodcutting,
		  Woodcutting2lvl,
		  Woodcutting3lvl,
		  WoodenHouse2lvl,
		  WoodenHouse3lvl,
		  Design,
		  Design2lvl,
		  Design3lvl,
		  Farming2lvl,
		  Farming3lvl,
		  StoneHouse,
		  StoneHouse2lvl,
		  StoneHouse3lvl,
		  GemHouse,
		  GemHouse2lvl,
		  GemHouse3lvl,
		  Cooking1lvl,
		  Warehousing1lvl,
		  WoodenHouse1lvl,
		  Trade1lvl
	 }
	 [System.Serializable]
	 public class TechnologyItem
	 {
		  public string name;
		  public int neededLvl;
		  public string comment;
		  public TechnologyType type;
		  public TechnologyType needTech;
		  public List<Products.ProductItem> price;
		  public float time = 5f;
		  public Texture icon;
		  public bool show;
		  public bool showIfNeedTechNotLearned;
		  public int index;

		  /// <summary>
		  /// Appends each price item's string form followed by ", ", so items A and B give "A, B,
		  /// ".
		  /// </summary>
		  public string GetCost()
		  {
				if (this.price.Count > 0)
				{
					 return this.price.Aggregate(string.Empty, (current, item) => current + (item + ", "));
				}

				return string.Empty;
		  }
		  public Texture GetTexture()
		  {
				return icon;
		  }
	 }
	 /// <summary>
	 /// IsLearned reports these as learned without their being in the learned list, so GetProducts
	 /// leaves them out unless they were learned explicitly.
	 /// </summary>
	 readonly List<TechnologyType> _learnedTechByDefault = new List<TechnologyType>() {
		  TechnologyType.None,
		  TechnologyType.Cooking1lvl,
		  TechnologyType.Warehousing1lvl,
		  TechnologyType.WoodenHouse1lvl,
		  TechnologyType.Trade1lvl
	 };
	 public Dictionary<TechnologyType, TechnologyItem> technologyItems = new Dictionary<TechnologyType, TechnologyItem>();

	 public Technology()
	 {
		  // The sorted list replaces the shared one, so every later reader of the links sees it
		  // ordered by index.
		  List <TechnologyItem> sortTechnology = GameObjectsDictionaryLinks.Links.technology.OrderBy(t => t.index).ToList();
		  GameObjectsDictionaryLinks.Links.technology = sortTechnology;
		  foreach (TechnologyItem t in GameObjectsDictionaryLinks.Links.technology)
		  {
				// After sorting, a repeated type is skipped, so the item with the lowest index
				// wins; equal indexes keep their original order.
				if (!technologyItems.ContainsKey(t.type))
				{
					 technologyItems.Add(t.type, t);
				}
		  }
	 }

	 public static string GetLocalizationString(Technology.TechnologyType type)
	 {
		  return LocalizationVars.Instance.localizationStrings.GetString("ids_tech" + type);
	 }

	 List<TechnologyType> _technologyLearnedList = new List<TechnologyType>();

	 public void SetProducts(List<int> products)
	 {
		  // Rebuilds from ints through LearnTechnology, so types absent from the catalogue are
		  // dropped, repeats are kept once, and each accepted entry raises an event.
		  this._technologyLearnedList = new List<TechnologyType>();
		  foreach (int item in products)
		  {
				this.LearnTechnology((TechnologyType)item);
		  }
	 }
	 public List<int> GetProducts()
	 {
		  return this._technologyLearnedList.Select(type => (int)type).ToList();
	 }
	 public bool LearnTechnology(TechnologyType type)
	 {
		  // A repeat call returns true without raising the event again.
		  if (this._technologyLearnedList.Contains(type))
		  {
				//Если уже изучена, то true
				return true;
		  }
		  if (!this.technologyItems.ContainsKey(type))
		  {
				//Если такого типа технологии нет, то false
				return false;
		  }
		  //Добавление технологии в список известных
		  this._technologyLearnedList.Add(type);
		  GameVars.Instance.InvokeProductGetEvent(type, 1);
		  return true;
	 }

	 public bool IsLearned(TechnologyType type)
	 {
		  // Default technologies count as learned even when absent from the catalogue or the
		  // learned list.
		  if (this._learnedTechByDefault.Contains(type))
		  {
				return true;
		  }
		  return this._technologyLearnedList.Contains(type);
	 }
}
