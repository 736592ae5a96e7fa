/*
 * Draws a software mouse cursor and passes hover and click events to the scene object under the
 * pointer. Awake builds two tables keyed by CursorType from the inspector's cursors list. Each
 * Update raycasts from the main camera against buildingsLayerMask, asks the hit collider for a set
 * of components and forwards over, exit and click calls to them. It remembers the last hovered
 * object of each kind so that it can send an exit call when the pointer moves away. Update writes
 * SystemVars.Instance.cursorType and cursorActive, picks the texture from them, and OnGUI draws
 * that texture while the system cursor is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Cursor : MonoBehaviour
{
	/// <summary>
	/// One inspector entry; Awake stores its normal path and texture as a Key and its active ones
	/// as a Value.
	/// </summary>
	[Serializable]
	public class CursorData
	{
		public Cursor.CursorType type;

		public string path;

		public string activePath;

		public Texture texture;

		public Texture textureActive;
	}

	public enum CursorType
	{
		Normal,
		Work,
		Magic,
		Attack
	}

	public GameObject particle;

	/// <summary>
	/// Static copy of particle, set in Awake; it stays null until a Cursor has woken.
	/// </summary>
	public static GameObject particleInst;

	public List<Cursor.CursorData> cursors;

	private Dictionary<Cursor.CursorType, KeyValuePair<string, string>> cursorsDictionary;

	/// <summary>
	/// Update reads this every frame to pick cursorCurentTexture: Key while cursorActive is false,
	/// Value while it is true.
	/// </summary>
	private Dictionary<Cursor.CursorType, KeyValuePair<Texture, Texture>> cursorsDictionaryTexture;

	public string cursorCurent;

	public Texture cursorCurentTexture;

	public LayerMask buildingsLayerMask;

	/// <summary>
	/// Each of these fields holds the object of its kind that was hovered last frame. When the
	/// target changes or hovering stops, the old object gets its exit call.
	/// </summary>
	private BaseBuilding BuildingCurent;

	private LightPulsing PulsingCurent;

	private HiddenBonus BonusCurent;

	private BaseEnemy EnemyCurent;

	private BaseCharacter CharacterCurent;

	/// <summary>
	/// Used only so that MouseEnter fires once when a new sound object comes under the pointer; no
	/// exit call is sent.
	/// </summary>
	private MouseSound mouseSoundCurent;

	private BrightnesChange brightnesChangeCurent;

	private void Awake()
	{
		Cursor.particleInst = this.particle;
		this.cursorsDictionary = new Dictionary<Cursor.CursorType, KeyValuePair<string, string>>();
		this.cursorsDictionaryTexture = new Dictionary<Cursor.CursorType, KeyValuePair<Texture, Texture>>();
		// Add throws if two entries share a type, so each CursorType may appear only once in
		// cursors.
		foreach (Cursor.CursorData current in this.cursors)
		{
			this.cursorsDictionary.Add(current.type, new KeyValuePair<string, string>(current.path, current.activePath));
			this.cursorsDictionaryTexture.Add(current.type, new KeyValuePair<Texture, Texture>(current.texture, current.textureActive));
		}
		// This throws KeyNotFoundException if the current cursorType has no entry in cursors.
		this.cursorCurent = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionary[SystemVars.Instance.cursorType].Key : this.cursorsDictionary[SystemVars.Instance.cursorType].Value);
		this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
	}

	private void Update()
	{
		Vector2 mousePosition = Input.mousePosition;
		// The system cursor shows when the pointer is on or past a screen edge (for example x = 0
		// or x = Screen.width), or when GameSettings asks for it; otherwise OnGUI draws the
		// texture.
		Screen.showCursor = (mousePosition.x <= 0f || mousePosition.x >= Screen.width || mousePosition.y <= 0f || mousePosition.y >= Screen.height || GameSettings.Instance.showCursor);
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit, float.PositiveInfinity, (int)this.buildingsLayerMask)) {
			
			// GUI rects use a top-left origin, so the mouse y is flipped: on a 768-high screen,
			// mouse y 700 becomes 68. Over any such rect, or while paused or stopped, control
			// falls to the reset at the end.
			if (!InGameGUI.NoActive.Any (new Func<Rect, bool> (rect => {
				return rect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			})) && !GamePause.isPause && !GamePause.isStop) {
				
				HiddenBonus hiddenBonus = hit.collider.GetComponent<HiddenBonus> ();
				BaseBuilding building = hit.collider.GetComponent<BaseBuilding> ();
				LightPulsing lightPulsing = hit.collider.GetComponent<LightPulsing> ();
				ClickableObject clickableObject = hit.collider.GetComponent<ClickableObject> ();
				BaseCharacter character = hit.collider.GetComponent<BaseCharacter> ();
				BaseEnemy enemy = hit.collider.GetComponent<BaseEnemy> ();
				RandomAnimation randomAnimation = hit.collider.GetComponent<RandomAnimation> ();
				StoneObjectClick stoneObjectClick = hit.collider.GetComponent<StoneObjectClick> ();
				MouseSound mouseSound = hit.collider.GetComponent<MouseSound> ();
				CharacterLepreQuest lepreQuest = hit.collider.GetComponent<CharacterLepreQuest> ();
				Altar altar = hit.collider.GetComponent<Altar> ();
				Mermaid mermaid = hit.collider.GetComponent<Mermaid> ();
				BrightnesChange brightnesChange = hit.collider.GetComponent<BrightnesChange> ();
				
				bool outsideGui = !InGameGUI.NoActive.Any (new Func<Rect, bool> (rect => {
					return rect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
				}));
				
				// Most click paths also require that no character is being dragged, so no click is
				// passed on during a drag.
				if (mermaid != null && Input.GetMouseButtonDown (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
					mermaid.MouseDown ();
				}
				
				if (brightnesChange != null) {
					
					if (this.brightnesChangeCurent != brightnesChange) {
						if (this.brightnesChangeCurent != null) {
							this.brightnesChangeCurent.MouseExit ();
						}
						this.brightnesChangeCurent = brightnesChange;
					}
					brightnesChange.MouseOver ();
				} else if (this.brightnesChangeCurent != null) {
					this.brightnesChangeCurent.MouseExit ();
					this.brightnesChangeCurent = null;
				}
				
				if (lepreQuest != null && Input.GetMouseButtonUp (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
					lepreQuest.MouseUp ();
				}
				// Over the leprechaun, Update returns early whether or not god hand is on. No
				// handler below runs that frame, and the remembered hover objects keep their
				// state.
				if (lepreQuest != null) {
					
					if (GameVars.Instance.isGodHand) {
						return;
					}
					
					SystemVars.Instance.cursorActive = true;
					// cursorActive was just set true, so this always picks the active texture.
					this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
					return;
					
				} else {
					SystemVars.Instance.cursorActive = false;
				}
				
				// Without god hand, Update returns here with the normal texture, because
				// cursorActive was cleared just above, and the handlers below are skipped.
				if (altar != null) {
					
					if (!GameVars.Instance.isGodHand) {
						this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
						return;
					}
					SystemVars.Instance.cursorActive = true;
					
				} else {
					// From here on, cursorActive is true only over an altar while god hand is on.
					SystemVars.Instance.cursorActive = false;
				}
								
				if (mouseSound != null) {
					if (mouseSound != this.mouseSoundCurent) {
						this.mouseSoundCurent = mouseSound;
						mouseSound.MouseEnter ();
					}
				} else {
					this.mouseSoundCurent = null;
				}
				if (randomAnimation != null) {
					randomAnimation.MouseOver ();
				}
				
				// This fires on button release, whereas enemy and clickable clicks fire on press.
				if (stoneObjectClick != null && Input.GetMouseButtonUp (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
					stoneObjectClick.OnMouseUp ();
				}
				
				if (enemy != null) {
					if (this.EnemyCurent != enemy) {
						if (this.EnemyCurent != null) {
							this.EnemyCurent.MouseExit ();
						}
						this.EnemyCurent = enemy;
					}
					enemy.MouseOver ();
					if (Input.GetMouseButtonDown (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
						enemy.MouseDown ();
					}
				} else if (this.EnemyCurent != null) {
					this.EnemyCurent.MouseExit ();
					this.EnemyCurent = null;
				}
				
				if (character != null) {
					if (this.CharacterCurent != character) {
						if (this.CharacterCurent != null) {
							this.CharacterCurent.MouseExit ();
						}
						this.CharacterCurent = character;
					}
					character.MouseOver ();
					// Unlike the other click paths, this one does not check
					// DragCharacter.isHoldingCharacter.
					if (Input.GetMouseButtonDown (0) && outsideGui) {
						character.MouseDown ();
					}
				} else if (this.CharacterCurent != null) {
					this.CharacterCurent.MouseExit ();
					this.CharacterCurent = null;
				}
				
				if (lightPulsing != null) {
					if (this.PulsingCurent != lightPulsing) {
						if (this.PulsingCurent != null) {
							this.PulsingCurent.MouseExit ();
						}
						this.PulsingCurent = lightPulsing;
					}
					lightPulsing.MouseOver ();
				} else if (this.PulsingCurent != null) {
					this.PulsingCurent.MouseExit ();
					this.PulsingCurent = null;
				}
				
				if (hiddenBonus != null) {
					if (this.BonusCurent != hiddenBonus) {
						if (this.BonusCurent != null) {
							this.BonusCurent.CursorExit ();
						}
						this.BonusCurent = hiddenBonus;
					}
					hiddenBonus.Over ();
					if (Input.GetMouseButtonUp (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
						hiddenBonus.Click ();
					}
				} else if (this.BonusCurent != null) {
					this.BonusCurent.CursorExit ();
					this.BonusCurent = null;
				}
				
				if (clickableObject != null && Input.GetMouseButtonDown (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
					clickableObject.Click ();
				}
				
				if (building != null) {
					if (this.BuildingCurent != building) {
						if (this.BuildingCurent != null) {
							this.BuildingCurent.CursorExit ();
						}
						this.BuildingCurent = building;
					}
					building.Over ();
					// A building gets MouseUp on the release frame and MouseDown on the press
					// frame.
					if (Input.GetMouseButtonUp (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
						building.MouseUp ();
					}
					if (Input.GetMouseButtonDown (0) && !DragCharacter.isHoldingCharacter && outsideGui) {
						building.MouseDown ();
					}
				} else if (this.BuildingCurent != null) {
					this.BuildingCurent.CursorExit ();
					this.BuildingCurent = null;
				}
				this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
				return;
			}
		}
		// This is reached when the ray hits nothing on the mask, the pointer is over GUI, or the
		// game is paused or stopped. The type falls back to Magic with god hand and to Normal
		// otherwise, and each remembered hover object gets its exit call and is cleared.
		SystemVars.Instance.cursorActive = false;
		if (GameVars.Instance.isGodHand) {
			SystemVars.Instance.cursorType = Cursor.CursorType.Magic;
		} else {
			SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
		}
		// It is cleared without a call, so the next hover fires MouseEnter again.
		this.mouseSoundCurent = null;
		if (this.brightnesChangeCurent != null) {
			this.brightnesChangeCurent.MouseExit ();
			this.brightnesChangeCurent = null;
		}
		
		if (this.CharacterCurent != null) {
			this.CharacterCurent.MouseExit ();
			this.CharacterCurent = null;
		}
		if (this.BonusCurent != null) {
			this.BonusCurent.CursorExit ();
			this.BonusCurent = null;
		}
		if (this.EnemyCurent != null) {
			this.EnemyCurent.MouseExit ();
			this.EnemyCurent = null;
		}
		if (this.PulsingCurent != null) {
			this.PulsingCurent.MouseExit ();
			this.PulsingCurent = null;
		}
		if (this.BuildingCurent != null) {
			this.BuildingCurent.CursorExit ();
			this.BuildingCurent = null;
		}
		this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
	}

	private void OnGUI()
	{
		// The texture is drawn 64 by 64 with its top-left corner at the pointer, in GUI
		// coordinates where y grows downward. A depth of 0 draws it in front of GUI with a higher
		// depth.
		if (!Screen.showCursor)
		{
			Screen.showCursor = false;
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y, 64f, 64f), this.cursorCurentTexture);
		}
	}
}
