/*
 * Keeps one shared, lazily created set of game-wide state: the resource collections, the selected
 * character, the god-hand magic mode and three event channels that other code raises through the
 * Invoke methods. Character selection can be changed either by index or by character, and the two
 * setters call each other. Both setters read SystemVars.Instance.CharacterList, so that list
 * decides which characters can be picked and in what order. Population is not stored; it is summed
 * from the houses on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameVars {
    public enum Layers { Default = 0, OverlayObjects = 9, MutualObjects = 16 }
    public delegate void PartyEventHandler( Theatre.PartyType partyType );
    public delegate void ProductGetEventHandler( object product, int count );
    public delegate void BuildLevelupEventHandler( BaseBuilding.BuildingId buildingId, int lvl );
    #region Fields and Properties

    public Products products;
    public Technology technology;
    public Artifacts artifacts;
    public WorkshopProducts workshopProducts;
    public Souvenir souvenirs;
    public Achievements achievements;
    public int treasureFinded;
    public bool isTimeQuestAchieviementFailed;
    /// <summary> Если перетаскиваем всю группу, а не отдельного персонажа </summary>
    public bool charactedDrag = false;
    private BaseCharacter _selectedBaseCharacter; // Выделенный в данный момент персонаж
    private int _selectedBaseCharacterIndex; // Индекс выделенного персонажа
    private bool _isGodHand; // Указывает на то выбрана ли на данный момент божья длань или нет
    public static GameVars _instance;

    /// <summary>
    /// Wraps out-of-range values around the list. With 3 characters, -1 selects index 2 and 3
    /// selects index 0.
    /// </summary>
    public int selectedBaseCharacterIndex {
        get { return _selectedBaseCharacterIndex; }
        set {
            // Stops the mutual recursion with selectedBaseCharacter: that setter sets this index
            // again, and the value is then already stored.
            if ( _selectedBaseCharacterIndex == value )
                return;

            List<BaseCharacter> characters = SystemVars.Instance.CharacterList;

            if ( value < 0 ) {
                value = characters.Count - 1;
            } else if ( value >= SystemVars.Instance.CharacterList.Count ) {
                value = 0;
            }

            _selectedBaseCharacterIndex = value;
            // Runs the character setter, which sets charactedDrag to true. The next line clears it
            // again, so selecting by index never leaves a drag active.
            selectedBaseCharacter = characters[value];
            charactedDrag = false;
        }
    }


    public BaseCharacter selectedBaseCharacter {
        get {
            // Picks the first character the first time it is read while nothing is selected. A
            // read can therefore change state and switch layers and cameras.
            if ( _selectedBaseCharacter == null && SystemVars.Instance.CharacterList.Count > 0 )
                selectedBaseCharacter = SystemVars.Instance.CharacterList[0];
            return _selectedBaseCharacter;
        }
        set {
            // Null or the current character skips the swap. The old character's face camera and
            // GUI texture are turned off and its model goes back to layer 10, and the new one gets
            // layer 12.
            if ( value != null && value != _selectedBaseCharacter ) {
                if ( _selectedBaseCharacter != null ) {
                    _selectedBaseCharacter.faceCamera.enabled = false;
                    _selectedBaseCharacter.GUI_Texture.enabled = false;
                    ChangeLayerRecursive.ChangeLayer( _selectedBaseCharacter.AnimationObject.transform, (int)Layer.Char );
                }
                _selectedBaseCharacter = value;
                _selectedBaseCharacter.faceCamera.enabled = true;
                _selectedBaseCharacter.GUI_Texture.enabled = true;
                
                ChangeLayerRecursive.ChangeLayer( _selectedBaseCharacter.AnimationObject.transform, 12 );
                // Keeps the index in step with the character. A character that is not in the list
                // gives -1, which the index setter wraps to the last entry and selects instead.
                selectedBaseCharacterIndex = SystemVars.Instance.CharacterList.FindIndex( c => c == value );
            }
            
            charactedDrag = value != null;
        }
    }

    public AMagic selectedMagic {
        // Returns a new MagicWorkSpeedUp on every read while the god hand is active, and null
        // otherwise.
        get { return isGodHand ? new MagicWorkSpeedUp() : null; }
    }

    public bool isGodHand {
        get { return _isGodHand; }
        set {
            // The cursor type follows the flag, so turning the god hand on or off also switches
            // the magic cursor.
            SystemVars.Instance.cursorType = value ? Cursor.CursorType.Magic : Cursor.CursorType.Normal;
            _isGodHand = value;
        }
    }

    public int population {
        get { return SystemVars.Instance.HouseList.Sum( building => building.population ); }
    }

    /// <summary>
    /// The public setter lets callers replace or clear the shared instance. Clearing it makes the
    /// next read build a fresh one.
    /// </summary>
    public static GameVars Instance {
        get { return _instance ?? (_instance = new GameVars()); }
        set { _instance = value; }
    }

    public event ProductGetEventHandler ProductGetEvent;
    public event PartyEventHandler PartyEvent;
    public event BuildLevelupEventHandler BuildLevelupEvent;

    public void InvokeProductGetEvent( object product, int count ) {
        // Each Invoke method does nothing when the event has no subscribers.
        if ( ProductGetEvent != null ) ProductGetEvent.Invoke( product, count );
    }

    public void InvokePartyEvent( Theatre.PartyType partyType ) {
        if ( PartyEvent != null ) PartyEvent.Invoke( partyType );
    }
    public void InvokeBuildLevelUpEvent( BaseBuilding.BuildingId buildingId, int lvl ) {
        if ( BuildLevelupEvent != null ) BuildLevelupEvent.Invoke( buildingId, lvl );
    }
    
    private GameVars() {
        // Assigning null skips the selection swap and only sets charactedDrag to false.
        selectedBaseCharacter = null;
        products = new Products();
        technology = new Technology();
        artifacts = new Artifacts();
        workshopProducts = new WorkshopProducts();
        souvenirs = new Souvenir();
        achievements = new Achievements();
    }
    #endregion
}
