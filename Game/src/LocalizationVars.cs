/*
 * Loads four sections of one localization XML file under the game's data folder: strings, story,
 * names and achievement. Each section is kept as its own read-only table on a single, lazily
 * created shared instance.
 */
using UnityEngine;

public class LocalizationVars
{
	public readonly DllLocalization.Localization localizationStrings;
	public readonly DllLocalization.Localization localizationNames;
	public readonly DllLocalization.Localization localizationStory;
	public readonly DllLocalization.Localization localizationAchievement;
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
		localizationStrings = new DllLocalization.Localization(XmlPath, "strings");
		localizationStory = new DllLocalization.Localization(XmlPath, "story");
		localizationNames = new DllLocalization.Localization(XmlPath, "names");
		localizationAchievement = new DllLocalization.Localization(XmlPath, "achievement");
	}
}
