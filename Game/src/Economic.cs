/*
 * Prices and executes trades in two stages. TradeBegin removes sold goods from stock at once,
 * computes the net gold with CalcGold, charges any shortfall immediately and queues a Trade
 * describing what the player receives. TradeEnd later dequeues the oldest trade and delivers its
 * artifacts, ghosts, crystals and gold. Unit prices come from ProductToGold, which mixes keys from
 * three enum types, optionally scaled by factors in TradeSale. Listeners are notified at both
 * stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Economic
{
    public delegate void OnTradeHandler(Dictionary<Enum, int> sell, List<Artifacts.ArtifactTypes> bye, int ghost, int crystals);

    [Serializable]
    public class Trade
    {
        public List<Artifacts.ArtifactTypes> bye;
        public int ghosts;
        public int gold;
        public int crystals;

        public Trade(List<Artifacts.ArtifactTypes> bye, int ghosts, int gold, int crystals)
        {
            // The list is copied so later changes to the caller's list do not alter a queued
            // trade.
            this.bye = new List<Artifacts.ArtifactTypes>(bye);
            this.ghosts = ghosts;
            this.gold = gold;
            this.crystals = crystals;
        }
    }
    /// <summary>
    /// First in, first out: each TradeEnd completes the oldest trade that has begun.
    /// </summary>
    public static Queue<Trade> trades = new Queue<Trade>();
    public static event OnTradeHandler OnTradeBegin;
    public static event OnTradeHandler OnTradeEnd;

    /// <summary>
    /// Gold per unit, keyed by boxed enum values; Enum equality compares type as well as value, so
    /// equal numbers from different enums stay distinct keys.
    /// </summary>
    public static Dictionary<Enum, int> ProductToGold = new Dictionary<Enum, int>()
    {
        { Products.ProductTypes.Ore, 4 },
        { Products.ProductTypes.Meat, 6 },
	    { Products.ProductTypes.Mandrake, 15 },
        { Products.ProductTypes.Wood, 3 },
        { Products.ProductTypes.Food, 5 },
	    { Products.ProductTypes.RockyHoney, 5 },
	    { Products.ProductTypes.PurpleMoss, 7 },
	    { Products.ProductTypes.LargeHam, 9 },
	    { Products.ProductTypes.HolyDrink, 11 },
	    { Products.ProductTypes.MysteriousDust, 13 },
	    { Products.ProductTypes.PurplePeek, 15 },
	    { Products.ProductTypes.SweetSteak, 15 },
        { Products.ProductTypes.Eyeberries, 4 },
	    { Products.ProductTypes.FamilyDinner, 25 },
	    { Products.ProductTypes.NorthMead, 25 },
	    { Products.ProductTypes.EyeScream, 25 },
        { Products.ProductTypes.PinkPotion, 35 },
	    { Products.ProductTypes.NorthernSide, 35 },
	    { Products.ProductTypes.SpicyBacon, 35 },
	    { WorkshopProducts.WorkshopProductItem.Cart, 20 },
	    { WorkshopProducts.WorkshopProductItem.MagicMagnet, 20 },
	    { WorkshopProducts.WorkshopProductItem.PresentBox, 20 },
	    { WorkshopProducts.WorkshopProductItem.HotelSign, 25 },
	    { WorkshopProducts.WorkshopProductItem.TheatreScene, 25 },
	    { WorkshopProducts.WorkshopProductItem.WoodenMaterials, 20 },
	    { WorkshopProducts.WorkshopProductItem.StoneMaterials, 25 },
	    { WorkshopProducts.WorkshopProductItem.Crystalmaterials, 40 },
	    { WorkshopProducts.WorkshopProductItem.Scarecrow, 25 },
	    { WorkshopProducts.WorkshopProductItem.Workbench, 25 },
	    { WorkshopProducts.WorkshopProductItem.Drill, 30 },
	    { WorkshopProducts.WorkshopProductItem.Boxes, 25 },
	    { WorkshopProducts.WorkshopProductItem.Cooking, 45 },
        { WorkshopProducts.WorkshopProductItem.Ladder, 30 },
        { WorkshopProducts.WorkshopProductItem.Bridge, 30 },
        { WorkshopProducts.WorkshopProductItem.Benches, 35 },
        { WorkshopProducts.WorkshopProductItem.Fountain, 30 },
        { WorkshopProducts.WorkshopProductItem.Lanterns, 40 },
        { WorkshopProducts.WorkshopProductItem.Pavement, 45 },
        { WorkshopProducts.WorkshopProductItem.Cart2, 40 },
        { WorkshopProducts.WorkshopProductItem.MagicMagnet2, 40 },
        { WorkshopProducts.WorkshopProductItem.PresentBox2, 40 },
        { WorkshopProducts.WorkshopProductItem.HotelSign2, 45 },
        { WorkshopProducts.WorkshopProductItem.TheatreScene2, 45 },
        { WorkshopProducts.WorkshopProductItem.WoodenMaterials2, 60 },
        { WorkshopProducts.WorkshopProductItem.StoneMaterials2, 50 },
        { WorkshopProducts.WorkshopProductItem.Crystalmaterials2, 60 },
        { WorkshopProducts.WorkshopProductItem.Workbench2, 40 },
        { WorkshopProducts.WorkshopProductItem.Drill2, 50 },
        { WorkshopProducts.WorkshopProductItem.Boxes2, 55 },
        { WorkshopProducts.WorkshopProductItem.Cooking2, 60 },
        { WorkshopProducts.WorkshopProductItem.Bridge2, 60 },
        { WorkshopProducts.WorkshopProductItem.Benches2, 60 },
        { WorkshopProducts.WorkshopProductItem.Fountain2, 55 },
        { WorkshopProducts.WorkshopProductItem.Lanterns2, 70 },
        { WorkshopProducts.WorkshopProductItem.Pavement2, 65 },
        { WorkshopProducts.WorkshopProductItem.Cart3, 65 },
        { WorkshopProducts.WorkshopProductItem.MagicMagnet3, 60 },
        { WorkshopProducts.WorkshopProductItem.PresentBox3, 65 },
        { WorkshopProducts.WorkshopProductItem.HotelSign3, 75 },
        { WorkshopProducts.WorkshopProductItem.TheatreScene3, 70 },
        { WorkshopProducts.WorkshopProductItem.StoneMaterials3, 75 },
        { WorkshopProducts.WorkshopProductItem.Crystalmaterials3, 100 },
        { WorkshopProducts.WorkshopProductItem.Workbench3, 70 },
        { WorkshopProducts.WorkshopProductItem.Drill3, 75 },
        { WorkshopProducts.WorkshopProductItem.Benches3, 85 },
        { WorkshopProducts.WorkshopProductItem.Fountain3, 80 },
        { WorkshopProducts.WorkshopProductItem.Lanterns3, 100 },
        { WorkshopProducts.WorkshopProductItem.Pavement3, 95 },
        { Souvenir.SouvenirItem.Wood, 15 },
        { Souvenir.SouvenirItem.Stone, 20 },
        { Souvenir.SouvenirItem.Crystal, 30 },
    };
    /// <summary>
    /// Per-type factor applied to the unit price, e.g. 0.5 halves it; types with no entry use 1.
    /// </summary>
    public static Dictionary<Enum, float> TradeSale = new Dictionary<Enum, float>();

    public static int CrystalPrice = 20;
    public static int GhostPrice = 100;

    public static int CalcGold(Dictionary<Enum, int> sell, List<Artifacts.ArtifactTypes> bye, int ghosts, int crystals)
    {
        // Types missing from ProductToGold add nothing, and each entry is rounded by
        // Convert.ToInt32, e.g. 5 Wood at 3 with factor 0.5 gives 7.5, which rounds to 8.
        int gold = (from type in sell where ProductToGold.ContainsKey(type.Key) select Convert.ToInt32(ProductToGold[type.Key] * type.Value * (TradeSale.ContainsKey(type.Key) ? TradeSale[type.Key] : 1f))).Sum();
        // Artifact prices come from the artifact catalogue, indexed directly by type.
        int artifacts = bye.Sum(art => GameVars.Instance.artifacts.artifactItems[art].price);
        int ghostCost = ghosts * GhostPrice;
        int crystalCost = crystals * CrystalPrice;
        // Example: selling 10 Ore (40) and buying 1 ghost (100) and 2 crystals (40) gives 40 - 100
        // - 40 = -100, so the player owes 100 gold.
        return gold - artifacts - ghostCost - crystalCost;
    }

    public static void StartSale(Enum type, float percentage)
    {
        if (!TradeSale.ContainsKey(type))
        {
            TradeSale.Add(type, percentage);
        }
        else
        {
            TradeSale[type] = percentage;
        }
    }

    public static void EndSale()
    {
        TradeSale.Clear();
    }

    public static void TradeBegin(Dictionary<Enum, int> sell, List<Artifacts.ArtifactTypes> bye, int ghosts, int crystals)
    {
        foreach (KeyValuePair<Enum, int> pair in sell)
        {
            // Only positive amounts are removed, and each key is routed to the stock that matches
            // its enum type.
            if (pair.Value > 0)
            {
                if (pair.Key is Products.ProductTypes)
                {
                    GameVars.Instance.products.RemoveProduct(new Products.ProductItem((Products.ProductTypes)pair.Key, pair.Value));
                }
                else if (pair.Key is WorkshopProducts.WorkshopProductItem)
                {
                    GameVars.Instance.workshopProducts.RemoveItem((WorkshopProducts.WorkshopProductItem)pair.Key, pair.Value);
                }
                else if (pair.Key is Souvenir.SouvenirItem)
                {
                    GameVars.Instance.souvenirs.RemoveItem((Souvenir.SouvenirItem)pair.Key, pair.Value);
                }
            }
        }
        if (ghosts > 0)
        {
            GameObjectsDictionaryLinks.Links.CharsSpawnAmount = ghosts;
        }
        int gold = CalcGold(sell, bye, ghosts, crystals);
        // A negative total is paid now and the queued trade carries no gold; a positive total is
        // paid out later by TradeEnd.
        if (gold < 0)
        {
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Gold, Mathf.Abs(gold)));
            trades.Enqueue(new Trade(bye, ghosts, 0, crystals));
        }
        else
        {
            trades.Enqueue(new Trade(bye, ghosts, gold, crystals));
        }
        if (OnTradeBegin != null)
        {
            OnTradeBegin.Invoke(sell, bye, ghosts, crystals);
        }
    }

    public static void TradeEnd()
    {
        if (trades.Count <= 0)
        {
            return;
        }
        // Dequeued before delivery, so each trade is delivered at most once.
        Trade trade = trades.Dequeue();
        List<Artifacts.ArtifactTypes> bye = trade.bye;
        int ghost = trade.ghosts;
        int gold = trade.gold;
        int cryst = trade.crystals;
        foreach (Artifacts.ArtifactTypes art in bye)
        {
            GameVars.Instance.artifacts.GetArtifact(art);
        }
        if (ghost > 0)
        {
            GameObjectsDictionaryLinks.Links.DarkCabScript.CharsOrder(ghost);
            // Because ghost is reset after ordering, OnTradeEnd always reports zero ghosts.
            ghost = 0;
        }
        if (cryst > 0)
        {
            GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Crystals, cryst));
        }
        if (gold > 0)
        {
            GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Gold, gold));
        }
        // The sound plays for every completed trade, even one that delivered nothing.
        Audio.Play(Audio.Type.money1);
        if (OnTradeEnd != null)
        {
            // The sell dictionary is not kept in Trade, so listeners receive null for it at this
            // stage.
            OnTradeEnd.Invoke(null, bye, ghost, cryst);
        }
    }
}
