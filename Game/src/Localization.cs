/*
 * Loads the text pairs under one named child of an XML file's root into a dictionary and serves
 * lookups by key, ignoring case. The constructor fills the dictionary once, and the lookup methods
 * only read it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Localization {
	public Dictionary<string, string> ListElemeny;
	public class Element {
        private string key;
        private string data;
	}

    public Localization(string xmlPath, string branch)
    {
        ListElemeny = new Dictionary<string, string>();
        XmlDocument document = new XmlDocument();
        document.Load(xmlPath);

        foreach (XmlNode node in document.DocumentElement.ChildNodes)
        {
            if (node.Name == branch)
            {
                foreach (XmlNode entry in node.ChildNodes)
                {
                    // The key is the first attribute's value in lower case. A repeated key makes
                    // Add throw, which ends the constructor. Only the first matching branch is
                    // read, because of the break below.
                    ListElemeny.Add(entry.Attributes[0].Value.ToLower(), entry.InnerText);
                }
                break;
            }
        }
    }

    public string GetString(string key)
    {
        // Any failure, such as a missing key or a null key, returns the fixed text "Error" instead
        // of throwing.
        try
        {
            return ListElemeny[key.ToLower()];
        }
        catch
        {
            return "Error";
        }
    }

    public Dictionary<string,string> GetDictionary()
    {
        return ListElemeny;
    }

    public string GetFirstCapitalString(string key)
    {
        return GetString(key);
    }
}
