/*
 * Runs a trade post where the player builds one order in an immediate-mode GUI window and sends it
 * to the shared Economic trade system. The left list shows goods in stock that can be added to a
 * sell list. The right list offers ghosts, crystals and unlearned artifacts to buy. The centre
 * block shows both sides of the order in two columns of five rows, with plus, minus and clear
 * controls and the running gold balance. The order lives in _sellDic, _artifactItems, _ghosts and
 * _crystals. All three draw methods read and change these fields, and ClearGUI empties them when
 * the building is clicked and after a trade starts. The Trade button passes the order to
 * Economic.TradeBegin. Update then advances workingTimeLapsed while Economic.trades is not empty.
 * When the timer reaches WorkingTime, WorkingTimeElapsed ends the trade and loads the start time
 * of the next queued trade from _nextTrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderBuilding_TradePost : BaseBuilding
{
    #region Public Fields

    public Texture titleIcon;
    public string titleName = "ids_tradepost";
    public GUIStyle topButtonStyle;
    /// <summary>
    /// Title rect as fractions of the screen: x, y, width, height. On 1920x1080 this gives about
    /// 729.6, 118.8, 326.4, 86.4.
    /// </summary>
    public Vector4 topBlock = new Vector4(0.38f, 0.11f, 0.17f, 0.08f);
    /// <summary>
    /// Only x, y and w are read. The icon height is Screen.height times w, and the width is that
    /// height times 1.478.
    /// </summary>
    public Vector4 iconsSize = new Vector4(0.3f, 0.065f, 0.07f, 0.13f);
    /// <summary>
    /// The title font size is the smaller title side divided by this value. With the 1920x1080
    /// title above, min(326.4, 86.4)/3 = 28.8, which rounds to 29.
    /// </summary>
    public float topRatio = 3f;

    /// <summary>
    /// Artifacts already learned are skipped when drawn. The price of each artifact comes from
    /// GameVars artifact data, not from this list.
    /// </summary>
    public List<Artifacts.ArtifactTypes> artifactsToSale; // Эдиторно задаем список артефактов для трейдпоста, которые можно скупить за золото.
    public Texture mainBackTexture;
    /// <summary>
    /// The window rect as fractions of the screen. The centre block also uses x and y to turn its
    /// group-local arrow rects back into screen space for the mouse hit tests.
    /// </summary>
    public Vector4 perctMainBack = new Vector4(0.1f, 0.1f, 0.8f, 0.8f);

    public Texture backLeftTexture;
    /// <summary>
    /// Left, centre and right block rects are fractions of the window size, not of the screen.
    /// </summary>
    public Vector4 perctBackLeft = new Vector4(0.05f, 0.15f, 0.25f, 0.73f);

    public Texture backCenterTexture;
    public Vector4 perctBackCenter = new Vector4(0.3f, 0.1f, 0.4f, 0.78f);

    public Texture backRightTexture;
    public Vector4 perctBackRight = new Vector4(0.7f, 0.15f, 0.25f, 0.73f);

    /// <summary>
    /// Fraction trimmed from each side of a block before its content group. A 400x300 block with
    /// 0.1 becomes x+40, y+30 and 320x240.
    /// </summary>
    public float paddingInBlocks = 0.1f;
    public float paddingBwButtons = 1.5f; // Отступ между кнопками в левом блоке.

    public GUISkin skinScrollBar;

    public GUIStyle sellButtonsStyle;
    /// <summary>
    /// Rows in the left and right lists are twice this tall. DrawCenterBlock overwrites it every
    /// frame, and DrawLeftBlock runs before it in OnGUI, so the inspector value only shapes the
    /// left list on the first open frame.
    /// </summary>
    public float sellButtonSize = 32f;

    public GUIStyle sellButtonPlus;
    public GUIStyle sellButtonMinus;
    /// <summary>
    /// Overwritten each frame by DrawCenterBlock, capped at 32.
    /// </summary>
    public float arrowButtonSize = 32f;

    public Texture productBlockBack; // Задний фон плашки товара
    public GUIStyle productBlockTextStyle;
    public GUIStyle productBlockTextStyle2;

    public int productBlockPadding = 5;

    public Texture centerTradeCab;
    /// <summary>
    /// Both the position and the size of the centre block are multiplied by these values to get the
    /// header rect. The header's bottom edge becomes the top of the two order columns.
    /// </summary>
    public Vector4 perctCenterTradeCab = new Vector4(0f, 0f, 0.1f, 0.1f);

    public Texture centerLine;

    public GUIStyle centerGoldCountStyle;

    public float centerBlocksPadding = 2f;

    public GUIStyle clearStyleButton;
    /// <summary>
    /// Overwritten each frame by DrawCenterBlock, capped at 24.
    /// </summary>
    public float clearButtonSize = 32f;

    public GUIStyle tradeButtonStyle;
    /// <summary>
    /// Sets the y position and the base size of the Trade button. Its width is then recomputed from
    /// the label length, and x is placed left of the window centre.
    /// </summary>
    public Vector4 perctTradeButton = new Vector4(0.4f, 0.8f, 0.1f, 0.2f);

    public GUIStyle closeButtonStyle;
    /// <summary>
    /// Same use for the Close button, which is placed right of the window centre.
    /// </summary>
    public Vector4 perctCloseButton = new Vector4(0.6f, 0.8f, 0.1f, 0.1f);

    public float numRatio = 1.3f;

    #endregion Public Fields

    #region Private Fields

    /// <summary>
    /// Built once in Start from the keys of Economic.ProductToGold. DrawLeftBlock filters it each
    /// frame to the items the player has in stock.
    /// </summary>
    private Dictionary<Enum, GUIContent> _tradeItemButtons;
    /// <summary>
    /// Goods to sell, mapped to their amounts. Rows are shown by enumeration index, and the left
    /// list stops adding once the dictionary holds five entries, matching the five rows of the
    /// centre column.
    /// </summary>
    private Dictionary<Enum, int> _sellDic = new Dictionary<Enum, int>();
    /// <summary>
    /// Artifacts to buy. Ghost and crystal rows each take one of the same five centre rows, so the
    /// right list caps artifacts at 5 minus those rows.
    /// </summary>
    private List<Artifacts.ArtifactTypes> _artifactItems = new List<Artifacts.ArtifactTypes>();
    /// <summary>
    /// Each value becomes the starting workingTimeLapsed of a later trade. With WorkingTime 10 and
    /// a second trade ordered at lapsed 3, the queue gets 7. When the first trade ends, the timer
    /// resumes at 7, so the second trade finishes 3 seconds later.
    /// </summary>
    private Queue<float> _nextTrade;

    private Enum _selectedItem; // Выбранный товар в левом блоке на продажу.
    /// <summary>
    /// Zero means the ghost or crystal row is not shown in the centre right column, and the right
    /// list may offer it again.
    /// </summary>
    private int _ghosts, _crystals; // Количество призраков, кристаллов на продажу

    private Vector2 _scroll; // Вектор полоски прокрутки
    private Vector2 _scroll0; // То же, левый блок
    private Vector2 _scrollRightBlock; // То же, правый блок

    /// <summary>
    /// Seconds before the drawn plus and minus arrows accept another press.
    /// Input.GetMouseButtonDown stays true for the whole frame, while OnGUI runs several times per
    /// frame, so without this one press could count more than once.
    /// </summary>
    private float clickCooldown = 0.1f;

    #endregion Private Fields

    #region Protected Methods

    /// <summary>
    /// The tooltip shows the localized building name followed by one star per level, so level 3
    /// gives three stars.
    /// </summary>
    protected override void MouseOver()
    {
        base.MouseOver();
        TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + Name) +
                                             new string('★', BuildingLevel);

        SystemVars.Instance.cursorActive = true;

        // In god hand mode the cursor is marked active, but its type is left as it was.
        if (GameVars.Instance.isGodHand) return;
        SystemVars.Instance.cursorType = Cursor.CursorType.Work;
    }

    /// <summary>
    /// Each click starts the menu with an empty order.
    /// </summary>
    protected override void MouseClick()
    {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Trade);

        ClearGUI();
    }

    /// <summary>
    /// With the trade menu closed, only the base building GUI and a progress bar are drawn. With it
    /// open, the full window is drawn, then the Trade and Close buttons, and then the title.
    /// </summary>
    protected override void OnGUI()
    {
        if (!BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Trade))
        {
            // Если не открыто меню выбор товаров, то описуем только прогресс бар
            base.OnGUI();

            // Draw the working timer like PopupGUI does.
            if (workingTimeLapsed > 0)
            {
                // The bar is 20 px tall and sits just above the building's screen rect. Its
                // percent is the share of WorkingTime lapsed, so 4.5 of 10 seconds gives 45.
                Rect tr = GameObjectToScreenPoint.GetRectangle(gameObject, 0f);
                tr.height = 20;
                tr.y -= tr.height;
                // DrawProgressBar returns a delegate, and the trailing call runs it at once.
                PopupGUI.DrawProgressBar(tr,
                    (int) ((workingTimeLapsed/WorkingTime)*100),
                    0, 100)();
            }
        }
        else
        {
            GUI.depth = 20;

            // Готовим базовый родительский блок для отрисовки меню выбора трейдинга
            Rect re = new Rect(0, 0, Screen.width, Screen.height);

            // Основной фоновый блок
            float topMenuPosX = Screen.width*perctMainBack.z;
            float topMenuPosY = Screen.height*perctMainBack.w;

            Rect window = new Rect(Screen.width*perctMainBack.x, Screen.height*perctMainBack.y, topMenuPosX, topMenuPosY);
            // The Contains check adds the window only once instead of every frame.
            if (!InGameGUI.NoActive.Contains(window)) InGameGUI.NoActive.Add(window);
            // Every rect inside this group is relative to the window's top-left corner.
            GUI.BeginGroup(window);

            GUI.Box(new Rect(0, 0, topMenuPosX, topMenuPosY), string.Empty, GUIStyle.none);
            GUI.DrawTexture(new Rect(0, 0, topMenuPosX, topMenuPosY), mainBackTexture); // Фон

            // The left block draws before the centre block, so it uses the button sizes the centre
            // block computed on the previous frame.
            DrawLeftBlock(topMenuPosX, topMenuPosY);

            DrawCenterBlock(topMenuPosX, topMenuPosY);

            DrawRightBlock(topMenuPosX, topMenuPosY);

            // Отображаем тултипы, если они есть
            TooltipGUI.tooltipString.mainGUI = !string.IsNullOrEmpty(GUI.tooltip) ? GUI.tooltip : string.Empty;

            // Доступность кнопки Трейд
            GUI.enabled = (GameVars.Instance.products.GetProductCount(Products.ProductTypes.Gold) + Economic.CalcGold(
                               _sellDic, _artifactItems, _ghosts, _crystals) >= 0) && Economic.trades.Count < 1;
            // It also needs a non-empty order. The sum counts each artifact, each ghost, each
            // crystal and each sell entry.
            GUI.enabled = GUI.enabled && _artifactItems.Count + _crystals + _ghosts + _sellDic.Count > 0;

            string localized = LocalizationVars.Instance.localizationStrings.GetString("ids_tradeButton");
            
            // Готовим блок под ректанглы кнопок трейда и закрытия меню
            Rect reb = new Rect(topMenuPosX*perctTradeButton.x, topMenuPosY*perctTradeButton.y, // Позиция
                                topMenuPosX*perctTradeButton.z, topMenuPosY*perctTradeButton.w); // Размер
            // The font size is half the smaller side. The width is one font-size per character,
            // and x puts the right edge 2.5% of the window left of centre. In a 1536x864 window
            // this gives a 153.6x172.8 rect and font 77. A 5-character label then gets width 385
            // and x = 768 - 385 - 38.4 = 344.6.
            int fs = Mathf.RoundToInt(Mathf.Min(reb.width, reb.height)/2);
            tradeButtonStyle.fontSize = fs;
            reb.width = localized.Length*fs;
            reb.x = topMenuPosX/2 - reb.width - topMenuPosX*0.025f;

            if (GUI.Button(reb, localized, tradeButtonStyle))
            {
                Economic.TradeBegin(_sellDic, _artifactItems, _ghosts, _crystals);
                // A new entry is queued only when TradeBegin left more than one trade in
                // Economic.trades. Update starts the timer for the first trade.
                if (Economic.trades.Count > 1) // При стартовой торговле прогресбар и без того показывается!
                    _nextTrade.Enqueue(WorkingTime - workingTimeLapsed);
                // Empties the order so the window is ready for the next one.
                ClearGUI();
            }

            // Re-enabled here so the Close button is clickable whatever the Trade button's state.
            GUI.enabled = true;

            localized = LocalizationVars.Instance.localizationStrings.GetString("ids_close");

            reb = new Rect(topMenuPosX * perctCloseButton.x, topMenuPosY * perctCloseButton.y, // Позиция
                                topMenuPosX*perctCloseButton.z, topMenuPosY*perctCloseButton.w); // Размер
            fs = Mathf.RoundToInt(Mathf.Min(reb.width, reb.height)/2);
            closeButtonStyle.fontSize = fs;
            reb.width = localized.Length*fs;
            // Mirrors the Trade button: the left edge sits 2.5% of the window right of centre.
            reb.x = topMenuPosX/2 + topMenuPosX*0.025f;

            if (GUI.Button(reb, localized, closeButtonStyle))
            {
                // Only the ghost and crystal counts are reset here. The sell dictionary and
                // artifact list stay until the next building click or trade.
                _ghosts = _crystals = 0; // Очистим количества призраков и кристаллов.
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Trade);
            }

            // Title
            float titleX = Screen.width*topBlock.x;
            float titleY = Screen.height*topBlock.y;
            float titleWidth = Screen.width*topBlock.z;
            float titleHeigth = Screen.height*topBlock.w;

            Rect titleRect = new Rect(titleX, titleY, titleWidth, titleHeigth);

            fs = Mathf.RoundToInt(Mathf.Min(titleRect.width, titleRect.height)/topRatio);
            topButtonStyle.fontSize = fs;

            // Drawn as a button for its style. The click result is ignored.
            GUI.Button(titleRect, LocalizationVars.Instance.localizationStrings.GetString(titleName), topButtonStyle);

            // title icon
            float iconsX = Screen.width*iconsSize.x;
            float iconsY = Screen.height*iconsSize.y;
            float iconsHeigth = Screen.height*iconsSize.w;
            // Keeps the icon's aspect ratio from its height.
            float iconsWidth = iconsHeigth*1.478f; // Картинка 600х406

            GUI.DrawTexture(new Rect(iconsX, iconsY, iconsWidth, iconsHeigth), titleIcon);
            // Конец отрисовки меню на весь экран

            GUI.EndGroup();
        }

        // Left enabled for whatever GUI draws next this frame.
        GUI.enabled = true;

        // While the menu is open, the building tooltip takes GUI.tooltip. That holds the tooltip
        // of the hovered control, such as the product tiles' hidden labels.
        if (BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Trade))
            TooltipGUI.tooltipString.buildings = GUI.tooltip;
    }

    /// <summary>
    /// Draws the purchase list inside a scroll view: one ghost row, one crystal row, then one row
    /// per unlearned artifact. Each row is a product tile with an invisible full-size button on
    /// top, and clicking the button adds that item to the order.
    /// </summary>
    private void DrawRightBlock(float w, float h)
    {
        float rbw = w * perctBackRight.z;
        float rbh = h * perctBackRight.w;

        Rect rbr =
            new Rect(new Rect(w * perctBackRight.x, h * perctBackRight.y, // Позиция
                              rbw, rbh));            // Размер 

        GUI.DrawTexture(rbr, backRightTexture); // Задний фон

        rbr.x += rbr.width * paddingInBlocks;
        rbr.y += rbr.height * paddingInBlocks;
        rbr.width -= rbr.width * paddingInBlocks * 2;
        rbr.height -= rbr.height * paddingInBlocks * 2;

        GUI.BeginGroup(rbr);

        GUISkin savedSkin = GUI.skin;
        GUI.skin = skinScrollBar;

        // The content width leaves room for the scrollbar's fixed width. The height reserves a
        // 2*sellButtonSize row for every artifact in artifactsToSale plus the ghost and crystal
        // rows, including learned artifacts that are skipped.
        Rect content = new Rect(0, 0,
            (rbr.width - skinScrollBar.verticalScrollbar.fixedWidth),
            sellButtonSize*2.0f*(artifactsToSale.Count + 2));

        _scrollRightBlock =
            GUI.BeginScrollView(new Rect(0, 0, rbr.width, rbr.height), _scrollRightBlock, content);
        // одна кнопка 64px = 2* 32px кнопка на продажу

        content.height = sellButtonSize*2.0f;

        bool wasEnabled = GUI.enabled;

        // The ghost row is enabled only when all of these hold: idle; a free slot (artifacts plus
        // a crystal slot under 5); no ghosts chosen yet, since more are added by the centre plus
        // arrow; and room in the village. With 8 characters, 0 ghosts, 1 spawning and population
        // 10, 9 < 10 enables it.
        GUI.enabled = workingTimeLapsed <= 0f // Не в работе,
                      && _artifactItems.Count + (_crystals > 0 ? 1 : 0) < 5 &&
                      _ghosts <= 0 // В одном заказе только определённое число товаров
                      && SystemVars.Instance.CharacterList.Count + _ghosts +
                      GameObjectsDictionaryLinks.Links.CharsSpawnAmount < GameVars.Instance.population;
        // И есть место для новых гномов в деревне
        OnGUIProductBlock(content, Products.ProductTypes.Population, 1,
            Economic.GhostPrice, false);
        // The button is drawn after the tile with empty text, so the whole tile acts as the click
        // area.
        if (GUI.Button(content, string.Empty, productBlockTextStyle))
            _ghosts++;
        GUI.enabled = wasEnabled;

        content.y += content.height;
        // Crystals follow the same slot rule, counting the ghost slot instead. They are offered
        // only while none are chosen and below the product maximum.
        GUI.enabled = workingTimeLapsed <= 0f // Не в работе,
                      && _artifactItems.Count + (_ghosts > 0 ? 1 : 0) < 5 &&
                      _crystals <= 0; // В одном заказе только определённое число товаров
        if (GUI.enabled)
        {
            GUI.enabled = _crystals < GameVars.Instance.products.GetProductMaximum();
        }
        OnGUIProductBlock(content, Products.ProductTypes.Crystals, 1, Economic.CrystalPrice,
            false);
        if (GUI.Button(content, string.Empty, productBlockTextStyle))
            _crystals++;
        GUI.enabled = wasEnabled;

        foreach (var item in artifactsToSale)
        {
            // Learned artifacts are skipped, and the row position moves down only for rows that
            // are drawn.
            if (GameVars.Instance.artifacts.IsLearned(item)) continue;

            content.y += content.height;
            wasEnabled = GUI.enabled;

            // An artifact is enabled while idle and not yet chosen, and only while fewer than 5
            // minus the used ghost and crystal slots are chosen. With both ghosts and crystals
            // chosen, at most 3 artifacts fit.
            GUI.enabled = workingTimeLapsed <= 0f // Не в работе,
                          && !_artifactItems.Contains(item) && _artifactItems.Count < 5 - (_ghosts > 0 ? 1 : 0) - (_crystals > 0 ? 1 : 0);

            // The count shows 0 once the artifact is in the order and 1 before that.
            OnGUIProductBlock(content, item, (_artifactItems.Contains(item)) ? 0 : 1,
                GameVars.Instance.artifacts.artifactItems[item].price, false);
            if (GUI.Button(content, string.Empty, productBlockTextStyle))
                _artifactItems.Add(item);
            GUI.enabled = wasEnabled;
        }

        GUI.EndScrollView();

        // The skin is restored after the scroll view closes, so the scrollbar skin does not leak
        // into later GUI.
        GUI.skin = savedSkin;

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws one product tile: background, a hidden tooltip label, a large icon, a gold icon with
    /// the price below, and "X" with the count above. A null product draws only the background,
    /// which is how empty centre rows look. GUI.enabled is greyed while the timer runs and is
    /// restored at the end.
    /// </summary>
    private void OnGUIProductBlock(Rect rect, Enum product, int number, int customGold, bool multiplyCountGold)
    {
        bool forDrawEnabled = GUI.enabled;
        GUI.enabled = forDrawEnabled && workingTimeLapsed <= 0f; // Если ждем, то блоки продуктов тоже делаем серыми

        // Основу под блок продукта рисуем, кнопки поверх рисуем в другом месте
        GUI.DrawTexture(rect, productBlockBack);

        if (product != null)
        {
            // Тултип блока: название и описание товара
            GUIContent tooltipContent = new GUIContent();
            // Tooltip keys are built per enum type. Workshop and souvenir keys include the numeric
            // value before the name, so an item with value 3 named Foo looks up "ids_workshop3Foo"
            // and "ids_workshop3Footooltip".
            if (product is Products.ProductTypes)
            {
                tooltipContent = new GUIContent(string.Empty,
                    LocalizationVars.Instance.localizationStrings.GetString("ids_Product" + product) + "\n" +
                    LocalizationVars.Instance.localizationStrings.GetString("ids_Product" + product + "tooltip"));
            }
            if (product is WorkshopProducts.WorkshopProductItem)
            {
                tooltipContent = new GUIContent(string.Empty,
                    LocalizationVars.Instance.localizationStrings.GetString(
                        "ids_workshop" + (int) (WorkshopProducts.WorkshopProductItem) product + product) + "\n" +
                    LocalizationVars.Instance.localizationStrings.GetString(
                        "ids_workshop" + (int) (WorkshopProducts.WorkshopProductItem) product + product + "tooltip"));
            }
            if (product is Souvenir.SouvenirItem)
            {
                tooltipContent = new GUIContent(string.Empty,
                    LocalizationVars.Instance.localizationStrings.GetString(
                        "ids_souvenir" + (int) (Souvenir.SouvenirItem) product + product) + "\n" +
                    LocalizationVars.Instance.localizationStrings.GetString(
                        "ids_souvenir" + (int) (Souvenir.SouvenirItem) product + product + "tooltip"));
            }
            if (product is Artifacts.ArtifactTypes)
            {
                tooltipContent = new GUIContent(string.Empty,
                    LocalizationVars.Instance.localizationStrings.GetString("ids_artifact" + product) + "\n" +
                    LocalizationVars.Instance.localizationStrings.GetString("ids_artifact" + product + "tooltip"));
            }

            // The empty text and plain style draw nothing. The label only exists to carry the
            // tooltip.
            GUI.Label(rect, tooltipContent, new GUIStyle());

            // The price from Economic.ProductToGold overrides customGold when the product has an
            // entry. With ProductToGold 5, number 4 and multiplyCountGold set, the tile shows 20.
            // The left list passes false and so shows the unit price.
            int gold = customGold;

            if (Economic.ProductToGold.ContainsKey(product))
            {
                gold = Economic.ProductToGold[product];
            }

            if (multiplyCountGold)
            {
                gold *= number;
            }

            // The layout reserves the width of three characters for the price and count text.
            int xCount = 3; // Количество знаков текста в блоке

            // Готовим размеры иконки и текста, выбирая минимальный из высоты и ширины
            float squareSizeHeigth =
                Mathf.Min(
                    (rect.height)/1.8f,
                    rect.width/4); // Иконка занимает 1/4 длины

            float squareSizeText = Mathf.Min(
                (rect.height)/3,
                rect.width/4);

            float xStep = (rect.width - (squareSizeHeigth + squareSizeText*xCount))/4;

            // Делаем большую иконку товара
            Rect rectIcon = new Rect(rect.x + rect.width/2 - (squareSizeHeigth + squareSizeText*xCount + xStep*2)/2, // Длина полного блока в круглых скобках - иконка и 3 знака.
                rect.y + rect.height/2 - squareSizeHeigth/2,
                squareSizeHeigth, squareSizeHeigth);
            var textStyle = new GUIStyle();
            textStyle.fontSize = (int) squareSizeText;

            if (getItemGUIContent(product).image != null)
            {
                GUI.DrawTexture(rectIcon, getItemGUIContent(product).image,
                    ScaleMode.ScaleAndCrop);
            }

            // The lower line, at three quarters of the height, holds the gold icon and price. The
            // upper line, at a quarter, holds "X" and the count. Both columns share these two y
            // values, so the lines line up.
            float tempY = rect.y + rect.height*0.75f - squareSizeText/2;
            float tempYnum = rect.y + rect.height/4f - squareSizeText/2; // Так полоски на одном уровне у золота и количества

            // Иконка золота
            rectIcon = new Rect(rectIcon.x + xStep + squareSizeHeigth, tempY,
                squareSizeText, squareSizeText);
            GUI.DrawTexture(rectIcon,
                GameVars.Instance.products.getTexture(Products.ProductTypes.Gold),
                ScaleMode.ScaleAndCrop);

            rectIcon.y = tempYnum;

            // Иконка знака умножения
            GUI.Label(rectIcon, "X", textStyle);

            // Цена продукта в золоте интовая
            rectIcon = new Rect(rectIcon.x + xStep + squareSizeText, tempY,
                squareSizeText*3, squareSizeText);
            GUI.Label(rectIcon, gold.ToString(), textStyle);

            rectIcon.y = tempYnum;

            // Количество продуктов
            GUI.Label(rectIcon, number.ToString(), textStyle);
        }

        GUI.enabled = forDrawEnabled; // Возвращаем индикатор доступности
    }

    /// <summary>
    /// Draws the order summary. At the top are the gold balance and, while trading, a progress bar.
    /// Below are two columns of five rows: goods to sell on the left, and ghosts, crystals and
    /// artifacts on the right. It also recomputes the shared button sizes each frame. The plus and
    /// minus arrows are plain textures, so hover and click are tested by hand against
    /// Input.mousePosition with clickCooldown.
    /// </summary>
    private void DrawCenterBlock(float w, float h)
    {
        // Center block
        float cbw = w*perctBackCenter.z;
        float cbh = h*perctBackCenter.w;

        Rect cbr =
            new Rect(new Rect(w * perctBackCenter.x, h * perctBackCenter.y, // Позиция
                              cbw, cbh));            // Размер 

        GUI.DrawTexture(cbr, backCenterTexture); // Задний фон

        GUIContent goldContent = getItemGUIContent(Products.ProductTypes.Gold);
        // getItemGUIContent builds new content on each call, so setting its text here leaves other
        // contents untouched.
        goldContent.text = Economic.CalcGold(_sellDic, _artifactItems, _ghosts, _crystals).ToString();

        // Теперь специально для числа золота за заказ
        centerGoldCountStyle.fixedHeight = (int)(Mathf.Min(h, w) / 15);
        centerGoldCountStyle.fontSize = (int)(Mathf.Min(h, w) / 18);
        GUI.Label(new Rect(cbr.x, cbr.y + h / 30, cbr.width, Mathf.Min(h, w) / 14), goldContent, centerGoldCountStyle);

        if (workingTimeLapsed > 0)
        {
            // Placed just under the gold label, starting at 15% of the block width and two thirds
            // of the width long.
            Rect tr = new Rect(cbr.x + cbw * 0.15f, cbr.y + h / 30 + Mathf.Min(h, w) / 14, cbw / 1.5f, cbh / 20);
            PopupGUI.DrawProgressBar(tr,
                (int)((workingTimeLapsed / WorkingTime) * 100),
                0, 100)();
        }

        // head section
        Rect cbh_r =
            new Rect(cbr.x*perctCenterTradeCab.x, cbr.y*perctCenterTradeCab.y, // Позиция
                     cbr.width*perctCenterTradeCab.z, cbr.height*perctCenterTradeCab.w); // Размер 

        // Уменьшаем ректангл с отступами и опускаем его под заголовок
        cbr.x += cbr.width*paddingInBlocks;
        cbr.width -= cbr.width*paddingInBlocks*2;
        cbr.height -= cbr.height*paddingInBlocks*2 + cbr.y;
        cbr.y = cbh_r.yMax;

        GUI.DrawTexture(new Rect(cbr.x + cbr.width/2 - 1, cbr.y, 2, cbr.height),
            centerLine); // Разделительная линия по центру

        // Each column gets half the width. The left group uses cbr as is, and the right group
        // shifts x by one width.
        cbr.width /= 2; // Два блока по горизонтали

        // Relative to the column group, so rows start at the padding and not at cbr's position.
        Rect rectInside = new Rect(centerBlocksPadding, centerBlocksPadding,
            cbr.width - 2*centerBlocksPadding, cbr.height); // По ширине минус отступы, а так на всю длину тоже

        Rect rectButtons = new Rect(rectInside);

        // With a 500-tall column, rows are 100 tall. That gives sellButtonSize 50, arrows min(32,
        // 40) = 32 and the clear button min(24, 33.3) = 24, and each row loses 32 px of width for
        // the arrow strip.
        rectButtons.height = rectButtons.height/5; // По пять блоков в столбце

        // Размеры кнопок зависят от высоты блока
        sellButtonSize = rectButtons.height/2;

        arrowButtonSize = Math.Min(32, rectButtons.height/2.5f);

        clearButtonSize = Math.Min(24, rectButtons.height/3);

        rectButtons.width -= arrowButtonSize; // Оставляем место справа под стрелки

        // Grows the group by five paddings so the gaps between the five rows still fit.
        cbr.height += centerBlocksPadding* 5; // Добавляем высоту под отступы пяти блоков

        GUI.BeginGroup(cbr); // Левая часть: товары на продажу

        Texture bigtex = new Texture();
        Rect bigRect = new Rect();
        Rect clearRect = new Rect();

        // Рисуем блоки на продажу
        for (int i = 0; i < 5; ++i)
        {
            Enum item = null;
            int count = 0;

            if (i < _sellDic.Count)
            {
                // Takes the i-th key and value. Keys and Values enumerate in matching order.
                item = _sellDic.Keys.ElementAt(i);
                count = _sellDic.Values.ElementAt(i);

            }

            // Passes true so the price shown is the count times the ProductToGold price.
            OnGUIProductBlock(rectButtons, item, count, 0, true);

            if (item==null) // Если ничего не поместилось, доступа нет
                GUI.enabled = false;

            // Теперь для каждого продукта рисуем стрелочки настройки и кнопку очистки
            // Плюс
            clearRect = new Rect(rectButtons.x + rectButtons.width, rectButtons.y, arrowButtonSize, arrowButtonSize);

            bool drawEnabled = GUI.enabled;

            // Plus stays enabled only while stock exceeds the queued amount. With 7 in stock and 7
            // queued, 7 - 7 = 0 disables it.
            if (GUI.enabled)
                GUI.enabled = getItemCount(item) - count > 0;

            Texture texturePlus = sellButtonPlus.normal.background;

            // Screen-space copy of the arrow rect: the window origin plus the column origin plus
            // the in-row offset. The mouse y is flipped because Input.mousePosition counts from
            // the bottom while GUI counts from the top.
            bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                arrowButtonSize, arrowButtonSize);

            if (GUI.enabled)
            {
                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    texturePlus = sellButtonPlus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        texturePlus = sellButtonPlus.active.background;
                        if (!_sellDic.ContainsKey(item))
                            _sellDic.Add(item, 1);
                        else _sellDic[item]++;
                    }
                }

            }
            else
            {
                // Disabled arrows are drawn half transparent. The colour is reset right after
                // drawing.
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, texturePlus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            GUI.enabled = drawEnabled;

            // Минус
            clearRect.y = rectButtons.y + rectButtons.height - clearRect.height;

            Texture textureMinus = sellButtonMinus.normal.background;

            // Minus works only above 1, so an entry never drops to zero this way. Removing it goes
            // through the clear button.
            if (GUI.enabled && _sellDic[item] > 1)
            {

                bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                    arrowButtonSize, arrowButtonSize);

                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    textureMinus = sellButtonMinus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        textureMinus = sellButtonMinus.active.background;
                        _sellDic[item]--;
                    }
                }
            } else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, textureMinus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);


            // The clear button is enabled only for rows that hold an entry.
            if (i < _sellDic.Count)
            {
                item = _sellDic.Keys.ElementAt(i);
                GUI.enabled = true;
            }
            else
            {
                GUI.enabled = false;
            }

            // Кнопка очистки товара из списка
            clearRect = new Rect(rectButtons.x, rectButtons.y, clearButtonSize, clearButtonSize);

            if (GUI.Button(clearRect, string.Empty, clearStyleButton))
            {
                // Later entries move up one row on the next frame.
                _sellDic.Remove(item);
            }


            rectButtons.y += rectButtons.height + centerBlocksPadding; // Вертикальный отступ между блоками продуктов

            GUI.enabled = true;
        }

        GUI.EndGroup();

        // Right column: what the order buys.
        cbr.x += cbr.width;
        // Правая часть: покупаемые товары
        rectButtons = new Rect(rectInside);
        rectButtons.height = rectButtons.height/5; // По пять блоков в столбце
        rectButtons.width -= arrowButtonSize; // Оставляем место справа под стрелки
        cbr.height += centerBlocksPadding * 5; // Добавляем высоту под отступы пяти блоков

        GUI.BeginGroup(cbr);

        // Rows left for artifacts: five minus one for the ghost row and one for the crystal row
        // when they are shown.
        int add = 5;

        // Теперь отображаем товары, если они выбраны
        if (_ghosts > 0)
        {
            --add;
            // The passed gold is already the total, for example twice GhostPrice for two ghosts,
            // so the multiply flag is false.
            OnGUIProductBlock(rectButtons,
                Products.ProductTypes.Population, _ghosts, _ghosts * Economic.GhostPrice,
                false);
            // Плюс и минус одного блока -призрака
            GUI.enabled = SystemVars.Instance.CharacterList.Count + _ghosts +
                          GameObjectsDictionaryLinks.Links.CharsSpawnAmount < GameVars.Instance.population
                          && _ghosts < 3;

            clearRect = new Rect(rectButtons.x + rectButtons.width, rectButtons.y, arrowButtonSize, arrowButtonSize);

            Texture texturePlus = sellButtonPlus.normal.background;
            bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                arrowButtonSize, arrowButtonSize);
            if (GUI.enabled)
            {
                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    texturePlus = sellButtonPlus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        texturePlus = sellButtonPlus.active.background;
                        _ghosts++;
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }
            GUI.DrawTexture(clearRect, texturePlus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            // Minus works only above 1. Reaching zero goes through the clear button.
            GUI.enabled = _ghosts > 1;

            clearRect.y = rectButtons.y + rectButtons.height - clearRect.height;

            Texture textureMinus = sellButtonMinus.normal.background;

            if (GUI.enabled)
            {


                bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                    arrowButtonSize, arrowButtonSize);

                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    textureMinus = sellButtonMinus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        textureMinus = sellButtonMinus.active.background;
                        _ghosts--;
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, textureMinus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            GUI.enabled = _ghosts > 0;

            var clearRectGhost = new Rect(rectButtons.x, rectButtons.y,
                clearButtonSize, clearButtonSize);

            if (GUI.Button(clearRectGhost, string.Empty, clearStyleButton))
            {
                // Zero hides this row on the next frame and gives its slot back to the right list.
                _ghosts = 0;
            }


            GUI.enabled = true;
            rectButtons.y += rectButtons.height + centerBlocksPadding;

        }
        if (_crystals > 0)
        {
            --add;
            OnGUIProductBlock(rectButtons,
                Products.ProductTypes.Crystals, _crystals, _crystals * Economic.CrystalPrice,
                false);

            clearRect = new Rect(rectButtons.x + rectButtons.width, rectButtons.y, arrowButtonSize, arrowButtonSize);

            Texture texturePlus = sellButtonPlus.normal.background;
           
            bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                arrowButtonSize, arrowButtonSize);

            // Plus stops at the product maximum that GetProductMaximum returns.
            GUI.enabled = _crystals < GameVars.Instance.products.GetProductMaximum();
            if (GUI.enabled)
            {
                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    texturePlus = sellButtonPlus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        texturePlus = sellButtonPlus.active.background;
                        _crystals++;
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, texturePlus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            GUI.enabled = _crystals > 1;

            clearRect.y = rectButtons.y + rectButtons.height - clearRect.height;

            Texture textureMinus = sellButtonMinus.normal.background;

            if (GUI.enabled)
            {

                bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                    arrowButtonSize, arrowButtonSize);

                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {

                    textureMinus = sellButtonMinus.hover.background;
                    if (Input.GetMouseButtonDown(0) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        textureMinus = sellButtonMinus.active.background;
                        _crystals--;
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, textureMinus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            GUI.enabled = _crystals > 0;

            var clearRectCristall = new Rect(rectButtons.x, rectButtons.y,
                clearButtonSize, clearButtonSize);

            if (GUI.Button(clearRectCristall, string.Empty, clearStyleButton))
            {
                _crystals = 0;
            }

            GUI.enabled = true;
            rectButtons.y += rectButtons.height + centerBlocksPadding;

        }
        // Fills the remaining rows with artifacts in list order. Any spare rows stay as empty
        // tiles.
        for (int i = 0; i < add; ++i)
        {
            Enum item = null;
            int gold = 0;
            Artifacts.ArtifactTypes artifact = Artifacts.ArtifactTypes.None;

            if (i < _artifactItems.Count)
            {
                item = _artifactItems[i];
                gold = GameVars.Instance.artifacts.artifactItems[_artifactItems[i]].price;
                artifact = (Artifacts.ArtifactTypes) item;
            }

            // With count 1 and the multiply flag set, the tile shows the artifact's price.
            OnGUIProductBlock(rectButtons, item, 1, gold, true);

            GUI.enabled = getItemCount(item) - gold > 0;

            // Плюс
            clearRect = new Rect(rectButtons.x + rectButtons.width, rectButtons.y, arrowButtonSize, arrowButtonSize);


            Texture texturePlus = sellButtonPlus.normal.background;
            bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                arrowButtonSize, arrowButtonSize);

            if (GUI.enabled)
            {
                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {
                    texturePlus = sellButtonPlus.hover.background;
                    if (Input.GetMouseButtonDown(0) && _artifactItems.Contains(artifact) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        texturePlus = sellButtonPlus.active.background;
                        _artifactItems.Add(artifact);
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }
            GUI.DrawTexture(clearRect, texturePlus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            clearRect.y = rectButtons.y + rectButtons.height - clearRect.height;

            Texture textureMinus = sellButtonMinus.normal.background;

            GUI.enabled = _artifactItems.Contains(artifact);
            // Minus removes this row's artifact, but only while the list holds more than one. The
            // clear button below removes it at any count.
            if (GUI.enabled && _artifactItems.Count > 1)
            {
                bigRect = new Rect(Screen.width * perctMainBack.x + cbr.x + clearRect.x, Screen.height * perctMainBack.y + clearRect.y + cbr.y,
                    arrowButtonSize, arrowButtonSize);

                if (bigRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {
                    textureMinus = sellButtonMinus.hover.background;
                    if (Input.GetMouseButtonDown(0) && _artifactItems.Contains(artifact) && clickCooldown <= 0)
                    {
                        clickCooldown = 0.1f;
                        textureMinus = sellButtonMinus.active.background;
                        _artifactItems.Remove(artifact);
                    }
                }
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.5f);
            }

            GUI.DrawTexture(clearRect, textureMinus, ScaleMode.ScaleAndCrop);

            GUI.color = new Color(1, 1, 1, 1f);

            var clearRectArt = new Rect(rectButtons.x, rectButtons.y,
                clearButtonSize, clearButtonSize);

            if (GUI.Button(clearRectArt, string.Empty, clearStyleButton))
            {
                _artifactItems.Remove(artifact);
            }

            GUI.enabled = true;
            rectButtons.y += rectButtons.height + centerBlocksPadding;
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Lists every trade item with positive stock inside a scroll view. Each tile shows stock minus
    /// the amount already queued, and a click adds a new sell entry with amount 1.
    /// </summary>
    private void DrawLeftBlock(float w, float h)
    {
        float lbw = w * perctBackLeft.z;
        float lbh = h * perctBackLeft.w;

        Rect lbr =
            new Rect(new Rect(w * perctBackLeft.x, h * perctBackLeft.y, // Позиция
                              lbw, lbh));            // Размер 

        GUI.DrawTexture(lbr, backLeftTexture); // Задний фон

        lbr.x += lbr.width * paddingInBlocks;
        lbr.y += lbr.height * paddingInBlocks;
        lbr.width -= lbr.width * paddingInBlocks * 2;
        lbr.height -= lbr.height * paddingInBlocks * 2;

        GUI.BeginGroup(lbr);

        // Для скроллбара временно подменяем скин
        GUISkin savedSkin = GUI.skin;
        GUI.skin = skinScrollBar;

        // Builds a new filtered dictionary every frame, so stock changes show at once.
        var collection = _tradeItemButtons.Where(delegate(KeyValuePair<Enum, GUIContent> itemButton)
        {
            return showItemInSell(itemButton.Key);
        }).ToDictionary(gc => gc.Key, gc => gc.Value);

        // The row width leaves room for the scrollbar and three paddings.
        float toTheRight = lbr.width - skinScrollBar.verticalScrollbar.fixedWidth - 3 * paddingBwButtons;
        // Content height is rows times (2*sellButtonSize + padding). If it exceeds the view by
        // less than one sellButtonSize, it is snapped to the view height. For 6 rows of size 50
        // with 1.5 padding, that is 609 against a 600 view; 9 < 50, so it becomes 600.
        float toTheHeigth = collection.Count() * (sellButtonSize * 2 + paddingBwButtons);

        if (toTheHeigth - lbr.height < sellButtonSize)
        {
            toTheHeigth = lbr.height;
        }

        _scroll0 = GUI.BeginScrollView(new Rect(0, 0, lbr.width, lbr.height),
            _scroll0,
            new Rect(0, 0, lbr.width, toTheHeigth));

        Rect rectButtons = new Rect(paddingBwButtons,
            0, toTheRight, sellButtonSize * 2);

        foreach (var itemButton in collection)
        {
            if (!showItemInSell(itemButton.Key))
            {
                continue;
            }

            var tempInt = _sellDic.ContainsKey(itemButton.Key) ? _sellDic[itemButton.Key] : 0;

            // A tile is disabled when nothing is left beyond the queued amount, or when the sell
            // list already has five entries.
            if (getItemCount(itemButton.Key) - tempInt <= 0 ||
                _sellDic.Count > 4)
            {
                GUI.enabled = false;
            }

            GUI.enabled = workingTimeLapsed <= 0f // Не в работе
                          && GUI.enabled;

            // Shows the remaining stock. With 10 in stock and 3 queued, the tile shows 7.
            OnGUIProductBlock(rectButtons, itemButton.Key,
                getItemCount(itemButton.Key) - tempInt,
                0, false);

            // Only items not yet in the order are added. Further amounts come from the centre plus
            // arrow.
            if (GUI.Button(rectButtons, string.Empty,
                    productBlockTextStyle)
                && !_sellDic.ContainsKey(itemButton.Key))
            {
                _sellDic.Add(itemButton.Key, 1);
            }

            rectButtons.y += rectButtons.height + paddingBwButtons;

            GUI.enabled = true;
        }

        GUI.EndScrollView();

        GUI.skin = savedSkin;

        GUI.EndGroup();
    }

    /// <summary>
    /// Sets no workers for this building and creates the queue before any trade can be added. It
    /// also builds one icon-and-tooltip content per key of Economic.ProductToGold for the left
    /// list.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        InGameGUI.activeObjects[4] = true;

        workersMaximum = 0;
        _nextTrade = new Queue<float>();

        // Готовим словарик торговых товаров
        _tradeItemButtons = new Dictionary<Enum, GUIContent>();

        foreach (Enum item in Economic.ProductToGold.Keys)
        {
            _tradeItemButtons.Add(item, getItemGUIContent(item));
        }
    }

    /// <summary>
    /// The cooldown shrinks by Time.fixedDeltaTime on each Update. The trade timer advances only
    /// while Economic.trades holds a trade, and reaching WorkingTime ends the current one.
    /// </summary>
    protected override void Update()
    {
        clickCooldown -= Time.fixedDeltaTime;

        if (Economic.trades.Count > 0)
        {
            workingTimeLapsed += Time.deltaTime;
            if (workingTimeLapsed >= WorkingTime)
            {
                WorkingTimeElapsed(null);
            }
        }
    }

    // По перечислению товара любого типа получаем иконку и локализованное название
    private GUIContent getItemGUIContent(Enum item)
    {
        // Checks the enum's runtime type in turn and returns new content with the matching texture
        // and localized tooltip. Null or any other type returns empty content with no image.
        if (item is Products.ProductTypes)
        {
            return new GUIContent(string.Empty,
                GameVars.Instance.products.getTexture((Products.ProductTypes) item),
                Products.GetLocalizationString((Products.ProductTypes) item));
        }
        if (item is WorkshopProducts.WorkshopProductItem)
        {
            return new GUIContent(string.Empty,
                GameVars.Instance.workshopProducts.getTexture((WorkshopProducts.WorkshopProductItem) item),
                WorkshopProducts.GetLocalizationString((WorkshopProducts.WorkshopProductItem) item));
        }
        if (item is Souvenir.SouvenirItem)
        {
            return new GUIContent(string.Empty,
                GameVars.Instance.souvenirs.getTexture((Souvenir.SouvenirItem) item),
                Souvenir.GetLocalizationString((Souvenir.SouvenirItem) item));
        }
        if (item is Artifacts.ArtifactTypes)
        {
            return new GUIContent(string.Empty,
                GameVars.Instance.artifacts.getTexture((Artifacts.ArtifactTypes) item),
                Artifacts.GetLocalizationString((Artifacts.ArtifactTypes) item));
        }
        return new GUIContent();
    }

    // Удобное отображение- сколько в инвентаре
    private int getItemCount(Enum item)
    {
        // Artifacts count as 1 when learned and 0 otherwise. Null and unknown types give 0, which
        // is why plus stays disabled on empty centre rows.
        if (item is Products.ProductTypes)
        {
            return GameVars.Instance.products.GetProductCount((Products.ProductTypes) item);
        }
        if (item is WorkshopProducts.WorkshopProductItem)
        {
            return
                GameVars.Instance.workshopProducts.GetItemCount((WorkshopProducts.WorkshopProductItem) item);
        }
        if (item is Souvenir.SouvenirItem)
        {
            return GameVars.Instance.souvenirs.GetItemCount((Souvenir.SouvenirItem) item);
        }
        if (item is Artifacts.ArtifactTypes)
        {
            return GameVars.Instance.artifacts.IsLearned((Artifacts.ArtifactTypes) item) ? 1 : 0;
        }

        return 0;
    }

    // Показывать ли товар в левом списке - если нет в наличии, то не показывать.
    private bool showItemInSell(Enum item)
    {
        // Items with no stock are hidden from the left list.
        return getItemCount(item) > 0;
    }

    #endregion Protected Methods

    #region Private Methods

    private void ClearGUI()
    {
        // Empties all four order fields together, since the draw methods and Economic.CalcGold
        // read them as one order.
        _sellDic.Clear();
        _artifactItems.Clear();
        _ghosts = _crystals = 0;
    }

    /// <summary>
    /// Ends the current trade, then starts the timer at the next queued value. With an empty queue
    /// it resets to 0, which stops the progress bars.
    /// </summary>
    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
        Economic.TradeEnd();
        workingTimeLapsed = _nextTrade.Count > 0 ? _nextTrade.Dequeue() : 0f;
    }

    /// <summary>
    /// Intentionally empty, since the trade post has no workers.
    /// </summary>
    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
        // no characters involved
    }

    #endregion Private Methods
}
