/*
 * Keeps the player's stock of crafted workshop items as a count per item type, plus a lookup from
 * item type to icon texture that the constructor builds once from the shared links data. After
 * loading, only AddItem and RemoveItem change a count, and both raise the product-get event with
 * the signed change. SetProducts and GetProducts convert the stock to and from int-keyed
 * dictionaries, so the enum's numeric values are what gets stored. The nested recipe type reads
 * icons back through the GameVars instance rather than through its own object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WorkshopProducts
{
	private readonly Dictionary<WorkshopProducts.WorkshopProductItem, Texture> _workshopTexture = new Dictionary<WorkshopProducts.WorkshopProductItem , Texture>();
    private Dictionary<WorkshopProducts.WorkshopProductItem, int> _workItemDic = new Dictionary<WorkshopProducts.WorkshopProductItem, int>();

	public WorkshopProducts()
	{
	    // Sorting writes the ordered list back into the shared links, so every later reader of
	    // workshopRecipts sees the recipes in index order.
	    var reciptes = GameObjectsDictionaryLinks.Links.workshopRecipts.OrderBy(t => t.index).ToList();
	    GameObjectsDictionaryLinks.Links.workshopRecipts = reciptes;


        _workshopTexture = new Dictionary<WorkshopProducts.WorkshopProductItem, Texture>();

	    // Dictionary.Add throws if two texture entries share a type, so each item type may appear
	    // only once in the links data.
	    foreach (var entry in GameObjectsDictionaryLinks.Links.workshopTexture)
        {
            _workshopTexture.Add(entry.type, entry.texture);
        }
	}

	public static string GetLocalizationString(WorkshopProducts.WorkshopProductItem item)
    {
		// The key joins the prefix, the enum's number and its name; for example, Cart gives
		// ids_workshop0Cart, so reordering the enum changes the keys.
		return LocalizationVars.Instance.localizationStrings.GetString("ids_workshop" + (int)item + item);
	}

    public int GetItemCount(WorkshopProducts.WorkshopProductItem item)
    {
        return _workItemDic.ContainsKey(item) ? _workItemDic[item] : 0;
    }

    public void AddItem(WorkshopProducts.WorkshopProductItem item, int count)
    {
        if(!_workItemDic.ContainsKey(item))
        {
            _workItemDic.Add(item, count);
        }
        else
        {
            _workItemDic[item] += count;
        }

		// The stored total is clamped to the shared product maximum. For example, with a maximum
		// of 50, 45 held and 10 added, the total is set to 50 and a message is shown; the event
		// below still receives the requested 10.
		if (_workItemDic[item] > GameVars.Instance.products.GetProductMaximum()) {
			MessageSystem.AddMessage(UI.LocalizationString("ids_notenough") + GetLocalizationString(item));
			_workItemDic[item] = GameVars.Instance.products.GetProductMaximum();
		}

		GameVars.Instance.InvokeProductGetEvent(item, count);
    }

    public bool RemoveItem(List<WorkshopProducts.WorkshopProductItem> items, int count)
    {
        // Every item is checked before any is removed, so a shortfall in one item leaves all
        // counts untouched; an empty list returns true.
        if (items.Any(product => GetItemCount(product) < count))
        {
            return false;
        }

        foreach (var item in items)
        {
            RemoveItem(item, count);
        }

        return true;
    }

    public void SetProducts(Dictionary<int, int> products)
    {
        // Replaces the stock outright, and each pair goes through AddItem, so every value is
        // clamped to the maximum and fires the product-get event.
        _workItemDic =  new Dictionary<WorkshopProducts.WorkshopProductItem, int>();

        foreach (KeyValuePair<int, int> pair in products )
        {
            AddItem((WorkshopProducts.WorkshopProductItem)pair.Key, pair.Value);
        }
    }

    public Dictionary<int, int> GetProducts()
    {
        return _workItemDic.ToDictionary(i => (int)i.Key, i => i.Value);
    }
   
    public bool RemoveItem(WorkshopProducts.WorkshopProductItem item, int count)
    {

        // A missing item, or a count below the request, returns false without changing anything;
        // success fires the event with the negative count.
        if (_workItemDic.ContainsKey(item))
        {
            if (_workItemDic[item] >= count)
            {
                _workItemDic[item] -= count;
				GameVars.Instance.InvokeProductGetEvent(item, -count);
                return true;
            }
        }
        return false;
    }

   

    /// <summary>
    /// Returns null for types that had no texture entry in the links data.
    /// </summary>
    public Texture getTexture(WorkshopProductItem type)
    {
        if (_workshopTexture.ContainsKey(type))
            return _workshopTexture[type];
        return null;
    }

    #region PRODUCT ITEM CLASS
    [Serializable]
    public class WorkshopProductRecipt
    {
        public string name;
        public int neededLvl;
        public string description;

        public List<Products.ProductItem> neededProducts; 

        public WorkshopProducts.WorkshopProductItem outProducts;
        public int count;
        public float time;

        public bool show = false;

        public int index;


        public string GetCost()
        {
            // Appends each needed product's string form followed by a separator, so two products
            // give "A, B, " with a trailing separator; no products give an empty string.
            if (neededProducts.Count > 0)
                return neededProducts.Aggregate(string.Empty, (current, item) => current + (item + ", "));
            return string.Empty;
        }

        /// <summary>
        /// Reads neededProducts[0] unconditionally, so it needs at least one needed product; the
        /// second slot falls back to an empty GUIContent when there is only one.
        /// </summary>
        public BuildingsGUI.OrderInputClass GetOrder()
        {
            return new BuildingsGUI.OrderInputClass
                {
                    targetTexture = new GUIContent(GetTexture(), UI.LocalizationString("ids_workshop" + (int)outProducts + outProducts + "") + "\n" + UI.LocalizationString("ids_workshop" + (int)outProducts + outProducts + "tooltip")),
                    firstProduct = new GUIContent(neededProducts[0].Amount.ToString(), GameVars.Instance.products.getTexture(neededProducts[0].Type), UI.LocalizationString("ids_product" + neededProducts[0].Type) + "\n" + UI.LocalizationString("ids_product" + neededProducts[0].Type + "tooltip")),
                    secondProduct = neededProducts.Count > 1 ? new GUIContent(neededProducts[1].Amount.ToString(), GameVars.Instance.products.getTexture(neededProducts[1].Type), UI.LocalizationString("ids_product" + neededProducts[1].Type) + "\n" + UI.LocalizationString("ids_product" + neededProducts[1].Type + "tooltip")) : new GUIContent()
                };
        }

        public Texture GetTexture()
        {
            return GameVars.Instance.workshopProducts.getTexture(outProducts);
        }
    }
    #endregion


    /// <summary>
    /// The numeric values feed the localization keys and the saved int-keyed stock, so inserting or
    /// reordering members shifts both.
    /// </summary>
    [Serializable]
    public enum WorkshopProductItem
    {
        Cart,
        MagicMagnet,
        PresentBox,
        HotelSign,
        TheatreScene,
        WoodenMaterials,
        StoneMaterials,
        Crystalmaterials,
        Scarecrow,
        Workbench,
        Drill,
		Boxes,
		Cooking,
        Ladder,
        Bridge,
        Benches,
        Fountain,
        Lanterns,
        Pavement,

		Cart2,
		MagicMagnet2,
		PresentBox2,
		HotelSign2,
		TheatreScene2,
		WoodenMaterials2,
		StoneMaterials2,
		Crystalmaterials2,
		Workbench2,
		Drill2,
		Boxes2,
		Cooking2,
		Bridge2,
		Benches2,
		Fountain2,
		Lanterns2,
		Pavement2,

        Cart3,
        MagicMagnet3,
        PresentBox3,
        HotelSign3,
        TheatreScene3,
        StoneMaterials3,
        Crystalmaterials3,
        Workbench3,
        Drill3,
        Benches3,
        Fountain3,
        Lanterns3,
        Pavement3,
        
    }

}
