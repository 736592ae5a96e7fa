/*
 * Runs a charge-and-collect cycle. Update adds frame time to _manaTimer until it reaches manaTime,
 * then sets isReady. A click while ready hands the building's Product to the product store at the
 * building's position and restarts the charge. OnGUI shows a progress bar while charging and a
 * mark texture once ready, and isReady and _manaTimer are the state these methods share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Managenerator : BaseBuilding
{
    public float manaTime;
    public float _manaTimer;

    /// <summary>
    /// Stays true from the frame the charge completes until the next click; while it is true,
    /// _manaTimer stops advancing.
    /// </summary>
    private bool isReady;
    private float _manageneratorTimer;

    public Texture marktexture;
    public Vector4 rectMarktexture = new Vector4(0, 0, 10, 10);

    protected override void Start()
    {
        if (!SystemVars.Instance.BuildingList.Contains(this))
            SystemVars.Instance.BuildingList.Add(this);
        gameObject.ChangeLayer(Layer.Default);
        _manaTimer = 0;
        magicList = new List<AMagic>();
    }

    protected override void Update()
    {
        if (!isReady)
        {
            if (_manaTimer < manaTime)
                _manaTimer += Time.deltaTime;
            else
            {
                isReady = true;

                // The flag is set straight after the dialog is queued, so the hint is queued only
                // while the flag is still unset.
                if (!Finished.genclicktutorial)
                {
                    DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant, LocalizationVars.Instance.localizationStory.GetString("ids_tutorialgeneratorclick"), false));
                    Finished.genclicktutorial = true;
                }
            }
        }
    }

    protected override void MouseClick()
    {
        // A click while the building is still charging goes to the base building handling instead.
        if (isReady)
        {
            GameVars.Instance.products.AddProduct(new Products.ProductItem(Product.Type, Product.Amount), gameObject.transform.position);
            _manaTimer = 0;
            isReady = false;
        }
        else
            base.MouseClick();
    }

    protected override void MouseOver()
    {
        SystemVars.Instance.cursorActive = true;

        // With the god hand active, the cursor is still marked active but its type is left
        // unchanged.
        if (GameVars.Instance.isGodHand)
            return;

        if (isReady)
            SystemVars.Instance.cursorType = Cursor.CursorType.Work;
        else
            SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        if (!isReady)
        {
            Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 50);
            rect.height = 20;
            rect.y -= rect.height;
            // Gives the percent charged, e.g. _manaTimer 3 of manaTime 12 gives 25;
            // DrawProgressBar returns a delegate that is invoked at once.
            PopupGUI.DrawProgressBar(rect, (int)(_manaTimer / manaTime * 100), 0, 100)();
        }
        else
        {
            Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
            Rect markSize = rectMarktexture.CalculateRect();
            markSize.x = markSize.y = 0;
            // Places the mark against the building's top centre, using rectMarktexture.x and .y as
            // fractions of the mark's own size; with the default (0, 0), its left edge sits at the
            // centre and its top at rect.y.
            Rect toRect = new Rect(rect.x + rect.width / 2 - markSize.width * rectMarktexture.x, rect.y - markSize.height * rectMarktexture.y, markSize.width, markSize.height);
            GUI.DrawTexture(toRect, marktexture, ScaleMode.ScaleToFit);
        }
    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
    }

    protected override void BuildingLevelUp()
    {
        GameVars.Instance.products.manageneratorLvl = BuildingLevel;
    }
}
