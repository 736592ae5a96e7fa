/*
 * Runs a theatre whose menu offers parties. When a party's level, cost and cooldown checks pass,
 * clicking it plays the ghost character, spends the cost, casts happiness on every villager for
 * the party's lifetime and starts a cooldown. OnGUI shows either the full menu or the normal
 * building view with a cooldown progress bar. Update counts the cooldown down each frame and plays
 * the looping sound only while workers are present. _cooldown holds the time left and
 * curentCooldown the total it started from; both are set together when a party succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Theatre : BaseBuilding {
    [Serializable]
    public enum PartyType {
        Party1,
        Party2,
        Party3
    }

    [Serializable]
    public class Party {
        public PartyType type;
        public string name;
        public int needLvl;
        public string description;
        public float lifeTime;
        public List<Products.ProductItem> cost;
        public GUIStyle blocklAndIconStyle;
    }

    public CircusGhost character;

    /// <summary>
    /// Base pause after a party; the party's own lifetime is added on top when the cooldown starts.
    /// </summary>
    public float cooldown;

    /// <summary>
    /// Full length of the last started cooldown, used only as the divisor of the progress bar.
    /// </summary>
    public float curentCooldown;
    public List<Party> parties;
    public Texture mainBackTexture;
    public Texture mainBackTexture2;
    public Texture mainBackTexture3;
    //блоки слева вверху справа снизу сверху 0 во внутренней
    public Vector4 perctMainBack = new Vector4(0.1f, 0.2f, 0.8f, 0.8f);
    /// <summary>
    /// Fractions of the main panel: x is the vertical offset of the party blocks, y their width as
    /// a share of panel width, z their height as a share of panel height.
    /// </summary>
    public Vector3 perctInnerTopSize = new Vector3(0, 0.3f, 0.7f);
    /// <summary>
    /// Horizontal offset per party as a fraction of panel width, indexed like parties, so it needs
    /// at least as many entries as there are parties.
    /// </summary>
    public List<float> perctInnerLeft;
    public float divBlock = 0.4f;

    /// <summary>
    /// Close button rectangle as fractions of the panel size, measured from the screen origin
    /// because the button is drawn after the panel group is closed.
    /// </summary>
    public Vector4 perctCloseButton = new Vector4(0.73f, 1.07f, 0.1f, 0.07f);
    /// <summary>
    /// Divisor that turns the close button's smaller side into its font size.
    /// </summary>
    public float closeRatio = 2.5f;
    public GUIStyle closeButtonStyle;

    public GUIStyle textStyle;

    /// <summary>
    /// Seconds left before another party can start; zero or less allows parties.
    /// </summary>
    public float _cooldown;
    /// <summary>
    /// Extra gap between the building's screen rectangle and the progress bar drawn above it.
    /// </summary>
    public float ofsetYProgressBar;

    /// <summary>
    /// Builds the key from "ids_" plus the enum name, e.g. Party2 gives "ids_Party2".
    /// </summary>
    public static string GetLocalizationString(PartyType type) {
        return LocalizationVars.Instance.localizationStrings.GetString("ids_" + type);
    }

    protected override void Start() {
        base.Start();
        InGameGUI.activeObjects[6] = true;
        ChangeLayerRecursive.ChangeLayer(this.gameObject, ChangeLayerRecursive.Layers.Default);
    }

    protected override void OnGUI() {
        if (BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Mana)) {
            DrawTheatre();
        } else {
            base.OnGUI();
            // The bar appears only while cooling down, and curentCooldown > 0 keeps the division
            // valid. Example: cooldown 30 and lifetime 10 start both values at 40; 10 s later
            // _cooldown is 30 and the bar shows 75.
            if (_cooldown > 0 && curentCooldown > 0) {
                Rect r = this.gameObject.GetRectangle();
                r.height = 20;
                r.y -= r.height + ofsetYProgressBar;
                PopupGUI.DrawProgressBar(r, (int) (_cooldown/curentCooldown*100), 0, 100)();
            }
        }
    }

    private void DrawTheatre() {
        GUI.depth = 20;
        // Panel size and position are screen fractions: on a 1000×800 screen the defaults give an
        // 800×640 panel at (100, 160).
        float width = Screen.width*perctMainBack.z;
        float height = Screen.height*perctMainBack.w;

        Rect mainBackRect = new Rect(Screen.width*perctMainBack.x, Screen.height*perctMainBack.y, width, height);
        if (!InGameGUI.NoActive.Contains(mainBackRect)) InGameGUI.NoActive.Add(mainBackRect);

        GUI.BeginGroup(mainBackRect);
        GUI.Box(new Rect(0, 0, width, height), string.Empty, GUIStyle.none);
        GUI.DrawTexture(new Rect(0, 0, width, height), mainBackTexture);

        Rect innerTopRect = new Rect(0, height*perctInnerTopSize.x, width*perctInnerTopSize.y, height*perctInnerTopSize.z);

        for (int i = 0; i < parties.Count; i++) {
            Party party = parties[i];
            // Every party block copies the same top rectangle and shifts only its x by that
            // party's perctInnerLeft entry.
            Rect innerRect = new Rect(innerTopRect);
            innerRect.x += width*perctInnerLeft[i];
            GUI.DrawTexture(innerRect, mainBackTexture2);

            GUI.BeginGroup(innerRect);
            // Square button one third of the block height, centred horizontally, with its top at
            // one sixth of the block height (h/2 - h/3).
            Rect blockRect = new Rect(innerRect.width/2 - (innerRect.height/6), innerRect.height/2 - innerRect.height/3, innerRect.height/3, innerRect.height/3);
            // Disabled unless the level is reached, the products are in stock and no cooldown
            // runs; this also greys the description drawn below until GUI.enabled is reset after
            // the label.
            GUI.enabled = BuildingLevel >= party.needLvl && GameVars.Instance.products.ContainProducts(party.cost) && _cooldown <= 0;
            string localizationString = LocalizationVars.Instance.localizationStrings.GetString("ids_party" + party.name);
            if (GUI.Button(blockRect, new GUIContent(string.Empty, localizationString + "\n" + UI.LocalizationString("ids_party" + party.name + "tooltip")), party.blocklAndIconStyle)) {
                Audio.Play(Audio.Type.circus);
                character.Play(party.lifeTime);
                // Happiness, cooldown and the party event apply only when the cost is actually
                // removed; otherwise a message lists the missing cost.
                if (GameVars.Instance.products.RemoveProducts(party.cost)) {
                    foreach (var villager in SystemVars.Instance.CharacterList) {
                        villager.happiness.Cast(party.lifeTime);
                    }
                    // Example: cooldown 30 and a party lifetime of 10 lock all parties for 40
                    // seconds.
                    curentCooldown = _cooldown = cooldown + party.lifeTime;
                    GameVars.Instance.InvokePartyEvent(party.type);
                } else {
                    MessageSystem.AddMessage(Name, party.cost);
                }
            }

            //descriptionRect
            Rect descriptionRect = new Rect();
            descriptionRect.width = innerRect.width/1.2f;
            descriptionRect.height = blockRect.height*1.2f;
            descriptionRect.x = innerRect.width/2 - descriptionRect.width/2;
            // Description box sits directly under the button, 1.2 times its height and five sixths
            // of the block width, centred.
            descriptionRect.y = blockRect.height + blockRect.y;

            string costText = string.Empty;
            if (party.cost.Count > 0) {
                // Each cost item's string form followed by a blank line.
                costText = party.cost.Aggregate(string.Empty, (current, item) => current + (item + "\n\n"));
            }

            GUI.DrawTexture(descriptionRect, mainBackTexture3);
            // Font size is one ninth of the box's smaller side, so text scales with screen size.
            textStyle.fontSize = Mathf.RoundToInt(Mathf.Min(descriptionRect.width, descriptionRect.height)/9);
            // "|" in the localized description becomes a blank line.
            GUI.Label(descriptionRect, string.Format("\n{0}\n\n{1}\n{2}", localizationString, LocalizationVars.Instance.localizationStrings.GetString("ids_partyD" + party.description).Replace("|", "\n\n"), costText), textStyle);

            GUI.enabled = true;
            GUI.EndGroup();
        }

        GUI.EndGroup();

        Rect closeButtonRect = new Rect(width*perctCloseButton.x, height*perctCloseButton.y, width*perctCloseButton.z, height*perctCloseButton.w);
        closeButtonStyle.fontSize = Mathf.RoundToInt(Mathf.Min(closeButtonRect.width, closeButtonRect.height)/closeRatio);
        if (GUI.Button(closeButtonRect, LocalizationVars.Instance.localizationStrings.GetString("ids_close"), closeButtonStyle)) {
            // Same call that a click on the building makes.
            BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Mana);
        }
        // Hands the hovered button's tooltip to the shared tooltip display, or an empty string
        // when nothing is hovered.
        TooltipGUI.tooltipString.mainGUI = GUI.tooltip != null && GUI.tooltip != string.Empty ? GUI.tooltip : string.Empty;
    }

    protected override void MouseClick() {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Mana);
    }

    protected override void Update() {
        if (_audio != null) {
            if (WorkersList.Count > 0) {
                if (!_audio.isPlaying) _audio.Play();
            } else {
                _audio.Stop();
            }
        }
        if (_cooldown > 0) {
            // Counts down by frame time and may end slightly below zero; all checks use <= 0 or >
            // 0, so that still counts as finished.
            _cooldown -= Time.deltaTime;
        }
    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar) {
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base) {
    }
}
