/*
 * Runs a research building that learns one technology at a time. A click opens the laboratory
 * menu, and DrawLabGUI lists every shown, unlearned technology allowed at this level in a
 * two-column scroll grid. Clicking a block pays the price, stores it in CostProducts, sets
 * _technology, fixes WorkingTime at 30 and sets _payed. Workers are accepted and base.Update runs
 * only while _payed is set; otherwise every worker is released each frame. WorkingTimeElapsed
 * learns _technology and clears the research, while the cancel button in the menu refunds
 * CostProducts and clears it as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderBuilding_Laboratory : BaseBuilding
{
    /// <summary>
    /// Price of the research in progress, kept so the cancel button can refund it.
    /// </summary>
    public List<Products.ProductItem> CostProducts;

    public GUIStyle topButtonStyle;
    public GUIStyle topLabelsStyle;
    public Texture topTexture;

    public Texture mainBackTexture;
    public Texture backTexture;
    public GUISkin skinScrollBar;
    public GUIStyle blockUpTextStyle;
    public GUIStyle blockCenterTextStyle;
    public GUIStyle blockDownTextStyle;
    public Texture blockBackTexture;
    public GUIStyle closeButtonStyle;
    public Texture nonTexture;



    /// <summary>
    /// topBlock and iconsSize hold x, y, width and height (x, y, z, w) as fractions of the screen
    /// size.
    /// </summary>
    public Vector4 topBlock = new Vector4(0.38f,0.11f,0.17f,0.08f);
    public Vector4 iconsSize = new Vector4(0.3f, 0.065f, 0.07f, 0.13f);
    public float topRatio = 3;
    public float topLabelRatio = 2;

    /// <summary>
    /// perctMainBack is a fraction of the screen. The other perct blocks are fractions of the
    /// panel, except perctInnerBlock, which is a fraction of the back rectangle.
    /// </summary>
    public Vector4 perctMainBack = new Vector4(0.1f, 0.1f, 0.8f, 0.8f);
    public Vector4 perctTechText = new Vector4(0.15f, 0.19f, 0.235f, 0.04f);
    public Vector4 perctTechCurrentBlock = new Vector4(0.26f * 2, 0.13f, 0.1f, 0.1f);
    public Vector4 perctCrystalBlock = new Vector4(0.21f * 2, 0.18f, 0.1f, 0.05f);
    public Vector4 perctTechCurrentProgressBlock = new Vector4(0.31f * 2, 0.18f, 0.205f, 0.05f);
    public Vector4 perctBack = new Vector4(0.1f, 0.15f, 0.74f, 0.77f);
    public Vector4 perctInnerBlock = new Vector4(0.2f, 0.38f, 0.87f, 0.7f);
    public float scrollPadding = 0.96f;
    public float blockOuterPadding = 3;
    public Vector2 blockPadding = new Vector2(0.02f, 0.05f);
    public Vector4 perctCloseButton = new Vector4(0.73f, 1.07f, 0.1f, 0.07f);
    /// <summary>
    /// Fractions used inside each technology block: t is the title's share of the block height, c
    /// is the icon column's share of the width, and upL is the "need" label's share of the right
    /// column's height.
    /// </summary>
    public float t = 0.25f, c = 0.35f, upL = 0.2f;
    public float blockTopRatio = 2, blockCenterRatio = 2;

    /// <summary>
    /// The technology being researched; it is null when idle or after a cancel.
    /// </summary>
    public Technology.TechnologyItem _technology;

    public bool _payed;

    private Vector2 _scroll;


    public Texture2D hoverBtnTexture;

    protected override void Start()
    {
        base.Start();
        InGameGUI.activeObjects[2] = true;
        workersMaximum = 1;
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        // Without a paid research, an arriving worker gets an empty state list and is refused.
        if (_payed)
            return base.WorkerArrived(character);

        character.SetStateList(new List<ICharacter.BehaviourState>());
        return false;
    }

    protected override void Update()
    {
        if (_payed)
        {
            base.Update();

            foreach (BaseCharacter worker in WorkersList)
            {
                worker.CrossfadeAnimation(workAnimation);
            }
        }
        else
        {
            // Iterates over a copy, so the loop is unaffected if WorkedLeaved changes WorkersList.
            var workerList = new List<BaseCharacter>(WorkersList);
            foreach (BaseCharacter baseCharacter in workerList)
            {
                WorkedLeaved(baseCharacter);
                baseCharacter.SetStateList(new List<ICharacter.BehaviourState>());
            }
        }
    }

    protected override void OnGUI()
    {
        if (!BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Laboratory))
        {
            base.OnGUI();

            if (WorkersList.Count > 0)
            {
                Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
                rect.height = 20;
                rect.y -= rect.height;
                PopupGUI.DrawProgressBar(rect, (int)(workingTimeLapsed / WorkingTime * 100), 0, 100)();
            }
            else if (_payed)
            {
                Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
                Rect sizePadding = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;

                Rect toRect = new Rect(rect.x + rect.width / 2 - sizePadding.width / 2 + sizePadding.x, rect.y - sizePadding.height + sizePadding.y, sizePadding.width, sizePadding.height);
                GUI.DrawTexture(toRect, GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
            }
        }
        else
        {
            // While the game is paused, the whole lab menu is drawn disabled.
            GUI.enabled = !GamePause.isPause;
            DrawLabGUI();
        }
        GUI.enabled = true;
    }

    private void DrawLabGUI()
    {
        GUI.depth = 20;

        float width = Screen.width * perctMainBack.z;
        float height = Screen.height * perctMainBack.w;

        Rect groupRect = new Rect(Screen.width * perctMainBack.x, Screen.height * perctMainBack.y, width, height);
        // The panel rectangle is added to InGameGUI.NoActive once; the Contains check stops it
        // being re-added every frame.
        if (!InGameGUI.NoActive.Contains(groupRect)) InGameGUI.NoActive.Add(groupRect);
        GUI.BeginGroup(groupRect);
        GUI.Box(new Rect(0, 0, width, height), string.Empty, GUIStyle.none);
        GUI.DrawTexture(new Rect(0, 0, width, height), mainBackTexture);

        float backWidth = width * perctBack.z;
        Rect backRect = new Rect(width * perctBack.x, height * perctBack.y, backWidth, height * perctBack.w);
        GUI.DrawTexture(backRect, backTexture);


        var scrollArea = new Rect(backRect);
        // The inner content rectangle is measured from the back rectangle, and the visible scroll
        // rectangle keeps its origin but takes scrollPadding of the back width.
        scrollArea = new Rect(
            backRect.width * perctInnerBlock.x,
            backRect.height * perctInnerBlock.y,
            backRect.width * perctInnerBlock.z,
            backRect.height * perctInnerBlock.w
            );
        Rect scroll = new Rect(scrollArea);

        scroll.width = backRect.width*scrollPadding;
        var skin = GUI.skin;
        GUI.skin = skinScrollBar;

        var technologies = new List<Technology.TechnologyItem>();
        // Skips a technology that is hidden, already learned, above this building's level, or
        // whose needTech is unlearned (unless showIfNeedTechNotLearned is set).
        foreach (Technology.TechnologyItem item in GameVars.Instance.technology.technologyItems.Values)
        {
            if (!item.show)
                continue;

            if (GameVars.Instance.technology.IsLearned(item.type))
                continue;

            if (!item.showIfNeedTechNotLearned)
                if (!GameVars.Instance.technology.IsLearned(item.needTech))
                    continue;

            if (item.neededLvl>BuildingLevel)
                continue;

            technologies.Add(item);
        }

        // Content height is one row per pair of blocks, each row being a fifth of the width plus
        // padding. For example, 5 technologies at width 500 with padding 3 give 3 rows of 103,
        // which is 309.
        scrollArea.height = (Mathf.Ceil(technologies.Count / 2f)) * ((scrollArea.width / 5f) + blockOuterPadding);

        // Each block is half the content width minus padding wide and a fifth of the width tall,
        // e.g. 247 by 100 at width 500.
        Rect r = new Rect(0, 0, scrollArea.width / 2 - blockOuterPadding, scrollArea.width / 5);
        _scroll = GUI.BeginScrollView(scroll, _scroll, scrollArea);
        GUI.BeginGroup(scrollArea);
        // r moves right for the second block of a pair and back after each row. With an odd count,
        // the last row holds a single block in the left column.
        for (int i = 0; i < technologies.Count; i += 2)
        {
            var technology = technologies[i];
            DrawTechBlock(r, technology);

            if (i + 1 < technologies.Count)
            {
                technology = technologies[i + 1];

                r.x += r.width + blockOuterPadding;
                DrawTechBlock(r, technology);
            }

            r.x -= r.width + blockOuterPadding;
            r.y += r.height + blockOuterPadding;

        }
        GUI.EndGroup();
        GUI.EndScrollView();
        GUI.skin = skin;


        Rect techTextRect = new Rect(width * perctTechText.x, height * perctTechText.y, width * perctTechText.z, height * perctTechText.w);
        // Font size is the smaller side over topLabelRatio, e.g. a 40-pixel-high label with ratio
        // 2 gets size 20.
        topLabelsStyle.fontSize = Mathf.RoundToInt(Mathf.Min(techTextRect.width, techTextRect.height) / topLabelRatio);
        GUI.Label(techTextRect, LocalizationVars.Instance.localizationStrings.GetString("ids_technology"), topLabelsStyle);


        Rect crystalBlock = new Rect(width * perctCrystalBlock.x, height * perctCrystalBlock.y, width * perctCrystalBlock.z, height * perctCrystalBlock.w);
        topLabelsStyle.fontSize = Mathf.RoundToInt(Mathf.Min(crystalBlock.width, crystalBlock.height) / topLabelRatio);
        GUI.Label(crystalBlock, new GUIContent(" x" + GameVars.Instance.products.GetProductCount(Products.ProductTypes.Crystals), GameVars.Instance.products.getTexture(Products.ProductTypes.Crystals), Products.GetLocalizationString(Products.ProductTypes.Crystals)), topLabelsStyle);

        // Shows the running research. Clicking its icon refunds CostProducts, clears the
        // technology and product, and resets progress.
        if (_payed && _technology != null)
        {
            Rect techCurrentBlock = new Rect(width * perctTechCurrentBlock.x, height * perctTechCurrentBlock.y, width * perctTechCurrentBlock.z, height * perctTechCurrentBlock.w);
            GUI.Box(techCurrentBlock, new GUIContent(_technology.icon, LocalizationVars.Instance.localizationStrings.GetString("ids_cancel")), GUIStyle.none);
            if (GUI.Button(techCurrentBlock, string.Empty, GUIStyle.none))
            {
                GameVars.Instance.products.AddProduct(CostProducts);
                _technology = null;
                Product = new Products.ProductItem();

                workingTimeLapsed = 0;
                _payed = false;
            }

            Rect techCurrentProgressBlock = new Rect(width * perctTechCurrentProgressBlock.x, height * perctTechCurrentProgressBlock.y, width * perctTechCurrentProgressBlock.z, height * perctTechCurrentProgressBlock.w);
            PopupGUI.DrawProgressBar(techCurrentProgressBlock, (int)(workingTimeLapsed / WorkingTime * 100), 0, 100)();
        }


        GUI.EndGroup();

        // These are computed from the panel width and height, but are drawn in screen coordinates
        // because the group has ended.
        Rect closeButton = new Rect(width * perctCloseButton.x, height * perctCloseButton.y, width * perctCloseButton.z, height * perctCloseButton.w);
        closeButtonStyle.fontSize = Mathf.RoundToInt(closeButton.height / 2);
        string localizationString = LocalizationVars.Instance.localizationStrings.GetString("ids_close");
        // Width follows the text length, e.g. height 40 gives font size 20, and a 5-character
        // string gets width 100.
        closeButton.width = closeButtonStyle.fontSize * (localizationString).Length;
        if (GUI.Button(closeButton, localizationString, closeButtonStyle))
            BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Laboratory);

        //top
        float topX = Screen.width * topBlock.x;
        float topY = Screen.height * topBlock.y;

        float topWidth = Screen.width * topBlock.z;
        float topHeight = Screen.height * topBlock.w;
        Rect topButton = new Rect(topX, topY, topWidth, topHeight);
        topButtonStyle.fontSize = Mathf.RoundToInt(Mathf.Min(topButton.width, topButton.height) / topRatio);
        // The click result is not used, so this button serves only as a styled title.
        GUI.Button(topButton, LocalizationVars.Instance.localizationStrings.GetString("ids_laboratory"), topButtonStyle);

        float iconsX = Screen.width * iconsSize.x;
        float iconsY = Screen.height * iconsSize.y;
        float iconsWidth = Screen.width * iconsSize.z;
        float iconsHeight = Screen.height * iconsSize.w;
        GUI.DrawTexture(new Rect(iconsX, iconsY, iconsWidth, iconsHeight), topTexture);


        // Publishes the tooltip of whatever content the pointer is over this frame, or an empty
        // string.
        TooltipGUI.tooltipString.mainGUI = !string.IsNullOrEmpty(GUI.tooltip) ? GUI.tooltip : string.Empty;
    }


    private void DrawTechBlock(Rect rect, Technology.TechnologyItem technologyItem)
    {
        // An invisible label spans the whole block to carry the tooltip; each ", " in it becomes a
        // line break.
        GUIContent tooltip = new GUIContent(string.Empty, LocalizationVars.Instance.localizationStrings.GetString("ids_tech" + technologyItem.type + "tooltip").Replace(", ", ",\n"));
        GUI.Label(rect, tooltip, new GUIStyle());

        GUI.DrawTexture(rect, blockBackTexture);

        Rect blockInnerRect = new Rect(rect);
        // Padding is a share of the block size on every side, e.g. width 247 with 0.02 gives about
        // 4.9 pixels each side.
        float paddingX = rect.width * blockPadding.x;
        float paddingY = rect.height * blockPadding.y;
        blockInnerRect.x += paddingX;
        blockInnerRect.y += paddingY;
        blockInnerRect.width -= paddingX*2;
        blockInnerRect.height -= paddingY * 2;

        GUI.BeginGroup(blockInnerRect);

        // Disables the block while paused, while a research is paid, or while its needTech is
        // unlearned.
        GUI.enabled = !GamePause.isPause && !_payed && GameVars.Instance.technology.IsLearned(technologyItem.needTech);

        // Inside the group, coordinates are relative, so the origin is reset before the layout
        // below.
        blockInnerRect.x = 0;
        blockInnerRect.y = 0;


        Rect up = new Rect(blockInnerRect);
        up.height = blockInnerRect.height * t;
        blockUpTextStyle.fontSize = Mathf.RoundToInt(Mathf.Min(up.width, up.height) / blockTopRatio);
        GUI.Label(up, Technology.GetLocalizationString(technologyItem.type), blockUpTextStyle);

        Rect left = new Rect(blockInnerRect);
        left.y += up.height;
        left.height -= up.height;
        left.width *= c;
        GUI.Box(left, technologyItem.icon ?? nonTexture, GUIStyle.none);

        Rect down = new Rect(blockInnerRect);
        down.y += up.height;
        down.x += left.width;
        down.width -= left.width;
        down.height -= up.height;

        Rect downCenter = new Rect(down);
        // down keeps only the upL share for the "need" label, and downCenter takes the height left
        // below it.
        down.height = down.height * upL;
        blockCenterTextStyle.fontSize = Mathf.RoundToInt(Mathf.Min(down.width, down.height) / blockCenterRatio);
        GUI.Label(down, LocalizationVars.Instance.localizationStrings.GetString("ids_need"), blockCenterTextStyle);


        downCenter.y += down.height;
        downCenter.height -= down.height;

        
        GUIContent need= new GUIContent();
        // Shows the missing prerequisite if there is one; otherwise shows the first price entry
        // only, with its amount.
        if (!GameVars.Instance.technology.IsLearned(technologyItem.needTech))
        {
            need.image = GameVars.Instance.technology.technologyItems[technologyItem.needTech].icon;
            need.tooltip = Technology.GetLocalizationString(technologyItem.needTech);
        }
        else
        {
            need.image = GameVars.Instance.products.getTexture(technologyItem.price[0].Type);
            need.tooltip = Products.GetLocalizationString(technologyItem.price[0].Type);
            need.text = " x" + technologyItem.price[0].Amount;
        }
        
        // Caps the need line at 50 pixels high.
        downCenter.height = Mathf.Min(50, downCenter.height);

        Color textColor = blockDownTextStyle.normal.textColor;

        // Turns the text red when stock of the first price item is below its amount. The original
        // colour is restored after the label because the style is shared by all blocks.
        if (GameVars.Instance.products.GetProductCount(technologyItem.price[0].Type) < technologyItem.price[0].Amount)
            blockDownTextStyle.normal.textColor = Color.red;
        GUI.Label(downCenter, need, blockDownTextStyle);
        blockDownTextStyle.normal.textColor = textColor;

        GUI.EndGroup();



        // A borderless button over the whole block shows hoverBtnTexture on hover and starts
        // research on click.
        if (GUI.Button(rect, string.Empty, new GUIStyle(){hover = new GUIStyleState(){background = hoverBtnTexture}}))
        {
            CostProducts = technologyItem.price;
            if (!_payed)
            {
                // Research starts only if RemoveProducts takes the full price; otherwise a message
                // lists the cost.
                if (GameVars.Instance.products.RemoveProducts(CostProducts))
                {
                    _technology = technologyItem;
                    Product = new Products.ProductItem();
                    WorkingTime = 30;
                    _payed = true;
                }
                else
                {
                    MessageSystem.AddMessage(Name, CostProducts);
                }
            }
        }


        // Restores the enabled state changed above, so later blocks and controls are affected only
        // by the pause.
        GUI.enabled = !GamePause.isPause;
    }

    protected override void MouseOver()
    {
        base.MouseOver();
        TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + Name) + new string('★', BuildingLevel);
        if(_technology!=null)
            TooltipGUI.tooltipString.buildings += string.Format("\n" + LocalizationVars.Instance.localizationStrings.GetString("ids_learning") + " {0}", Technology.GetLocalizationString(_technology.type));
    }

    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
        // Learns the stored technology, then clears the research and its progress so a new one can
        // be chosen.
        GameVars.Instance.technology.LearnTechnology(_technology.type);

        _technology = null;
        _payed = false;
        workingTimeLapsed = 0;
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
    }

    protected override void MouseClick()
    {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Laboratory);
    }
}
