/// <summary>
/// The build menu's pointer for the quest on hand: the tab (1 to 4) the menu opens on and the
/// slot it marks (the item of that tab whose index is tab * 100 + slot); 0 marks nothing.
/// </summary>
public static class buildingMenu
{
	public static int buildOpen;
	public static int positionOpen;
}
