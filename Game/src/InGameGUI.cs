/*
 * Draws the in-game HUD with Unity's immediate-mode GUI on every OnGUI pass. It places a menu
 * button at the top right, a resource row at the top centre, the selected-character panel at the
 * bottom left and a mana bottle at the bottom right. A strip of main buttons fills the space
 * between the two bottom panels. Sizes come from tenths of the screen width and height, scaled by
 * the public perct* vectors, so the layout follows the resolution. Each panel adds its screen rect
 * to the static NoActive list, which is rebuilt on every pass. Update animates the colour that
 * tints the mana liquid, and OnGUI hands the hovered control's tooltip to TooltipGUI through its
 * static tooltipString.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InGameGUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened InGameGUI.
	/// </summary>
	public static InGameGUI Instance;

	public Texture characterAreaBack;
	public Texture mapAreaBack;
	public Texture manaBottleAreaBack;
	public Texture menuAreaBack;

    public GUIStyle characterAreaTextStyle;
	public GUIStyle characterAreaTextInfoStyle;
	public GUIStyle characterAreaButtonStyleLeft;
	public GUIStyle characterAreaButtonStyleRight;

	public GUIStyle menuButtonStyle;
	public GUIStyle mainButtonsStyle;
	public GUIStyle manaBottleTextSyle;

	public List<GUIContent> mainButtonIcons;
	public List<GUIContent> mainButtonGodHand;

	public GUIStyle topInfoTextStyle;

	public Texture2D characterTexture;
	public Texture manaBottleTexture;
	public Texture manaTexture;
	public BuildingsGUI buildingsGUI;
	public InfoView infoView;
	public Texture lockTexture;

	//message system
	public GUIStyle messageStyle;
	public RenderTexture minimapRenderTexure;
	public Texture texMessage;
	public Vector4 rectMessage;
	public Rect messageRect = new Rect(0f, 0f, 500f, 50f);
	public int openingSpeed = 2;
	private bool _open;
	private int _opening;
	private bool _msgOpen;

	/// <summary>
	/// Seconds left for the front message; DrawMessageSystem counts it down and sets it back to 10
	/// when the message expires or is clicked.
	/// </summary>
	private float _msgShowTimeElapsed = 10f;
	private GUIContent _msgShowText;
	private static bool _decorBuildMenuOpen;
	/// <summary>
	/// Tint for the message button; its alpha rises by Time.deltaTime per call until it reaches 1,
	/// and drops to 0 for each new message.
	/// </summary>
	private Color color = Color.white;

	#region min vs max values BOTTOM

	/// <summary>
	/// Cleared in OnGUI whenever the left mouse button is not held.
	/// </summary>
	private bool _gotCharacterLastNode = false;
	private DragCharacter _dragCharacter;
	public LayerMask groundMask;
	private bool flagDrawCharacter = false;
	/// <summary>
	/// The panel width is w01 times x; DrawCharacter replaces the height derived from y with 0.68
	/// of that width.
	/// </summary>
	public Vector2 perctChar = new Vector2(2.5f, 3.0f);
	public Vector4 perctCharName = new Vector4(2.0f, 3.2f, 1.0f, 5.0f);
	/// <summary>
	/// x is a fraction of the panel width added to half the width, y a fraction of the height, z
	/// scales half the width and w the height of the info text rect.
	/// </summary>
	public Vector4 perctCharInfo = new Vector4(0.08f, 0.4f, 0.56f, 0.5f);
	public Vector4 perctCharButtons = new Vector4(32f, 32f);
	public Vector2 perctCharPicture = new Vector2(0.4f, 0.5f);

	public Vector2 perctMap = new Vector2(1.5f, 2.5f);
	public Vector4 perctMapMap = new Vector4(0.1f, 0.13f, 0.8f, 0.8f);

	public Vector2 perctMana = new Vector2(1.5f, 2.5f);
	/// <summary>
	/// x and y place the bottle as fractions of the panel width and height; z and w give its size
	/// as the same fractions.
	/// </summary>
	public Vector4 perctManaBottle = new Vector4(0.177f, 0.22f, 0.66f, 0.74f);

	public Vector2 perctMenu = new Vector2(1.5f, 1.0f);
	public Vector4 perctMenuButton = new Vector4(0.27f, 0.12f, 0.68f, 0.55f);

	/// <summary>
	/// Only x is read here: a gap in pixels on each side of the main-button strip.
	/// </summary>
	public Vector2 perctButtons = new Vector2(3.0f, 1.0f);

	/// <summary>
	/// y sets the top offset and z the row height, both in tenths of the screen height; the row
	/// height is also divided by 1.2.
	/// </summary>
	public Vector3 perctTopInfo = new Vector3(3.0f, 0f, 0.5f);
	/// <summary>
	/// Each listed type gets its own cell after the fixed population cell in DrawInfoTop.
	/// </summary>
	public List<Products.ProductTypes> productTypesTopInfo = new List<Products.ProductTypes> { Products.ProductTypes.Food, Products.ProductTypes.Gold, Products.ProductTypes.Wood, Products.ProductTypes.Ore };

	/// <summary>
	/// A field initializer runs when the component is constructed, so LocalizationVars.Instance
	/// must already exist at that point.
	/// </summary>
	private string _strMenu = LocalizationVars.Instance.localizationStrings.GetString("ids_menu").ToUpper();
	/// <summary>
	/// Each ratio divides the smaller side of its rect to give a font size.
	/// </summary>
	public float ratioMenu = 2.7f;
	public float ratioTopInfo = 2.0f;
	public float ratioCharName = 3.0f;
	public float rationCharInfo = 6.0f;

	#endregion

	/// <summary>
	/// Screen rects covered by the HUD on the current GUI pass; the Contains checks keep duplicates
	/// out.
	/// </summary>
	public static List<Rect> NoActive = new List<Rect>();
	
	private void OnApplicationQuit()
	{	
		// Sets a 640x480 windowed resolution before everything is saved.
		Screen.SetResolution(640, 480, false);
		GameSerialization.SaveAll();
	}

	private void Awake()
	{
		Instance = this;
	}

    private void Start()
    {
	    // Each icon's tooltip starts as a key suffix and is replaced by its localized text; Start
	    // runs once, so the lookup is not repeated.
	    foreach (GUIContent cont in mainButtonIcons)
	    {
		    cont.tooltip = LocalizationVars.Instance.localizationStrings.GetString("ids_toolTip" + cont.tooltip);
	    }
	    // Index 1 is shown while god hand is off, so its tooltip describes switching it on; index
	    // 0 does the reverse.
	    mainButtonGodHand[1].tooltip = LocalizationVars.Instance.localizationStrings.GetString("ids_godhandon");
	    mainButtonGodHand[0].tooltip = LocalizationVars.Instance.localizationStrings.GetString("ids_godhandoff");
    }

	#region bottom

    /// <summary>
    /// Entries 0 to 6 gate the main icons by index and entry 7 gates the god-hand button; a false
    /// entry disables the button and draws the lock over it. Every icon index must exist in this
    /// list.
    /// </summary>
    public static List<bool> activeObjects = new List<bool>() { false, false, false, false, false, false, false, false, false };

    void OnGUI()
    {
		#region tooltip string cleaning

		// OnGUI runs several times per frame (layout, repaint, input), so clearing here keeps only
		// the rects from this pass.
		NoActive.Clear();

		if (!Input.GetMouseButton(0) && _gotCharacterLastNode)
		{
			_gotCharacterLastNode = false;
		}

		GUI.depth = 30;
		// While the game is paused, every HUD control is drawn disabled.
		GUI.enabled = !GamePause.isPause;
		float w01 = Screen.width * 0.1f;
		float h01 = Screen.height * 0.1f;

		// The order matters: the character and mana panels return their widths, and the main
		// buttons are laid out between them with a map width of 0.
		float menuW = DrawMenu(w01, h01);
		DrawInfoTop(w01, h01, menuW);
		float charW = DrawCharacter(w01, w01);
		float manaW = DrawManaSphere(w01, h01);
		DrawMainButtons(charW, 0, manaW, h01);
		buildingsGUI.DrawGUI();
		// The tooltip is passed on only while the mouse is inside the screen; otherwise it is
		// cleared so TooltipGUI hides.
		Vector2 testTooltipInScreen = Event.current.mousePosition;
		if (testTooltipInScreen.x > 0 && testTooltipInScreen.x < Screen.width && testTooltipInScreen.y > 0 && testTooltipInScreen.y < Screen.height)
			TooltipGUI.tooltipString.mainGUI = !string.IsNullOrEmpty(GUI.tooltip) ? GUI.tooltip : string.Empty;
		else TooltipGUI.tooltipString.mainGUI = string.Empty;

		#endregion
	}
    
	private void DrawInfoTop(float w01, float h01, float menuW)
    {
	    // The row width is 90% of the screen height, centred horizontally, and split into count+1
	    // cells. On a 1000-pixel-high screen: rowWidth 900, cells 180, row height 50/1.2 ≈ 41.7,
	    // font min(41.7, 138.3)/2 → 21.
	    float top = h01 * perctTopInfo.y;
	    float rowHeight = h01 * perctTopInfo.z / 1.2f;
	    int rowWidth = Screen.height - Screen.height / 10;
	    int left = Screen.width / 2 - rowWidth / 2;

	    GUI.BeginGroup(new Rect(left, top, rowWidth, rowHeight));
	    var rect = new Rect(0, 0, rowWidth / (productTypesTopInfo.Count + 1), rowHeight);
	    GUI.Label(new Rect(rect.x, rect.y, rect.height, rect.height), GameVars.Instance.products.getTexture(Products.ProductTypes.Population));
	    // The shared style's font size is set once per call, then copied per label so the red or
	    // white colour change never leaks into topInfoTextStyle.
	    topInfoTextStyle.fontSize = Mathf.RoundToInt(Mathf.Min(rowHeight, rect.width - rect.height) / ratioTopInfo);
	    var style = new GUIStyle(topInfoTextStyle);
	    // Shown in red when there are more characters than the population capacity.
	    if(SystemVars.Instance.CharacterList.Count > GameVars.Instance.population) style.normal.textColor = Color.red;
	    GUI.Label(new Rect(rect.height, rect.y, rect.width - rect.height, rect.height), new GUIContent(SystemVars.Instance.CharacterList.Count + " / " + GameVars.Instance.population, Products.GetLocalizationString(Products.ProductTypes.Population)), style);

	    foreach (var item in productTypesTopInfo)
	    {
		   rect.x += rect.width;
		   GUI.Label(new Rect(rect.x, rect.y, rect.height, rect.height), new GUIContent(GameVars.Instance.products.getTexture(item), Products.GetLocalizationString(item)));
		   style = new GUIStyle(topInfoTextStyle);
		   // Shown in red once a product has reached its maximum.
		   if(GameVars.Instance.products.GetProductCount(item) >= GameVars.Instance.products.GetProductMaximum(item)) style.normal.textColor = Color.red;
		   else style.normal.textColor = Color.white;
	       GUI.Label(new Rect(rect.x + rect.height, rect.y, rect.width - rect.height, rect.height), new GUIContent(GameVars.Instance.products.GetProductCount(item) + " / " + GameVars.Instance.products.GetProductMaximum(item), Products.GetLocalizationString(item)), style);
	    }

	    GUI.EndGroup();
    }

	void DrawMainButtons(float charW, float mapW, float manaW, float h01)
	{
		int pressedButton = -1;

		// For a 1920-pixel-wide screen, w01 = 192, charW = 480 and manaW = 288, so the strip is
		// 1920-480-288-6 = 1146; with 7 icons the square buttons are 1146/8 ≈ 143 pixels, the
		// extra slot holding god hand.
		float mainButtonSizeX = Screen.width - charW - mapW - manaW - perctButtons.x*2;
		float buttonSize      = mainButtonSizeX/(mainButtonIcons.Count + 1);
		Rect mainButtonRect   = new Rect(0, 0, buttonSize, buttonSize);
		Rect rect     = new Rect(charW + (mapW) + perctButtons.x, Screen.height - buttonSize, mainButtonSizeX, buttonSize);

		if (!NoActive.Contains(rect)) NoActive.Add(rect);

        GUI.BeginGroup(rect);

		GUIContent content;
		for (int i = 0; i < mainButtonIcons.Count; i++)
		{
			content = mainButtonIcons[i];
			// GUI.enabled is saved and restored around each icon so one locked button does not
			// disable the next.
			var wasEnabled = GUI.enabled;
            GUI.enabled = activeObjects[i] && !GamePause.isPause;
            GUI.color = new Color(1, 1, 1, 2f);
            if (GUI.Button(mainButtonRect, content, mainButtonsStyle)) pressedButton = i;
			// The lock is drawn over a locked button as an unstyled button; GUI.enabled is false
			// there, so it takes no clicks.
			if (!activeObjects[i]) GUI.Button(mainButtonRect, lockTexture, GUIStyle.none);
            mainButtonRect.x += mainButtonRect.width;
		    GUI.enabled = wasEnabled;
		}

		// The content shown depends on the current god-hand state, so the icon always offers the
		// opposite state.
		content = GameVars.Instance.isGodHand ? mainButtonGodHand[0] : mainButtonGodHand[1];
        GUI.enabled = activeObjects[7] && !GamePause.isPause;
        GUI.color = new Color(1, 1, 1, 2f);
        if (GUI.Button(mainButtonRect, content, mainButtonsStyle)) pressedButton = 7;
        if (!activeObjects[7]) GUI.Button(mainButtonRect, lockTexture, GUIStyle.none);

		// The click is acted on only after every button has been drawn; at most one button reports
		// a press per event.
		switch (pressedButton)
		{
			case 0:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Warehouse); //warehouse
				break;
			case 1:
				BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.BuildMenu0); //build
				break;
			case 2:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Laboratory); //laboratory
				break;
			case 3:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Workshop); //workshop
				break;
			case 4:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Trade); //trade
				break;
            case 5:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Kitchen); //kitchen
                break;
            case 6:
                BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Mana); //mana
                break;
            case 7:
                GameVars.Instance.isGodHand = !GameVars.Instance.isGodHand;
                break;
		}
        
		GUI.EndGroup();
	}

    private float DrawMenu(float w01, float h01)
    {
        // The panel is w01*1.5 wide and 0.45 of that high, at the top right; for w01 = 192 that is
        // 288 by 129.6.
        float fw = w01 * perctMenu.x;
        float fh = fw * 0.45f;
        Rect rect = new Rect(Screen.width - fw, 0, fw, fh);
        if (!NoActive.Contains(rect)) NoActive.Add(rect);

        GUI.BeginGroup(rect);

        GUI.DrawTexture(new Rect(0, 0, fw, fh), menuAreaBack);
        Rect menuButtonRect = new Rect(fw * perctMenuButton.x, fh * perctMenuButton.y, fw * perctMenuButton.z, fh * perctMenuButton.w);

		menuButtonStyle.fontSize = Mathf.RoundToInt(Mathf.Min(menuButtonRect.width, menuButtonRect.height) / ratioMenu);

		// The menu button pauses the game through TogglePause(true).
		if (GUI.Button(menuButtonRect, _strMenu, menuButtonStyle)) GamePause.TogglePause(true);

        GUI.EndGroup();
        return fw;
    }

	private float DrawCharacter(float w01, float h01)
	{
		float fw = w01 * perctChar.x;
        float fh = h01 * perctChar.y;
        // The height from perctChar.y is replaced here, so the panel keeps a 0.68 aspect; fw = 480
        // gives fh = 326.4.
        fh = fw * 0.68f;
		float fx = 0f;
		float fy = Screen.height - fh;
		float downInfoW = fw/2f;

		Rect rect = new Rect(fx, fy, fw, fh);
		if (!NoActive.Contains(rect)) NoActive.Add(rect);

		GUI.BeginGroup(rect);
		GUI.DrawTexture(new Rect(0, 0, fw, fh), characterAreaBack);
		// Unity's object truth test: with no selected character, only the background is drawn.
		if (!GameVars.Instance.selectedBaseCharacter)
		{
			GUI.EndGroup();
            return fw;
		}

	    var saveEnabled = GUI.enabled;
		// On the first pass with characters present, the panel's controls are drawn disabled, the
		// flag is set and the selection index advances once.
		GUI.enabled = flagDrawCharacter;
		if (!flagDrawCharacter && SystemVars.Instance.CharacterList.Count > 0)
		{
			flagDrawCharacter = true;
			GameVars.Instance.selectedBaseCharacterIndex++;
		}

		UI.Label(UI.CalculateRect(perctCharName, rect),
			string.Format("{0}", GameVars.Instance.selectedBaseCharacter != null ? GameVars.Instance.selectedBaseCharacter.Name : string.Empty),
			characterAreaTextStyle, 2f);

		Rect charButtonRect = UI.CalculateRect(perctCharButtons, rect);

		// The left arrow increments the selection index and the right arrow decrements it.
		if (GUI.Button(charButtonRect, "", characterAreaButtonStyleLeft))
		{
			GameVars.Instance.selectedBaseCharacterIndex++;
		}

		// The square portrait sits just past the left button, at fh*x from the top, with side
		// fh*y/1.5; fh = 326.4 gives top 130.6 and side 108.8.
		Rect charRect = new Rect(charButtonRect.width * 0.95f, fh * perctCharPicture.x, fh * perctCharPicture.y/1.5f, fh * perctCharPicture.y/1.5f); ;
		Camera faceCamera = GameVars.Instance.selectedBaseCharacter.faceCamera;
		
		Vector3 mousePosition = Input.mousePosition;
		// The panel origin turns the group-local rect into screen coordinates, and the mouse y is
		// flipped because Input.mousePosition starts at the bottom left while GUI space starts at
		// the top left.
		Rect screenCharRect = new Rect(charRect.x + fx, charRect.y + fy, charRect.width, charRect.height);
		Vector2 guiMousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
		// Releasing the left button over the portrait picks the character up, unless the game is
		// stopped or paused.
		if (screenCharRect.Contains(guiMousePosition) && Input.GetMouseButtonUp(0) && GameVars.Instance.selectedBaseCharacter != null && !GamePause.isStop && !GamePause.isPause)
		{
			// DragCharacter is looked up once on the main camera's parent and then cached.
			if (_dragCharacter == null) _dragCharacter = Camera.main.transform.parent.GetComponent<DragCharacter>();
			if (GameVars.Instance.selectedBaseCharacter != null && !_dragCharacter.isDraggingCharacter && !DragCharacter.isHoldingCharacter)
			{
				// The collider and shadow are turned off while the character is held, and
				// skipNextUpdate is set before CatchCharacter. If the ground ray misses, hit keeps
				// its default point.
				GameVars.Instance.selectedBaseCharacter.collider.enabled = false;
				DragCharacter.isHoldingCharacter = true;
				DragCharacter.skipNextUpdate = true;
				if (GameVars.Instance.selectedBaseCharacter.shadow != null)
				{
					GameVars.Instance.selectedBaseCharacter.shadow.enabled = false;
				}
				RaycastHit hit = new RaycastHit();
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray, out hit, Mathf.Infinity, groundMask);

				_dragCharacter.CatchCharacter(GameVars.Instance.selectedBaseCharacter, hit.point);
			}
		}

		// The right button is moved past the portrait with a gap of 10% of its width.
		charButtonRect.x = charRect.x + charRect.width + charButtonRect.width*0.1f;

		if (GUI.Button(charButtonRect, "", characterAreaButtonStyleRight))
		{
			GameVars.Instance.selectedBaseCharacterIndex--;
		}

		// Restored before the info text, so the info is not drawn disabled.
		GUI.enabled = saveEnabled;
		
		BaseCharacter character = GameVars.Instance.selectedBaseCharacter;
		if (GameVars.Instance.selectedBaseCharacter != null)
		{
			// Hunger is truncated to a whole percent, followed by a busy or free line and, when
			// carrying something, a product line.
			string strInfo = string.Format(LocalizationVars.Instance.localizationStrings.GetString("ids_charhunger")
				+ " {0}%\n", (int)character.hunger.hunger);
			strInfo += LocalizationVars.Instance.localizationStrings.GetString(character.IsBusy ? "ids_charbusy" : "ids_charfree") + "\n";

			if (character.Product.Amount > 0) strInfo += LocalizationVars.Instance.localizationStrings.GetString("ids_charproduct");

			Rect infoRect = new Rect(downInfoW + fw * perctCharInfo.x, fh * perctCharInfo.y, downInfoW * perctCharInfo.z, fh * perctCharInfo.w);

			characterAreaTextInfoStyle.fontSize = Mathf.RoundToInt(Mathf.Min(infoRect.width, infoRect.height) / rationCharInfo);

			GUI.Label(infoRect, strInfo, characterAreaTextInfoStyle);

			if (character.Product.Amount > 0)
			{
				GUI.color = Color.white;
				// The product label's width and font follow the info font size, and the label is
				// shifted five font sizes down and one across, below the text.
				DrawCharacterProductStyle.fixedWidth = characterAreaTextInfoStyle.fontSize * 4;
				DrawCharacterProductStyle.fontSize = (int)(characterAreaTextInfoStyle.fontSize * 1.2f);
				infoRect.y += characterAreaTextInfoStyle.fontSize * 5;
				infoRect.x += characterAreaTextInfoStyle.fontSize * 1;
				GUI.Label(infoRect, new GUIContent("x" + character.Product.Amount, GameVars.Instance.products.getTexture(character.Product.Type), character.Product.TypeToString()), DrawCharacterProductStyle);
			}
		}

		// The portrait is the face camera's render target texture.
		if (GameVars.Instance.selectedBaseCharacter != null) GUI.DrawTexture(charRect, faceCamera.targetTexture);

		GUI.EndGroup();
		return fw;
	}
	public GUIStyle DrawCharacterProductStyle;

	float _dr;
	float _dg;
	float _db;
	Color _nextCol = new Color(0.5f, 0.5f, 0.5f);
	Color _nowCol = new Color(1f, 1f, 1f);
	/// <summary>
	/// Number of Update calls over which the colour moves to each new target.
	/// </summary>
	float _timer = 120f;
	/// <summary>
	/// Adds the per-channel steps to _nowCol on every frame. When it equals _nextCol, a new random
	/// target in 0.7 to 1 per channel is picked, with steps of one 120th of the distance, so the
	/// tint reaches it after 120 frames.
	/// </summary>
	private void Update()
	{
		float nr = _nowCol.r;
		float ng = _nowCol.g;
		float nb = _nowCol.b;

		nr += _dr;
		ng += _dg;
		nb += _db;

		_nowCol = new Color(nr, ng, nb);

		if (_nowCol == _nextCol)
		{
			_nextCol = new Color(Random.Range(0.7f, 1f), Random.Range(0.7f, 1f), Random.Range(0.7f, 1f));

			_dr = (_nextCol.r - _nowCol.r) / _timer;
			_dg = (_nextCol.g - _nowCol.g) / _timer;
			_db = (_nextCol.b - _nowCol.b) / _timer;
		}
	}

	private float DrawManaSphere(float w01, float h01)
	{
		float fw = w01 * perctMana.x;
        float fh = h01 * perctMana.y;
        // The height from perctMana.y is replaced, keeping the panel at 0.85 of its width in the
        // bottom-right corner.
        fh = fw * 0.85f;

		Rect rect = new Rect(Screen.width-fw, Screen.height - fh, fw, fh);
		if (!NoActive.Contains(rect)) NoActive.Add(rect);

		GUI.BeginGroup(rect);
		GUI.DrawTexture(new Rect(0, 0, fw, fh), manaBottleAreaBack);

		float bottleWidth = fw * perctManaBottle.z;
		float bottleHeight = fh * perctManaBottle.w;

		Rect bottleRect = new Rect(fw * perctManaBottle.x, fh * perctManaBottle.y, bottleWidth, bottleHeight);

		// Fill fraction of current to maximum mana; for example 30/120 = 0.25.
		float amount = (float)GameVars.Instance.products.GetProductCount(Products.ProductTypes.Mana)/GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Mana);

		//mask
		GUI.BeginGroup(bottleRect);
		// Masking: this clip group starts (1-amount) of the bottle's height down, and the liquid
		// is drawn shifted up by the same amount. With amount 0.25 it starts 75% down, so only the
		// bottom quarter of the aligned texture shows.
		GUI.BeginGroup(new Rect(0, bottleRect.height * (1 - amount), bottleRect.width, bottleRect.height));

		Color savedColor = GUI.color;
		GUI.color = _nowCol;
		GUI.DrawTexture(new Rect(0, -bottleRect.height*(1-amount), bottleRect.width, bottleRect.height), manaTexture);
		GUI.color = new Color(1f, 1f, 1f, 0.25f);
		// A second pass at 25% white lightens the tinted liquid.
		GUI.DrawTexture(new Rect(0, -bottleRect.height * (1 - amount), bottleRect.width, bottleRect.height), manaTexture);
		GUI.color = savedColor;
		GUI.EndGroup();
		
		GUI.DrawTexture(new Rect(0, 0, bottleWidth, bottleHeight), manaBottleTexture);
		// This label has no text; it exists to carry the count/max tooltip over the bottle.
		GUI.Label(new Rect(0, 0, bottleWidth, bottleWidth), new GUIContent("", GameVars.Instance.products.GetProductCount(Products.ProductTypes.Mana) + "/" + (GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Mana))), manaBottleTextSyle);
		
		GUI.EndGroup();
		// Closes the bottle group and then the panel group.
		GUI.EndGroup();

		return fw;
	}

	public void DrawMessageSystem()
	{
		// Only the front message in MessageSystem.Messages is shown, as a clickable button.
		if (!MessageSystem.showMessages) return;
		if (MessageSystem.Messages.Count > 0)
		{
			//code for new message
			if (color.a < 1f) color.a += Time.deltaTime;

			_msgShowTimeElapsed -= Time.deltaTime;
			GUI.enabled = true;
			GUI.color = color;
			var messageR = UI.CalculateRect(rectMessage);
			// GUIStyle is a class, so the font size is written into the shared messageStyle
			// itself.
			var style = messageStyle;
			style.fontSize = (int)(messageR.height/2f);
			// The width grows with message length: a rect 40 pixels high gives font 20, and a
			// 16-character message gives a width of 400, centred at Screen.width/2 - 200.
			messageR.width = style.fontSize*(MessageSystem.Messages[0].Length + 4);
			messageR.x = Screen.width / 2 - messageR.width / 2;

			// An expired or clicked message is removed, and the alpha and the 10-second timer are
			// reset for the next message.
			if (_msgShowTimeElapsed <= 0)
			{
				color.a = 0f;
				_msgShowTimeElapsed = 10f;
				MessageSystem.Messages.RemoveAt(0);
			}
			else
			{
				if (!NoActive.Contains(messageR)) NoActive.Add(messageR);

				if (GUI.Button(messageR, MessageSystem.Messages[0], style))
				{
					color.a = 0f;
					_msgShowTimeElapsed = 10f;
					MessageSystem.Messages.RemoveAt(0);
				}
			}
		}
	}
	#endregion
}
