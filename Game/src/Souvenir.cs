/*
 * Holds the player's souvenir stock and helpers for showing souvenir recipes. The constructor
 * builds a type-to-texture map from the shared links table. AddItem, RemoveItem and SetProducts
 * change counts in a dictionary keyed by SouvenirItem, and each change raises the product-get
 * event. AddItem caps every count at the products' maximum. GetProducts and SetProducts convert to
 * and from an int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Souvenir
{
	 [System.Serializable]
	 public enum SouvenirItem
	 {
		  Wood, Stone, Crystal
	 }
	 [System.Serializable]
	 public class SouvenirRecipt
	 {
		  public string name;
		  public int neededLvl;
		  public string description;
		  public List<Products.ProductItem> neededProducts;
		  public Souvenir.SouvenirItem outProducts;
		  public int count;
		  public float time;
		  public bool show;

		  /// <summary>
		  /// Appends each needed product's string form followed by ", ", so items A and B give "A,
		  /// B, ".
		  /// </summary>
		  public string GetCost()
		  {
				if (this.neededProducts.Count > 0)
				{
					 return this.neededProducts.Aggregate(string.Empty, (current, item) => current + (item + ", "));
				}

				return string.Empty;
		  }
		  /// <summary>
		  /// Reads neededProducts[0] with no check, so a recipe needs at least one product; the
		  /// second slot gets an empty GUIContent when there is only one. Keys join the enum number
		  /// and name, so Stone gives "ids_souvenir1Stone".
		  /// </summary>
		  public BuildingsGUI.OrderInputClass GetOrder()
		  {
				return new BuildingsGUI.OrderInputClass()
				{
					 targetTexture = new GUIContent(this.GetTexture(), UI.LocalizationString("ids_souvenir" + (int)this.outProducts + this.outProducts) + "\n" + UI.LocalizationString("ids_souvenir" + (int)this.outProducts + this.outProducts + "tooltip")),
					 firstProduct = new GUIContent(this.neededProducts[0].Amount.ToString(), GameVars.Instance.products.getTexture(this.neededProducts[0].Type), UI.LocalizationString("ids_product" + this.neededProducts[0].Type) + "\n" + UI.LocalizationString("ids_product" + this.neededProducts[0].Type + "tooltip")),
					 secondProduct = this.neededProducts.Count > 1 ? new GUIContent(this.neededProducts[1].Amount.ToString(), GameVars.Instance.products.getTexture(this.neededProducts[1].Type), UI.LocalizationString("ids_product" + this.neededProducts[1].Type) + "\n" + UI.LocalizationString("ids_product" + this.neededProducts[1].Type + "tooltip")) : new GUIContent()
				};
		  }
		  public Texture GetTexture()
		  {
				return GameVars.Instance.souvenirs.getTexture(this.outProducts);
		  }
	 }
	 /// <summary>
	 /// Filled by the constructor only; a type repeated in the links table makes Add throw.
	 /// </summary>
	 Dictionary<Souvenir.SouvenirItem, Texture> _souvenirTexture = new Dictionary<Souvenir.SouvenirItem, Texture>();

	 public Souvenir()
	 {
		  _souvenirTexture = new Dictionary<Souvenir.SouvenirItem, Texture>();
		  foreach (GameObjectsDictionary.cSouvenirTexture item in GameObjectsDictionaryLinks.Links.souvenirTexture)
		  {
				_souvenirTexture.Add(item.type, item.texture);
		  }
	 }

	 public static string GetLocalizationString(Souvenir.SouvenirItem item)
	 {
		  // Same key form as GetOrder, e.g. Crystal gives "ids_souvenir2Crystal".
		  return LocalizationVars.Instance.localizationStrings.GetString("ids_souvenir" + ((int)item) + item);
	 }
	 Dictionary<Souvenir.SouvenirItem, int> _souvenirItemDic = new Dictionary<Souvenir.SouvenirItem, int>();

	 public int GetItemCount(Souvenir.SouvenirItem item)
	 {
		  // Types never added count as zero.
		  if (this._souvenirItemDic.ContainsKey(item))
		  {
				return this._souvenirItemDic[item];
		  }
		  else
		  {
				return 0;
		  }
	 }
	 public void AddItem(Souvenir.SouvenirItem item, int count)
	 {
		  if (!this._souvenirItemDic.ContainsKey(item))
		  {
				this._souvenirItemDic.Add(item, count);
		  }
		  else
		  {
				this._souvenirItemDic[item] += count;
		  }

		  // Worked case: with a maximum of 100 and a stock of 95, adding 10 gives 105, which is
		  // clamped to 100 with a message; the event still receives the 10 passed in.
		  if (this._souvenirItemDic[item] > GameVars.Instance.products.GetProductMaximum())
		  {
				MessageSystem.AddMessage(UI.LocalizationString("ids_notenough") + GetLocalizationString(item));
				this._souvenirItemDic[item] = GameVars.Instance.products.GetProductMaximum();
		  }
		  GameVars.Instance.InvokeProductGetEvent(item, count);
	 }
	 public void SetProducts(Dictionary<int, int> products)
	 {
		  // Starts empty, so types absent from the input end at zero; each entry goes through
		  // AddItem, which caps it and raises the event.
		  this._souvenirItemDic = new Dictionary<Souvenir.SouvenirItem, int>();
		  foreach (KeyValuePair<int, int> item in products)
		  {
				this.AddItem((Souvenir.SouvenirItem)item.Key, item.Value);
		  }
	 }
	 public Dictionary<int, int> GetProducts()
	 {
		  return this._souvenirItemDic.ToDictionary(i => (int)i.Key, i => i.Value);
	 }
	 public bool RemoveItem(Souvenir.SouvenirItem item, int count)
	 {
		  // Nothing changes when the type is missing or the stock is below count; on success the
		  // event receives the negative count.
		  if (this._souvenirItemDic.ContainsKey(item) && this._souvenirItemDic[item] >= count)
		  {
				this._souvenirItemDic[item] -= count;
				GameVars.Instance.InvokeProductGetEvent(item, -count);
				return true;
		  }
		  else
		  {
				return false;
		  }
	 }
	 /// <summary>
	 /// возвращает текстуры ресурсов
	 /// </summary>
	 public Texture getTexture(Souvenir.SouvenirItem type)
	 {
		  // Null for any type the links table gave no texture.
		  if (this._souvenirTexture.ContainsKey(type))
		  {
				return this._souvenirTexture[type];
		  }
		  else
		  {
				return null;
		  }
	 }
}
