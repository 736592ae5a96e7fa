/// <summary>
/// The characters that get an introduction card (CharacterGui) when they first appear.
/// </summary>
public enum Characters
{
	Witch,
	Shaman,
	Mummy,
	Monks,
	Mermaid,
	Leprecaun,
	Golem,
	Flutter
}
