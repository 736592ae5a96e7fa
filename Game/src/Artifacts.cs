/*
 * Keeps a catalogue of artifact definitions keyed by type, plus the list of artifacts the player
 * has obtained. The constructor fills the catalogue once from the shared links list, and every
 * later lookup goes through it, so a type absent from the catalogue can never be shown, obtained
 * or reported as learned. Obtaining an artifact appends it to the learned list and raises a
 * product-get event. Saving and loading round-trip the learned list as integer enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Artifacts
{
    [Serializable]
    public class ArtifactItem
    {
        public ArtifactTypes type;
        public string name;
        public int neededLvl;
        public string description;
        public int price;
        public bool show;
        public Texture texture;

        public string GetCost()
        {
            return new Products.ProductItem(Products.ProductTypes.Gold, price).ToString();
        }

        public Texture GetTexture()
        {
            return texture;
        }
    }

    public enum ArtifactTypes
    {
        None,
        ToxicWaste,
        CellarMap,
        Microscope,
        MermaidSaw,
        SolidSoap,
        BonyLeg,
        WoodmanAxe,
        MinerHelmet,
        NephriteCat,
        RabbitBone,
        MemoryPotion,
        BravePotion,
        GolemStone,
        WoodooDoll,
        KtulhuEyes,
        ExplodePotion,
        FakeGold,
        GoldenScarab
    }

    /// <summary>
    /// Filled only by the constructor; when the source list has several definitions of one type,
    /// the first one wins.
    /// </summary>
    public Dictionary<ArtifactTypes, ArtifactItem> artifactItems = new Dictionary<ArtifactTypes, ArtifactItem>();
    /// <summary>
    /// Artifacts in the order they were obtained, with no duplicates because GetArtifact checks
    /// Contains before adding.
    /// </summary>
    public List<ArtifactItem> _artifactLearnedList = new List<ArtifactItem>();

    public Artifacts()
    {
        // Entries whose type is already present are skipped, so later duplicates in the source
        // list are ignored.
        foreach (ArtifactItem item in GameObjectsDictionaryLinks.Links.artifacts)
        {
            if (!artifactItems.ContainsKey(item.type))
            {
                artifactItems.Add(item.type, item);
            }
        }
    }

    public static string GetLocalizationString(ArtifactTypes item)
    {
        // The key is "ids_artifact" followed by the enum name, e.g. ToxicWaste gives
        // "ids_artifactToxicWaste".
        return LocalizationVars.Instance.localizationStrings.GetString("ids_artifact" + item);
    }

    public void ShowArtifact(ArtifactTypes type)
    {
        if (artifactItems.ContainsKey(type))
        {
            // This sets the flag on the shared catalogue item, so every holder of that item sees
            // it.
            artifactItems[type].show = true;
        }
    }

    public bool GetArtifact(ArtifactTypes type)
    {
        if (artifactItems.ContainsKey(type))
        {
            return GetArtifact(artifactItems[type]);
        }
        return false;
    }

    public bool GetArtifact(ArtifactItem item)
    {
        // An artifact that is already owned returns true without raising the event again, so
        // repeated grants such as a save load followed by a purchase do not count twice.
        if (_artifactLearnedList.Contains(item)) return true;
        if (!artifactItems.ContainsKey(item.type)) return false;
        _artifactLearnedList.Add(item);
        GameVars.Instance.InvokeProductGetEvent(item.type, 1);
        return true;
    }

    public bool IsLearned(ArtifactTypes type)
    {
        if (!artifactItems.ContainsKey(type))
        {
            return false;
        }
        return _artifactLearnedList.Contains(artifactItems[type]);
    }

    /// <summary>
    /// Loads a saved list by casting each int back to a type; values missing from the catalogue are
    /// skipped and duplicates are ignored.
    /// </summary>
    public void SetProducts(List<int> products)
    {
        for (int i = 0; i < products.Count; i++)
        {
            GetArtifact((ArtifactTypes) products[i]);
        }
    }

    public List<int> GetProducts()
    {
        // Produces enum int values in the order obtained, which is the format SetProducts reads
        // back.
        return _artifactLearnedList.Select(item => (int) item.type).ToList();
    }

    public Texture getTexture(ArtifactTypes type)
    {
        if (artifactItems.ContainsKey(type))
        {
            return artifactItems[type].texture;
        }
        return null;
    }

    public override string ToString()
    {
        // Each name is preceded by three spaces and followed by a newline, so items A and B give "
        // A\n   B\n   " and an empty list gives just "   ".
        return _artifactLearnedList.Aggregate("   ", (current, item) => current + (item.name + "\n   "));
    }
}
