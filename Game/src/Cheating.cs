/*
 * Provides a debug panel, toggled with the C key, that adds products, workshop items, souvenirs,
 * technologies and artifacts to the game state and changes the game speed. Awake decides once
 * whether the component runs at all. Update flips the open flag, and OnGUI draws the panel through
 * PopupGUI with OnGUICheat as its body. A single ProductItem holds the type and amount chosen in
 * the panel from one frame to the next.
 */
using System;
using UnityEngine;

public class Cheating : MonoBehaviour
{
    /// <summary>
    /// Read only in Awake, so setting it later does not enable a component that already exists.
    /// </summary>
    public static bool _enable = false;
    private Boolean _open;
    private Products.ProductItem _productItem;
    private String[] _toolbar;
    private Array _values;
    private Vector2 _scV0 = Vector2.zero;
    private Vector2 _scV1 = Vector2.zero;
    private Vector2 _scV2 = Vector2.zero;
    private Vector2 _scV3;

    private void Awake()
    {
        // A disabled MonoBehaviour gets no Update or OnGUI calls, so outside the editor the panel
        // cannot open unless _enable was set first.
        enabled = _enable || Application.isEditor;
        _productItem = new Products.ProductItem();
        _toolbar = Enum.GetNames(typeof(Products.ProductTypes));
        _values = Enum.GetValues(typeof(Products.ProductTypes));
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.C))
            _open = !_open;
    }

    private void OnGUI()
    {
        if (!_open) return;
        // The popup's return value becomes the new open state, so closing the popup hides the
        // panel until C is pressed again.
        _open = PopupGUI.DrawCenterPopup(OnGUICheat, "Close");
    }

    private void OnGUICheat()
    {
        var selectedType = _productItem.Type;
        // Underscores in enum names are shown as spaces; after the first frame the replace finds
        // nothing left to change.
        for (var i = 0; i < _toolbar.Length; i++)
        {
            String s = _toolbar[i];
            s = s.Replace("_", " ");
            _toolbar[i] = s;
        }
        int typeIndex;
        // Finds the toolbar slot of the current type by comparing its name with each enum value's
        // name.
        for (typeIndex = 0; typeIndex < _values.Length; typeIndex++)
            if (selectedType.ToString() == _values.GetValue(typeIndex).ToString())
                break;
        typeIndex = GUILayout.Toolbar(typeIndex, _toolbar);
        _productItem.Type = (Products.ProductTypes)_values.GetValue(typeIndex);

        // Non-numeric or empty input makes int.Parse throw, and the catch sets the amount to 0;
        // typing "12a" therefore resets the field to 0.
        try
        {
            _productItem.Amount = int.Parse(GUILayout.TextField(_productItem.Amount.ToString()));
        }
        catch (Exception)
        {
            _productItem.Amount = 0;
        }

        if (GUILayout.Button("Add " + _productItem))
        {
            GameVars.Instance.products.AddProduct(_productItem);
        }

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Open all menu btns"))
        {
            for (int i = 0; i < InGameGUI.activeObjects.Count; i++)
                InGameGUI.activeObjects[i] = true;
        }

        if (GUILayout.Button("Add MOAR products!"))
        {
            // Adds 5000 of every product type.
            foreach (Products.ProductTypes type in _values)
            {
                var product = new Products.ProductItem(type, 5000);
                
                GameVars.Instance.products.AddProduct(product);
            }
        }

        if (GUILayout.Button("Add MOAR workshopProducts!"))
        {
            foreach (WorkshopProducts.WorkshopProductRecipt r in GameObjectsDictionaryLinks.Links.workshopRecipts)
                GameVars.Instance.workshopProducts.AddItem(r.outProducts, r.count);
        }

        if (GUILayout.Button("Add MOAR souvenirs!"))
        {
            foreach (Souvenir.SouvenirRecipt r in GameObjectsDictionaryLinks.Links.souvenirRecipts)
                GameVars.Instance.souvenirs.AddItem(r.outProducts, r.count);
        }

        if (GUILayout.Button("Add MOAR technology!"))
        {
            // Grants each technology's price as products, then learns it.
            foreach (Technology.TechnologyItem i in GameVars.Instance.technology.technologyItems.Values)
            {
                GameVars.Instance.products.AddProduct(i.price);
                GameVars.Instance.technology.LearnTechnology(i.type);
            }
        }
        if (GUILayout.Button("Add MOAR artifacts!"))
        {
            foreach (Artifacts.ArtifactItem i in GameVars.Instance.artifacts.artifactItems.Values)
            {
                GameVars.Instance.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Gold, i.price));
                GameVars.Instance.artifacts.GetArtifact(i);
            }
        }

        // _scV2 keeps the scroll position from one frame to the next.
        _scV2 = GUILayout.BeginScrollView(_scV2);
        foreach (Technology.TechnologyItem t in GameVars.Instance.technology.technologyItems.Values)
        {
            // Technologies already learned get a disabled button; GUI.enabled is restored after
            // each button so the state does not carry over to the next one.
            if (GameVars.Instance.technology.IsLearned(t.type))
                GUI.enabled = false;

            if (GUILayout.Button(t.name + " :: " + t.comment))
            {
                GameVars.Instance.products.AddProduct(t.price);
                GameVars.Instance.technology.LearnTechnology(t.type);
            }

            GUI.enabled = true;
        }
        GUILayout.EndScrollView();

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical(GUILayout.MaxWidth(100));
        GUILayout.Label(Time.timeScale + " Speed:");
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        // Sets the global time scale between 0 and 10; GamePause.Unpause sets it back to 1.
        Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0, 10);
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();
    }
}
