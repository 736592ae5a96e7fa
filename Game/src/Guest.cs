/// <summary>
/// Quest character with work hunger multiplier zeroed, not draggable, with animation, spawn, walk,
/// wander and custom-action behaviours.
/// </summary>
public class Guest : BaseCharacter
{
    protected override void Init()
    {
        hungerVars.workHungerMultiply = 0;
        isDragable = false;
        isQuest = true;

        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new Walk(Character));
        AddBehaviour(new QuestWalkAround(Character));
        AddBehaviour(new CustomAction(Character));
    }
}
