/*
 * Runs an ordinary skeleton worker each frame: it tracks whether the worker counts as busy, shows
 * the food model it carries and drives the happy and hungry icons. Init registers it in the
 * character list and queues its behaviours, including dragging and panic. Start turns off the face
 * camera and hides both icons so that Update alone decides when they appear. Happiness and hunger
 * objects are ticked here, and becoming happy rewrites the state queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skeleton : BaseCharacter
{
    public RenderTexture faceRenderTexture;

    public PictureAnimation happyIcon;
    public PictureAnimation sadIcon;

    private int indexHeads = 0;

    protected override void Init()
    {
        // The worker gets the default Hunger, unlike the quest skeleton's slower one.
        hunger = new Hunger(this);
        SystemVars.Instance.CharacterList.Add(this);
        AddBehaviour(new WaitTime(Character));
        // Установка поведений
        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new Idle(Character));
        AddBehaviour(new Walk(Character));
        AddBehaviour(new Work(Character));
        AddBehaviour(new Dragable(Character));
        AddBehaviour(new IdleWalk(Character));
        AddBehaviour(new Panic(Character));
        isDragable = true;
    }

    private void Start()
    {
        faceCamera.enabled = false;

        happyIcon.Hide();
        sadIcon.Hide();
    }

    /// <summary>
    /// The busy flag is left unchanged while the worker is dragged or waiting. Idle and idle
    /// walking clear it; any other state sets it, except when the state targets an object named
    /// "TownCenter".
    /// </summary>
    protected void Update()
    {
        var dragable = typeof(Dragable);
        var waitTime = typeof(WaitTime);

        var idle = typeof(Idle);
        var idleWalk = typeof(IdleWalk);

        // проверка, является ли текущее поведение драгом или ожиданием
        if (CurrentState.BehavioutType != dragable && CurrentState.BehavioutType != waitTime)
        {
            if (CurrentState.BehavioutType == idle || CurrentState.BehavioutType == idleWalk)
                _IsBusy = false;
            else
                _IsBusy = true;
            if (CurrentState.Target != null && _IsBusy)
                if (CurrentState.Target.name == "TownCenter")
                    _IsBusy = false;
        }

        // отображение переносимой еды
        if (AnimationObject.animation.IsPlaying("carry"))
        {
            // While the carry animation plays, the model for the carried product type is shown;
            // with no model for that type the meat model stands in. Any other animation hides
            // every product model.
            if (products.ContainsKey(Product.Type))
                products[Product.Type].renderer.enabled = true;
            else if (products.ContainsKey(Products.ProductTypes.Meat))
                products[Products.ProductTypes.Meat].renderer.enabled = true;
        }
        else
        {
            foreach (var model in products.Values)
                model.renderer.enabled = false;
        }

        // обновление счастья и голода
        happiness.Update();
        // The hunger object's character link is restored if it is null, because hunger.Update
        // below works through it.
        if (hunger._character == null)
            hunger._character = this;
        hunger.Update();

        // счастлив
        if (happiness.isHappy)
        {
            // The reward runs only while the happy icon is paused. It refills hunger to 100 and
            // restarts happiness for happinessLifeTime. It also releases every building that a
            // queued state targets, so the worker leaves its job before the "good" animation state
            // is inserted.
            if (happyIcon.isPaused)
            {
                happyIcon.Reset();
                happyIcon.Show();

                // обновляем состояние, если он работает
                hunger.hunger = 100;
                happiness.Cast(happinessLifeTime);
                var states = StateBehaviours;
                foreach (var item in states)
            {
                if (  item.Target != null)
                    {
                        var building = item.Target.GetComponent<BaseBuilding>();
                        if (building != null)
                            building.WorkedLeaved(this);

                    }
                }
                // The inserted state is a CustomAnimation with no target, whose argument is the
                // name of the "good" animation.
                InsertStateList(new List<ICharacter.BehaviourState>() { new ICharacter.BehaviourState(typeof(CustomAnimation), null, CharacterVars.Animations.good.ToString()) });
            }
        }
        else
        {
            happyIcon.Hide();
        }

        // голодный
        if (hunger.hunger < 1)
        {
            // Below 1 hunger the sad icon replaces the happy one; it is restarted only while
            // paused, so it is not reset every frame.
            if (sadIcon.isPaused)
            {
                happyIcon.Hide();
                sadIcon.Reset();
                sadIcon.Show();
            }
        }
        else
        {
            sadIcon.Hide();
        }
    }
}
