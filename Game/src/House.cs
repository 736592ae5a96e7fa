/*
 * Runs a house that registers itself in the building list (once) and the house list, and whose
 * work costs no hunger or tiredness. A character that arrives is sent straight on to its next
 * state. When a character leaves, it is made visible again on the Char layer. Population is 3 plus
 * the building level and is shown in the tooltip.
 */
using UnityEngine;

public class House : BaseBuilding
{
    private bool _open;
    public int population = 3;

    protected override void Start()
    {
        base.Start();
        Type = BuildingType.House;

        gameObject.layer = 9;

        workHungerMultiply = 0f;
        workTiredMultiply = 0f;
        if (!SystemVars.Instance.BuildingList.Contains(this))
        {
            SystemVars.Instance.BuildingList.Add(this);
        }

        SystemVars.Instance.HouseList.Add(this);

        
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        character.NextState();
        // Returning false means the arriving character does not join as a worker.
        return false;
    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {
    }


    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {

    }

    protected override void BuildingLevelUp()
    {
        base.BuildingLevelUp();

        // Example: at level 2, population becomes 5. The value is recomputed only on level-up, so
        // before that it keeps its field value of 3.
        population = 3 + 1 * (BuildingLevel);
    }

    public override void WorkedLeaved(BaseCharacter character)
    {
        base.WorkedLeaved(character);

        Transform[] children = character.gameObject.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the root's own transform, so the whole character moves
        // to the Char layer.
        foreach (Transform child in children)
        {
            child.gameObject.layer = (int)Layer.Char;
        }
        character.Hidden = false;
        character.NextState();
    }

    protected override void MouseOver()
    {
        // The tooltip is skipped while the player is dragging a character.
        if(!DragCharacter.isHoldingCharacter)
        {
            base.MouseOver();
            TooltipGUI.tooltipString.buildings += "\n" + LocalizationVars.Instance.localizationStrings.GetString("ids_population") + population;
        }
        
    }
}
