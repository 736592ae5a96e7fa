/*
 * Drives the quest skeleton, a character that is not dragged or fed and only takes work at food
 * tables. Init builds its hunger with a low rate, registers it in the quest character list and
 * queues its behaviours. DoAction filters the actions it accepts before handing them to the base
 * class. After spawning, a click on its click sphere sends it to the nearest food table.
 */
using System;
using UnityEngine;

/// <summary>
/// квестовый скелетон
/// </summary>
public class SkeletonQuest : BaseCharacter
{
    public GameObject clickSphere;


    private void OnGUI()
    {
        if (Hidden)
            return;

        // позиция заголовка квестового персонажа
        Rect nameRect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
        nameRect.height = 30;
        nameRect.width = 100;
        nameRect.x -= nameRect.width / 2;
    }

    protected override void Init()
    {
        // Hunger still exists with rate 0.1, but the zero work multiplier below stops work from
        // raising it.
        hunger = new Hunger(this, 0.1f);
        hungerVars.workHungerMultiply = 0f; // квестового скелета не надо кормить, он подаёт жратву по квестам
        isQuest = true;
        // добавляем квестового скелета в лист квестовых персонажей
        SystemVars.Instance.QuestCharacterList.Add(this);
        // Установка поведений
        AddBehaviour(new Idle(Character));
        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new Walk(Character));
        AddBehaviour(new Work(Character));
        AddBehaviour(new QuestWalkAround(Character));
        AddBehaviour(new CustomAction(Character));
        isDragable = false;
    }

    /// <summary>
    /// Work is refused only when the target is a building other than a food table; any other action
    /// or target goes straight to the base class.
    /// </summary>
    public override bool DoAction(Type type, GameObject target, object args)
    {
        if (target != null)
        {
            var building = target.GetComponent<BaseBuilding>();
            if (type == typeof(Work) && building != null)
                if (building.Type != BaseBuilding.BuildingType.FoodTable)
                    return false;
        }
        return base.DoAction(type, target, args);
    }

    /// <summary>
    /// после спавна
    /// </summary>
    public override void AfterSpawn()
    {
        // The click handler is attached only when both the sphere and its ClickableObject exist;
        // without them the skeleton cannot be started by clicking.
        if (clickSphere != null)
        {
            // привязываемся к событию нажатия на клик-сферу
            var click = clickSphere.GetComponent<ClickableObject>();
            if (click != null)
            {
                clickSphere.layer = 11;
                click.OnClick += OnClickSphereClick; // подписывемся на событие
            }
        }
        // _aStarAI.speed is read without a null check, so AfterSpawn expects an AStarAI component
        // on the same object.
        _seeker = GetComponent<Seeker>();
        _aStarAI = GetComponent<AStarAI>();
        UpdateSpeed(_aStarAI.speed);
    }


    /// <summary>
    /// событие, нажатия на клик-сферу
    /// </summary>
    /// <param name="sender">Object on which was done a click</param>
    private void OnClickSphereClick(object sender)
    {
        // Each click sends the skeleton to the nearest food table and keeps the sphere on layer
        // 11.
        GoToNearestFoodTable();
        clickSphere.layer = 11;
    }
}
