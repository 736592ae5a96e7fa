/*
 * Enemy that walks toward a random entry of EnemiesTargetPos. Stealing swaps the visible sword for
 * a bag, and Update then keeps the "runwithbag" clip looping. On death the collider is disabled
 * and every loot product is granted.
 */
using UnityEngine;

public class Knight : BaseEnemy
{
    public Vector3 target;
    public int productsStealed;
    public GameObject bag;
    public GameObject sword;
    private bool _haveSword = true;

    protected override void Init()
    {
        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new Walk(Character));
        AddBehaviour(new CustomAction(Character));

        // Random.Range with int arguments excludes the count, so any index of the list can be
        // picked.
        target = GameObjectsDictionaryLinks.Links.EnemiesVars.EnemiesTargetPos[Random.Range(0, GameObjectsDictionaryLinks.Links.EnemiesVars.EnemiesTargetPos.Count)].position;
        bag.renderer.enabled = false;
        // _haveSword guards every sword renderer access when no sword is assigned.
        if(sword == null)
            _haveSword = false;
        if(_haveSword)
            sword.renderer.enabled = true;

        AnimationObject.animation.Play("walk0");
    }

    public override void AfterSpawn()
    {
        base.AfterSpawn();
        productsStealed = 0;
        AnimationObject.animation.Play("walk0");
    }

    protected void Update()
    {
        //stateMashine processing
        if (isProductsStolen && !AnimationObject.animation.IsPlaying("runwithbag"))
        {
            AnimationObject.animation.Play("runwithbag");
        }
    }

    protected override void Stealing()
    {
        isProductsStolen = true;
        bag.renderer.enabled = true;
        if(_haveSword)
            sword.renderer.enabled = false;
    }

    protected override void BeforeDie()
    {
        gameObject.collider.enabled = false;

        // Every loot entry is added with no drop-chance roll.
        foreach (var loot in Loot)
        {
            GameVars.Instance.products.AddProduct(loot.Product);
        }
    }
}
