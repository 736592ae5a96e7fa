/*
 * Keeps a running amount per product type and clamps each addition to a capacity that depends on
 * the warehouse level, or on manageneratorLvl for Mana. Additions, removals and partial takes all
 * fire GameVars.Instance.InvokeProductGetEvent with a signed delta. The overloads that take a
 * Vector3 also send that delta to ProductVisualization at the point. Amounts can be saved and
 * restored as an int-keyed dictionary through GetProducts and SetProducts, and a texture lookup is
 * filled once when the object is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Products
{
	 /// <summary>
	 /// Indexes the three-entry capacity lists in _maximumProductCount, so only values 0 to 2 are
	 /// valid for types listed there.
	 /// </summary>
	 public int warehouseLvl;
	 /// <summary>
	 /// Selects the Mana capacity. Like warehouseLvl, any value outside 0 to 2 makes the list
	 /// lookup throw.
	 /// </summary>
	 public int manageneratorLvl;
	 /// <summary>
	 /// Holds only the types that have been added at least once, so readers fall back to 0 for
	 /// missing keys.
	 /// </summary>
	 public Dictionary<ProductTypes, int> _productsAmountDic = new Dictionary<ProductTypes, int>();
	 /// <summary>
	 /// Gives capacity per level: Wood at warehouseLvl 1 gives 300. Types not listed here use the
	 /// formula in GetProductMaximum instead.
	 /// </summary>
	 readonly Dictionary<ProductTypes, List<int>> _maximumProductCount = new Dictionary<ProductTypes, List<int>>() {
		{ProductTypes.Mana, new List<int>() {300, 600, 900}},
		{ProductTypes.Gold, new List<int>() {300, 600, 900}},
		{ProductTypes.Wood, new List<int>() {100, 300, 500}},
		{ProductTypes.Ore, new List<int>() {100, 300, 500}},
		{ProductTypes.Food, new List<int>() {100, 200, 300}}
	 };
	 Dictionary<ProductTypes, Texture> _productTexture = new Dictionary<ProductTypes, Texture>();

	 /// <summary>
	 /// Copies the shared texture links into a lookup. Two links with the same type make
	 /// Dictionary.Add throw.
	 /// </summary>
	 public Products()
	 {
		  _productTexture = new Dictionary<ProductTypes, Texture>();
		  foreach (GameObjectsDictionary.cPaructTexture item in GameObjectsDictionaryLinks.Links.productTexture)
		  {
				_productTexture.Add(item.type, item.texture);
		  }
	 }
	 [System.Serializable]
	 public enum ProductTypes
	 {
		  Mana, Gold, Wood, Ore, Crystals, Food, Meat, Mandrake, RockyHoney, PurpleMoss, LargeHam, HolyDrink, MysteriousDust, PurplePeek, SweetSteak, Eyeberries, FamilyDinner, NorthMead, EyeScream, PinkPotion, NorthernSide, SpicyBacon, Population
	 }

	 [System.Serializable]
	 public class ProductItem
	 {
		  public ProductTypes Type;
		  public int Amount;
		  public ProductItem(ProductTypes type, int amount)
		  {
				Type = type;
				Amount = amount;
		  }
		  public ProductItem()
		  {

		  }

		  public string TypeToString()
		  {
				return GetLocalizationString(Type);
		  }

		  /// <summary>
		  /// Returns an empty string when Amount is zero or negative, so such items show nothing in
		  /// joined lists.
		  /// </summary>
		  public override string ToString()
		  {
				if (Amount > 0)
				{
					 return TypeToString() + ":" + Amount;
				}
				else
				{
					 return string.Empty;
				}
		  }
	 }
	 public static string GetLocalizationString(ProductTypes type)
	 {
		  return LocalizationVars.Instance.localizationStrings.GetString("ids_product" + type);
	 }
	 /// <summary>
	 /// For a type with no table entry the cap is (warehouseLvl + 1) * 100, for example 300 at
	 /// level 2.
	 /// </summary>
	 public int GetProductMaximum(ProductTypes type)
	 {
		  if (_maximumProductCount.ContainsKey(type))
		  {
				return _maximumProductCount[type][type == ProductTypes.Mana ? manageneratorLvl : warehouseLvl];
		  }
		  return (warehouseLvl + 1) * 100;
	 }
	 public int GetProductMaximum()
	 {
		  return (warehouseLvl + 1) * 100;
	 }
	 public void AddProduct(List<ProductItem> products)
	 {
		  foreach (ProductItem item in products)
		  {
				AddProduct(item);
		  }
	 }
	 /// <summary>
	 /// A new type is inserted with the raw amount before the cap check, so the first addition is
	 /// clamped as well.
	 /// </summary>
	 public void AddProduct(ProductItem product)
	 {
		  if (_productsAmountDic.ContainsKey(product.Type))
		  {
				_productsAmountDic[product.Type] += product.Amount;
		  }
		  else
		  {
				_productsAmountDic.Add(product.Type, product.Amount);
		  }

		  // Reads the cap from GameVars.Instance.products rather than from this object's own
		  // levels.
		  if (_productsAmountDic[product.Type] > GameVars.Instance.products.GetProductMaximum(product.Type))
		  {
				// An overflow of Mana is clamped without posting a message.
				if (product.Type != ProductTypes.Mana)
				{
					 MessageSystem.AddMessage(UI.LocalizationString("ids_notenough") + GetLocalizationString(product.Type));
				}
				_productsAmountDic[product.Type] = GameVars.Instance.products.GetProductMaximum(product.Type);
		  }
		  // Reports the requested amount, even when clamping kept less than that.
		  GameVars.Instance.InvokeProductGetEvent(product.Type, product.Amount);
	 }
	 public void AddProduct(ProductItem product, Vector3 point)
	 {
		  AddProduct(product);
		  ProductVisualization.Add(product, point);
	 }
	 /// <summary>
	 /// Sends the negated amount to the visualization only when the removal succeeded.
	 /// </summary>
	 public bool RemoveProduct(ProductItem product, Vector3 point)
	 {
		  if (RemoveProduct(product))
		  {
				ProductVisualization.Add(new ProductItem(product.Type, product.Amount * -1), point);
				return true;
		  }

		  return false;
	 }
	 /// <summary>
	 /// Removes all of the amount or nothing. It fails without changing anything if the type is
	 /// unknown or there is too little of it.
	 /// </summary>
	 public bool RemoveProduct(ProductItem product)
	 {
		  if (product.Type == ProductTypes.Food)
		  {
				product.Type = FoodToProduct(product);
		  }

		  if (_productsAmountDic.ContainsKey(product.Type))
		  {
				if (_productsAmountDic[product.Type] >= product.Amount)
				{
					 _productsAmountDic[product.Type] -= product.Amount;
					 // A Mana removal also spawns Cursor.particleInst at the mouse position,
					 // pushed 1000 units forward.
					 if (product.Type == ProductTypes.Mana)
					 {
						  GameObject particle = (GameObject)UnityEngine.Object.Instantiate(Cursor.particleInst, Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition), Quaternion.Euler(45, 0f, 0f));
						  particle.transform.Translate(0f, 0f, 1000);
					 }
					 GameVars.Instance.InvokeProductGetEvent(product.Type, -product.Amount);
					 return true;
				}
				else
				{
					 return false;
				}
		  }
		  else
		  {
				return false;
		  }
	 }
	 private ProductTypes FoodToProduct(ProductItem product)
	 {
		  return ProductTypes.Food;
	 }
	 /// <summary>
	 /// The visualization receives negated copies, so the original list is not changed.
	 /// </summary>
	 public bool RemoveProducts(List<ProductItem> products, Vector3 point)
	 {
		  if (RemoveProducts(products))
		  {
				List<ProductItem> removed = products.Select(productItem => new ProductItem(productItem.Type, productItem.Amount * -1)).ToList();
				ProductVisualization.Add(removed, point);
				return true;
		  }
		  else
		  {
				return false;
		  }
	 }
	 /// <summary>
	 /// Each item is checked against the current count before anything is removed, and
	 /// RemoveProduct then subtracts items in list order.
	 /// </summary>
	 public bool RemoveProducts(List<ProductItem> products)
	 {
		  if (products.Any(product => GetProductCount(product.Type) < product.Amount))
		  {
				return false;
		  }
		  else
		  {
				return products.Count == 0 || products.All(RemoveProduct);
		  }
	 }
	 /// <summary>
	 /// Checks the same condition as RemoveProducts without removing anything. An empty list gives
	 /// true.
	 /// </summary>
	 public bool ContainProducts(List<ProductItem> products)
	 {
		  return !products.Any(product => GetProductCount(product.Type) < product.Amount);
	 }
	 /// <summary>
	 /// Takes as much as is available and returns what was actually taken. It returns 0 with no
	 /// event for a type never added.
	 /// </summary>
	 public int TakeProduct(ProductItem product, Vector3 point)
	 {
		  if (product.Type == ProductTypes.Food)
		  {
				product.Type = FoodToProduct(product);
		  }

		  if (_productsAmountDic.ContainsKey(product.Type))
		  {
				if (_productsAmountDic[product.Type] >= product.Amount)
				{
					 _productsAmountDic[product.Type] -= product.Amount;
					 GameVars.Instance.InvokeProductGetEvent(product.Type, -product.Amount);
					 ProductVisualization.Add(new ProductItem(product.Type, product.Amount * -1), point);
					 return product.Amount;
				}
				else
				{
					 // With 30 in stock and 50 requested, the stock drops to 0 and the method
					 // returns 30.
					 int available = _productsAmountDic[product.Type];
					 _productsAmountDic[product.Type] = 0;
					 GameVars.Instance.InvokeProductGetEvent(product.Type, -available);
					 ProductVisualization.Add(new ProductItem(product.Type, available * -1), point);
					 return available;
				}
		  }
		  return 0;
	 }
	 /// <summary>
	 /// Sums what each TakeProduct call actually took, so the total can be less than the amounts
	 /// requested.
	 /// </summary>
	 public int TakeProducts(List<ProductItem> products, Vector3 point)
	 {
		  int taken = 0;

		  foreach (Products.ProductItem item in products)
		  {
				taken += TakeProduct(item, point);
		  }
		  return taken;
	 }
	 /// <summary>
	 /// Replaces all amounts. Keys are enum values cast from int, and every entry passes through
	 /// AddProduct, so it is capped and fires an event.
	 /// </summary>
	 public void SetProducts(Dictionary<int, int> products)
	 {
		  _productsAmountDic = new Dictionary<ProductTypes, int>();
		  foreach (KeyValuePair<int, int> product in products)
		  {
				AddProduct(new ProductItem((ProductTypes)product.Key, product.Value));
		  }
	 }
	 /// <summary>
	 /// Returns a new dictionary with int keys in the format SetProducts reads back.
	 /// </summary>
	 public Dictionary<int, int> GetProducts()
	 {
		  return _productsAmountDic.ToDictionary(i => (int)i.Key, i => i.Value);
	 }
	 public int GetProductCount(ProductTypes type)
	 {
		  if (_productsAmountDic.ContainsKey(type))
		  {
				return _productsAmountDic[type];
		  }
		  else
		  {
				return 0;
		  }
	 }
	 /// <summary>
	 /// Joins the amounts with "/" in dictionary order and omits the type names.
	 /// </summary>
	 public string ProductCount
	 {
		  get { return string.Join("/", _productsAmountDic.Values.ToArray().Select(product => product.ToString()).ToArray()); }
	 }
	 public override string ToString()
	 {
		  return string.Join("\n", _productsAmountDic.Select(product => product.Key + ": " + product.Value).ToArray());
	 }
	 /// <summary>
	 /// возвращает текстуры ресурсов
	 /// </summary>
	 public Texture getTexture(ProductTypes type)
	 {
		  // Returns null for a type that has no registered texture.
		  if (_productTexture.ContainsKey(type))
		  {
				return _productTexture[type];
		  }
		  else
		  {
				return null;
		  }
	 }
}
