using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Cursor : MonoBehaviour
{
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

	public static GameObject particleInst;

	public List<Cursor.CursorData> cursors;

	private Dictionary<Cursor.CursorType, KeyValuePair<string, string>> cursorsDictionary;

	private Dictionary<Cursor.CursorType, KeyValuePair<Texture, Texture>> cursorsDictionaryTexture;

	public string cursorCurent;

	public Texture cursorCurentTexture;

	public LayerMask buildingsLayerMask;

	private BaseBuilding BuildingCurent;

	private LightPulsing PulsingCurent;

	private HiddenBonus BonusCurent;

	private BaseEnemy EnemyCurent;

	private BaseCharacter CharacterCurent;

	private MouseSound mouseSoundCurent;

	private BrightnesChange brightnesChangeCurent;

	private void Awake()
	{
		Cursor.particleInst = this.particle;
		this.cursorsDictionary = new Dictionary<Cursor.CursorType, KeyValuePair<string, string>>();
		this.cursorsDictionaryTexture = new Dictionary<Cursor.CursorType, KeyValuePair<Texture, Texture>>();
		foreach (Cursor.CursorData current in this.cursors)
		{
			this.cursorsDictionary.Add(current.type, new KeyValuePair<string, string>(current.path, current.activePath));
			this.cursorsDictionaryTexture.Add(current.type, new KeyValuePair<Texture, Texture>(current.texture, current.textureActive));
		}
		this.cursorCurent = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionary[SystemVars.Instance.cursorType].Key : this.cursorsDictionary[SystemVars.Instance.cursorType].Value);
		this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
	}

	private void Update()
	{
		Vector2 vector = Input.mousePosition;
		Screen.showCursor = (vector.x <= 0f || vector.x >= (float)Screen.width || vector.y <= 0f || vector.y >= (float)Screen.height || GameSettings.Instance.showCursor);
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit, float.PositiveInfinity, (int)this.buildingsLayerMask)) {
			
			if (!InGameGUI.NoActive.Any (new Func<Rect, bool> (rect => {
				return rect.Contains (new Vector2 (Input.mousePosition.x, (float)Screen.height - Input.mousePosition.y));
			})) && !GamePause.isPause && !GamePause.isStop) {
				
				HiddenBonus component = hit.collider.GetComponent<HiddenBonus> ();
				BaseBuilding component2 = hit.collider.GetComponent<BaseBuilding> ();
				LightPulsing component3 = hit.collider.GetComponent<LightPulsing> ();
				ClickableObject component4 = hit.collider.GetComponent<ClickableObject> ();
				BaseCharacter component5 = hit.collider.GetComponent<BaseCharacter> ();
				BaseEnemy component6 = hit.collider.GetComponent<BaseEnemy> ();
				RandomAnimation component7 = hit.collider.GetComponent<RandomAnimation> ();
				StoneObjectClick component8 = hit.collider.GetComponent<StoneObjectClick> ();
				MouseSound component9 = hit.collider.GetComponent<MouseSound> ();
				CharacterLepreQuest component10 = hit.collider.GetComponent<CharacterLepreQuest> ();
				Altar component11 = hit.collider.GetComponent<Altar> ();
				Mermaid component12 = hit.collider.GetComponent<Mermaid> ();
				BrightnesChange component13 = hit.collider.GetComponent<BrightnesChange> ();
				
				bool flag = !InGameGUI.NoActive.Any (new Func<Rect, bool> (rect => {
					return rect.Contains (new Vector2 (Input.mousePosition.x, (float)Screen.height - Input.mousePosition.y));
				}));
				
				if (component12 != null && Input.GetMouseButtonDown (0) && !DragCharacter.flagMouse && flag) {
					component12.MouseDown ();
				}
				
				if (component13 != null) {
					
					if (this.brightnesChangeCurent != component13) {
						if (this.brightnesChangeCurent != null) {
							this.brightnesChangeCurent.MouseExit ();
						}
						this.brightnesChangeCurent = component13;
					}
					component13.MouseOver ();
				} else if (this.brightnesChangeCurent != null) {
					this.brightnesChangeCurent.MouseExit ();
					this.brightnesChangeCurent = null;
				}
				
				if (component10 != null && Input.GetMouseButtonUp (0) && !DragCharacter.flagMouse && flag) {
					component10.MouseUp ();
				}
				if (component10 != null) {
					
					if (GameVars.Instance.isGodHand) {
						return;
					}
					
					SystemVars.Instance.cursorActive = true;
					this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
					return;
					
				} else {
					SystemVars.Instance.cursorActive = false;
				}
				
				if (component11 != null) {
					
					if (!GameVars.Instance.isGodHand) {
						this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
						return;
					}
					SystemVars.Instance.cursorActive = true;
					
				} else {
					SystemVars.Instance.cursorActive = false;
				}
								
				if (component9 != null) {
					if (component9 != this.mouseSoundCurent) {
						this.mouseSoundCurent = component9;
						component9.MouseEnter ();
					}
				} else {
					this.mouseSoundCurent = null;
				}
				if (component7 != null) {
					component7.MouseOver ();
				}
				
				if (component8 != null && Input.GetMouseButtonUp (0) && !DragCharacter.flagMouse && flag) {
					component8.OnMouseUp ();
				}
				
				if (component6 != null) {
					if (this.EnemyCurent != component6) {
						if (this.EnemyCurent != null) {
							this.EnemyCurent.MouseExit ();
						}
						this.EnemyCurent = component6;
					}
					component6.MouseOver ();
					if (Input.GetMouseButtonDown (0) && !DragCharacter.flagMouse && flag) {
						component6.MouseDown ();
					}
				} else if (this.EnemyCurent != null) {
					this.EnemyCurent.MouseExit ();
					this.EnemyCurent = null;
				}
				
				if (component5 != null) {
					if (this.CharacterCurent != component5) {
						if (this.CharacterCurent != null) {
							this.CharacterCurent.MouseExit ();
						}
						this.CharacterCurent = component5;
					}
					component5.MouseOver ();
					if (Input.GetMouseButtonDown (0) && flag) {
						component5.MouseDown ();
					}
				} else if (this.CharacterCurent != null) {
					this.CharacterCurent.MouseExit ();
					this.CharacterCurent = null;
				}
				
				if (component3 != null) {
					if (this.PulsingCurent != component3) {
						if (this.PulsingCurent != null) {
							this.PulsingCurent.MouseExit ();
						}
						this.PulsingCurent = component3;
					}
					component3.MouseOver ();
				} else if (this.PulsingCurent != null) {
					this.PulsingCurent.MouseExit ();
					this.PulsingCurent = null;
				}
				
				if (component != null) {
					if (this.BonusCurent != component) {
						if (this.BonusCurent != null) {
							this.BonusCurent.CursorExit ();
						}
						this.BonusCurent = component;
					}
					component.Over ();
					if (Input.GetMouseButtonUp (0) && !DragCharacter.flagMouse && flag) {
						component.Click ();
					}
				} else if (this.BonusCurent != null) {
					this.BonusCurent.CursorExit ();
					this.BonusCurent = null;
				}
				
				if (component4 != null && Input.GetMouseButtonDown (0) && !DragCharacter.flagMouse && flag) {
					component4.Click ();
				}
				
				if (component2 != null) {
					if (this.BuildingCurent != component2) {
						if (this.BuildingCurent != null) {
							this.BuildingCurent.CursorExit ();
						}
						this.BuildingCurent = component2;
					}
					component2.Over ();
					if (Input.GetMouseButtonUp (0) && !DragCharacter.flagMouse && flag) {
						component2.MouseUp ();
					}
					if (Input.GetMouseButtonDown (0) && !DragCharacter.flagMouse && flag) {
						component2.MouseDown ();
					}
				} else if (this.BuildingCurent != null) {
					this.BuildingCurent.CursorExit ();
					this.BuildingCurent = null;
				}
				this.cursorCurentTexture = ((!SystemVars.Instance.cursorActive) ? this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Key : this.cursorsDictionaryTexture[SystemVars.Instance.cursorType].Value);
				return;
			}
		}
		SystemVars.Instance.cursorActive = false;
		if (GameVars.Instance.isGodHand) {
			SystemVars.Instance.cursorType = Cursor.CursorType.Magic;
		} else {
			SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
		}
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
		if (!Screen.showCursor)
		{
			Screen.showCursor = false;
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y, 64f, 64f), this.cursorCurentTexture);
		}
	}
}
