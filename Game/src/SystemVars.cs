/*
 * Shared game state reached through the static Instance: lists of buildings, warehouses,
 * characters, enemies and other world objects, the cursor type and its active flag, and a drag
 * flag read from DragCharacter.
 */
using System.Collections.Generic;

public class SystemVars
{
    public enum GUIDepths
    {
        OtherGUI
    }

    /// <summary>
    /// Created once when the type loads; every caller reaching Instance shares these same lists.
    /// </summary>
    public static SystemVars Instance = new SystemVars();

    public static bool ExtrasensoryQuestActivated;

    public List<BaseBuilding> BuildingList = new List<BaseBuilding>();
    public List<WarehouseBuilding> WarehouseList = new List<WarehouseBuilding>();
    public List<FoodTable> FoodTableList = new List<FoodTable>();
    public List<House> HouseList = new List<House>();
    public List<Farm> farmList = new List<Farm>();
    public List<Treasure> treasureList = new List<Treasure>();
    public List<BaseCharacter> CharacterList = new List<BaseCharacter>();
    public List<BaseCharacter> QuestCharacterList = new List<BaseCharacter>();
    public List<BaseEnemy> EnemiesList = new List<BaseEnemy>();

    public Cursor.CursorType cursorType = Cursor.CursorType.Normal;
    public bool cursorActive;

    /// <summary>
    /// A character is being dragged: DragCharacter.isHoldingCharacter.
    /// </summary>
    public bool isCharacterDrag
    {
        // Reads the static flag on each access, so it reflects dragging at that moment rather than
        // a stored copy.
        get { return DragCharacter.isHoldingCharacter; }
    }
}
