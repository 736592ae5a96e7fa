/*
 * Describes crafting recipes. Each recipe has input products, one output product, a time, a
 * required level and a visibility flag. Costs and order widgets are built from those items, with
 * names and tooltips taken from localization keys built from "ids_product" and the product type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Recipes
{
	 [System.Serializable]
	 public class RecipeItem
	 {
		  public string name;
		  public int neededLvl;
		  public string description;
		  public List<Products.ProductItem> neededProducts;
		  public Products.ProductItem outProducts;
		  public float time;
		  public bool show;

		  /// <summary>
		  /// Appends ", " after every item, giving for example "Wood:5, Ore:3, ". An item with a
		  /// non-positive amount adds only the separator.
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
		  /// Needs at least one entry in neededProducts, since index 0 is read unconditionally. The
		  /// second slot gets an empty GUIContent when there is only one input.
		  /// </summary>
		  public BuildingsGUI.OrderInputClass GetOrder()
		  {
				return new BuildingsGUI.OrderInputClass()
				{
					 targetTexture = new GUIContent(this.outProducts.Amount.ToString(), this.GetTexture(), UI.LocalizationString("ids_product" + this.outProducts.Type) + "\n" + UI.LocalizationString("ids_product" + this.outProducts.Type + "tooltip")),
					 firstProduct = new GUIContent(this.neededProducts[0].Amount.ToString(), GameVars.Instance.products.getTexture(this.neededProducts[0].Type), UI.LocalizationString("ids_product" + this.neededProducts[0].Type) + "\n" + UI.LocalizationString("ids_product" + this.neededProducts[0].Type + "tooltip")),
					 secondProduct = this.neededProducts.Count > 1 ? new GUIContent(this.neededProducts[1].Amount.ToString(), GameVars.Instance.products.getTexture(this.neededProducts[1].Type), UI.LocalizationString("ids_product" + this.neededProducts[1].Type) + "\n" + UI.LocalizationString("ids_product" + this.neededProducts[1].Type + "tooltip")) : new GUIContent()
				};
		  }
		  public Texture GetTexture()
		  {
				return GameVars.Instance.products.getTexture(this.outProducts.Type);
		  }
	 }

	 /// <summary>
	 /// Builds the key from "ids_recipt" and the recipe name.
	 /// </summary>
	 public static string GetLocalizationString(RecipeItem item)
	 {
		  return LocalizationVars.Instance.localizationStrings.GetString("ids_recipt" + item.name);
	 }
}
