/*
 * Enemy that shows its name and HP on screen in red. On death it disables its collider and grants
 * loot through a single chance roll.
 */
using System.Linq;
using UnityEngine;

public class Spider : BaseEnemy
{
    void OnGUI()
    {
        Rect screenPosition = GameObjectToScreenPoint.GetRectangle(gameObject);
        GUI.Label(screenPosition, Name + " [" + HP + "]", new GUIStyle
                                                              {
                                                              alignment = TextAnchor.UpperCenter,
                                                              clipping = TextClipping.Overflow,
                                                              normal = new GUIStyleState { textColor = Color.red }
                                                          });
    }

    protected override void Init()
    {
        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new Walk(Character));
        AddBehaviour(new CustomAction(Character));
    }

    protected override void BeforeDie()
    {
        gameObject.collider.enabled = false;

        //Шанс лута
        float rand = Random.Range(0, 100);
        // Random.Range(0, 100) uses the int overload, so rand is a whole number from 0 to 99. One
        // roll serves every entry: with rand 40, loot with DropChance 50 drops and loot with 30
        // does not.
        var lootsList = Loot.Where(loot => loot.DropChance >= rand).ToList();
        foreach (var loot in lootsList)
        {
            GameVars.Instance.products.AddProduct(loot.Product);
        }
    }

    protected override void Stealing()
    {
    }
}
