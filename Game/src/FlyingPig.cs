/*
 * Enemy that turns and flies toward a shared target at its spawn point's height. While within
 * maxDistanceToSteal of the target, it takes WalkthroughCost products every two seconds. After
 * three thefts it heads back to its spawn point and destroys itself there. BeforeDie hands back
 * what was taken plus the loot, and AfterSpawn builds the die sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingPig : BaseEnemy
{
    public int moveSpeed;
    public int rotationSpeed;
    public int maxDistance;
    private Transform myTransform;
    public Vector3 target;
    public int maxDistanceToSteal;
    public int productsStealedCount;
    public int productsStealed;
    private float stealTimer;
    private Vector3 spawnPos;
    private int spawnIndex;

    protected override void Init()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks index 0, 1 or 2
        // of FlyingPigSpawnPos.
        spawnIndex = Random.Range(0, 3);
        stealTimer = 0;
        maxDistanceToSteal = 100;
        myTransform = transform; //take the transform

        spawnPos = GameObjectsDictionaryLinks.Links.EnemiesVars.FlyingPigSpawnPos[spawnIndex].position;
        target = GameObjectsDictionaryLinks.Links.EnemiesVars.FlyingPigTargetPos.position;
        // With the target at the spawn point's height, the look direction stays level whenever the
        // pig flies at that height.
        target.y = spawnPos.y;

        AddBehaviour(new CustomAnimation(Character));
        AddBehaviour(new Spawn(Character));
        AddBehaviour(new CustomAction(Character));
    }

    public override void AfterSpawn()
    {
        if (!SystemVars.Instance.EnemiesList.Contains(this))
            SystemVars.Instance.EnemiesList.Add(this);

        productsStealed = 0;

        System.Action destroyEnemy = () =>
            {
                SystemVars.Instance.EnemiesList.Remove(this);
                Destroy(gameObject);
            };
        // Dying first runs the "die" animation through CustomAnimation, then CustomAction removes
        // the pig from the enemy list and destroys it.
        _dieStates = new List<BehaviourState> { new BehaviourState(typeof(CustomAnimation), null, "die"), new BehaviourState(typeof(CustomAction), null, destroyEnemy), };
    }

    protected void Update()
    {
        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target - myTransform.position), rotationSpeed * Time.deltaTime);

        if (Vector3.Distance(target, myTransform.position) >= maxDistance)
        {
            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
        }

        if (Vector3.Distance(target, myTransform.position) <= maxDistanceToSteal)
        {

            stealTimer += Time.deltaTime;
            // Example: stealTimer crosses 2.0 after about two seconds in range, one theft happens
            // and the timer restarts, so three thefts take about six seconds.
            if (stealTimer >= 2.0f)
            {
                productsStealed = GameVars.Instance.products.TakeProducts(WalkthroughCost, myTransform.position);
                productsStealedCount++;
                if (!AnimationIsPlaying("walkfull"))
                    CrossfadeAnimation("walkfull");

                stealTimer = 0;
            }

            // This is true only after the switch below, so the pig is removed once it comes within
            // maxDistanceToSteal of its spawn point.
            if (target == spawnPos)
            {
                SystemVars.Instance.EnemiesList.Remove(this);
                Destroy(gameObject);
            }
        }

        if (productsStealedCount == 3)
            target = spawnPos;
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Example: a cost of 5 wood and two thefts add back 10 wood before the loot is granted.
    /// </summary>
    protected override void BeforeDie()
    {
        //Инвертируем отбираемые продукты
        foreach (var productItem in WalkthroughCost)
            GameVars.Instance.products.AddProduct(new Products.ProductItem(productItem.Type, productItem.Amount * productsStealedCount));

        //Отдаем бонус если его не забрали
        foreach (var loot in Loot)
        {
            Products.ProductItem product = loot.Product;
            GameVars.Instance.products.AddProduct(new Products.ProductItem(product.Type, product.Amount));
        }
    }

    protected override void Stealing()
    {
    }
}
