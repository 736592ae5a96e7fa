/*
 * Loads four sections of one localization XML file under the game's data folder: strings, story,
 * names and achievement. Each section is kept as its own read-only table on a single, lazily
 * created shared instance.
 */
using UnityEngine;

public class LocalizationVars
{
	public readonly Localization localizationStrings;
	public readonly Localization localizationNames;
	public readonly Localization localizationStory;
	public readonly Localization localizationAchievement;
	private string XmlPath = string.Empty;

	public static LocalizationVars _instance;
	public static LocalizationVars Instance {
		get {
			return _instance ?? (_instance = new LocalizationVars());
		}
	}

	public LocalizationVars ()
	{
		// Application.dataPath depends on the platform, so the file has to ship inside the game's
		// data folder.
		XmlPath = Application.dataPath + "/xml/Localization.xml";
		localizationStrings = new Localization(XmlPath, "strings");
		localizationStory = new Localization(XmlPath, "story");
		localizationNames = new Localization(XmlPath, "names");
		localizationAchievement = new Localization(XmlPath, "achievement");
	}
}
