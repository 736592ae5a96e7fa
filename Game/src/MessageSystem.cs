/*
 * Collects notice texts for the player in a static list. The products overload builds a localized
 * sentence listing which goods a building lacks and how many of each.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class MessageSystem
{
    public enum MessageIcon : int { None = 0, Warning = 1, Error = 2, Info = 3, Help = 4 };

    private const string Path = "icons/";

    public static bool showMessages = true;

    public static float ShowTime = 5f;

    public static List<string> Messages = new List<string>();

    public static void AddMessage(string text)
    {
        Messages.Add(text);
    }

    public static void AddMessage(string buildingName,List<Products.ProductItem> products)
    {
        string text = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + buildingName) +
            LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_needMoreProduct");

        foreach (var item in products)
        {
            // The shortfall is the required amount minus the amount held, and goods missing from
            // the dictionary count as none held. For example, a need of 10 with 4 held adds " type
            // 6". A shortfall of zero or less is skipped.
            var shortfall = item.Amount;
            if (GameVars._instance.products._productsAmountDic.ContainsKey(item.Type))
                shortfall -= GameVars._instance.products._productsAmountDic[item.Type];

            if (shortfall > 0)
                text += " " + item.TypeToString() + " " + (shortfall);
        }
        // Identical texts are added only once here, while the one-argument overload always adds.
        if (!Messages.Contains(text))
        {
            Messages.Add(text);
        }
    }
}
