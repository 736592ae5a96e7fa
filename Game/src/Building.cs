/*
 * A resource building holding a stock of products. Each finished work cycle gives Product to the
 * worker to carry to a warehouse, or adds it directly when there is no worker, and lowers the
 * stock, which regenerates by one every ProductCountRegeneration seconds. Work only advances while
 * stock remains. When empty, workers are sent away; if regeneration is off, the building destroys
 * itself once no workers remain. The stock setter clamps the value and picks a texture showing how
 * full the building is.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Building : BaseBuilding
{
    public List<Texture> ProductCountTextures;
    /// <summary>
    /// количество продуктов, которое может быть создано
    /// </summary>
    public int MaximumProductCount = 10;
    /// <summary>
    /// время восстановления избытка производства
    /// </summary>
    public float ProductCountRegeneration = 2f;
    public GameObject changeTextureGo;
    public bool showWorkingTime = true;
    public Artifacts.ArtifactTypes artifactItem;
    /// <summary>
    /// Backing field; assign through ProductCountAvailable so clamping and the texture update run.
    /// </summary>
    public int _productCountAvailable;
    /// <summary>
    /// Seconds accumulated toward the next regeneration step.
    /// </summary>
    public float _productCountRegenerationElapsed;
    private Dictionary<GameObject, Pathfinding.Path> paths;
    public float ofsetYProgressBar;

    /// <summary>
    /// x and y are anchor fractions of the marker size; z and w are its size, passed to
    /// UI.CalculateRect.
    /// </summary>
    private Vector4 rectMarktexture = new Vector4(0.5f, 0.5f, 20, 20);
    /// <summary>
    /// количество доступных продуктов для сбора
    /// </summary>
    public int ProductCountAvailable
    {
        get { return _productCountAvailable; }
        set
        {
            // Clamped into 0..MaximumProductCount; for example, 12 with a maximum of 10 becomes
            // 10.
            _productCountAvailable = Mathf.Max(0, Mathf.Min(MaximumProductCount, value));
            int viewNumber = 0;

            if (MaximumProductCount > 0)
            {
                // Example: 10 textures, maximum 10, stock 7 gives one texture per product and view
                // 10 - 7 = 3. A full stock gives 0. Stock 1 gives 9, the last index, which is
                // moved to 8 so the last texture stays reserved for empty.
                int texturesPerProduct = ProductCountTextures.Count / MaximumProductCount;
                viewNumber = System.Convert.ToInt16(ProductCountTextures.Count - (_productCountAvailable * (texturesPerProduct > 0 ? texturesPerProduct : 1)));
                if (viewNumber == (ProductCountTextures.Count - 1) && _productCountAvailable > 0)
                {
                    viewNumber--;
                }
                if (_productCountAvailable == 0)
                {
                    viewNumber = ProductCountTextures.Count - 1;
                }
            }

            // Out-of-range results leave the texture unchanged; for example, 3 textures with stock
            // 10 give -7.
            if (viewNumber >= 0 && viewNumber < ProductCountTextures.Count)
            {
                changeTextureGo.renderer.material.mainTexture = ProductCountTextures[viewNumber];
            }
        }
    }



    protected override void Start()
    {
        base.Start();
        // Starts full, going through the setter so the full texture is shown.
        ProductCountAvailable = MaximumProductCount;
    }

    protected override void Update()
    {
        // Repeated here so it also applies on frames where base.Update is skipped.
        if (build)
        {
            workingTimeLapsed = WorkingTime + 1;
        }
        // Base work progress runs only while stock remains.
        if (_productCountAvailable > 0)
        {
            base.Update();

            // Reapplies the work animation every frame while stock lasts.
            foreach (BaseCharacter ch in WorkersList)
            {
                ch.CrossfadeAnimation(workAnimation);
            }
        }
        else
        {
            // Copied because WorkedLeaved removes from WorkersList; workers carrying nothing are
            // released with an emptied behaviour list.
            List<BaseCharacter> workerList = new List<BaseCharacter>(WorkersList); 
            foreach (BaseCharacter ch in workerList)
            {
                if (ch.Product.Amount <= 0)
                {
                    WorkedLeaved(ch);
                    ch.SetStateList(new List<ICharacter.BehaviourState>());
                }
            }
        }

        if (_productCountAvailable < MaximumProductCount)
        {
            // The stock is empty and regeneration is off, so workers carrying a different product
            // are set to Idle.
            if (_productCountAvailable <= 0 && ProductCountRegeneration <= 0.0f)
            {
                foreach (BaseCharacter ch in WorkersList)
                {
                    if (ch.Product != this.Product)
                    {
                        ch.SetStateList(new List<ICharacter.BehaviourState>() { new ICharacter.BehaviourState(typeof(Idle)) });
                    }
                }

                // The carrier of the last load leaves once its way to the warehouse is found.
                if (WorkersList.Count == 0)
                    Destroy();
                // Returning here skips the regeneration step below.
                return;
            }

            if (ProductCountRegeneration > 0.0f)
            {
                // Example: with 2 seconds of regeneration, one product is added on the first frame
                // after the timer reaches 2, and the timer restarts at zero; that frame adds no
                // time.
                if (_productCountRegenerationElapsed >= ProductCountRegeneration)
                {
                    _productCountRegenerationElapsed = 0f;
                    ProductCountAvailable++;
                }
                else
                {
                    _productCountRegenerationElapsed += Time.deltaTime;
                }
            }
        }
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        // Stock is checked before base.WorkerArrived, so no slot is taken when empty; any refusal,
        // including the base's, clears the character's behaviour list.
        if (_productCountAvailable > 0 && base.WorkerArrived(character))
        {
            CharacterVars.Animations animationToDo = waitAnimation;
            if (_productCountAvailable > 0)
            {
                animationToDo = workAnimation;
            }
            character.CrossfadeAnimation(animationToDo);
            return true;
        }
        else
        {
            character.SetStateList(new List<ICharacter.BehaviourState>());
            return false;
        }
    }

    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
        // The building's artifact is granted on a completed cycle if it is not already learned.
        if (!GameVars.Instance.artifacts.IsLearned(artifactItem))
        {
            GameVars.Instance.artifacts.GetArtifact(artifactItem);
        }

        if (Product.Amount > 0)
        {
            if (baseCharacter != null)
            {
                baseCharacter.Product = Product;
                baseCharacter.GetNearestWarehouse();
            }
            else
            {
                GameVars.Instance.products.AddProduct(Product);
            }
        }

        // The stock falls by the product amount, e.g. Amount 2 takes 7 to 5; with a zero amount it
        // falls by one, so the stock still drains.
        if (Product.Amount > 0)
        {
            ProductCountAvailable -= Product.Amount;
        }
        else
        {
            ProductCountAvailable--;
        }
    }

    /// <summary>
    /// The worker first works at _base, then returns here to work again while stock remains, or
    /// walks to the town center when empty; WorkedLeaved frees its slot and waypoint in both cases.
    /// </summary>
    public override void SendCharacterToBase(BaseCharacter baseCharacter, GameObject _base)
    {
        if (_productCountAvailable <= 0)
        {
            baseCharacter.SetStateList(new List<ICharacter.BehaviourState>()
            {
                new ICharacter.BehaviourState(typeof(Work), _base),
                new ICharacter.BehaviourState(typeof(Walk), GameObjectsDictionaryLinks.Links.TownCenter)
            });
            WorkedLeaved(baseCharacter);
        }
        else
        {
            baseCharacter.SetStateList(new List<ICharacter.BehaviourState>()
            {
                new ICharacter.BehaviourState(typeof(Work), _base),
                new ICharacter.BehaviourState(typeof(Work), gameObject)
            });
            WorkedLeaved(baseCharacter);
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // An empty building shows its product icon under a mark overlay, centred horizontally
        // above its screen rectangle.
        if (ProductCountAvailable <= 0)
        {
            Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
            Rect tex = UI.CalculateRect(rectMarktexture);
            tex.x = tex.y = 0;

            Rect rectMark = new Rect(rect.x + (rect.width / 2.0f) - (tex.width * rectMarktexture.x), rect.y - (tex.height * rectMarktexture.y), tex.width, tex.height);
            GUI.color = new Color(1, 1, 1, 0.8f);
            GUI.DrawTexture(rectMark, GameVars.Instance.products.getTexture(Product.Type), ScaleMode.ScaleAndCrop);
            GUI.color = new Color(1, 1, 1, 0.5f);
            GUI.DrawTexture(rectMark, GameObjectsDictionaryLinks.Links.marktexture, ScaleMode.ScaleAndCrop);
        }

        // Resets the tint so the progress bar and later GUI are drawn untinted.
        GUI.color = Color.white;
        if (WorkersList.Count > 0)
        {
            Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
            rect.height = 20;
            rect.y -= (rect.height + ofsetYProgressBar);

            // Shows either the cycle progress as a percent or the remaining stock out of
            // MaximumProductCount.
            if (showWorkingTime)
            {
                PopupGUI.DrawProgressBar(rect,
                    (int)(workingTimeLapsed / WorkingTime * 100), 0, 100)();
            }
            else
            {
                PopupGUI.DrawProgressBar(rect,
                    ProductCountAvailable, 0, MaximumProductCount)();
            }
        }
    }
}
