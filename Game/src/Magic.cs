/*
 * Defines spells that cost mana and are applied to a target. AMagic.Cast takes the mana cost from
 * the global product store. GetMagic maps a numeric type to a new spell object, and a subclass's
 * Update counts down its life. MagicWorkSpeedUp reads its settings from the shared links object,
 * adds its percentage to a building's work speed bonus and takes it back when its time runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AMagic
{
    public enum MagicType : int
    {
        WorkSpeedUp,
    }

    public MagicType type;

    public float actionPercentage = 0;
    public float lifeTime = 15f;
    public int manaCost = 100;

    public virtual bool Cast(object target)
    {
        // Cast fails, and the spell has no effect, when the mana cannot be removed from the store.
        if (!GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Mana, manaCost)))
            return false;

        return true;
    }

    /// <summary>
    /// обновление магии
    /// </summary>
    public abstract void Update();

    public override string ToString()
    {
        // For example, the defaults give "Magic: WorkSpeedUp [0] 15"; the cast to int drops the
        // fractional seconds.
        return string.Format("Magic: {0} [{1}] {2}", type, actionPercentage, (int)lifeTime);
    }

    public static AMagic GetMagic(MagicType magicType)
    {
        return GetMagic((int)magicType);
    }

    public static AMagic GetMagic(int magicType)
    {

        // Only 0 maps to a spell; any other value returns null, so callers must check the result.
        switch (magicType)
        {
            case 0: return new MagicWorkSpeedUp();
        }

        return null;
    }
}

/// <summary>
/// увеличение скорости работы здания
/// </summary>
public class MagicWorkSpeedUp : AMagic
{
    private BaseBuilding _building;

    public MagicWorkSpeedUp()
    {
        type = MagicType.WorkSpeedUp;

        // Settings come from the link entry with the same magic type; when several match the last
        // one wins, and with none the defaults of 15 s, 0 % and 100 mana stay.
        foreach (var link in GameObjectsDictionaryLinks.Links.magicses)
        {
            if (this.type == link.magicType)
            {
                this.lifeTime = link.lifeTime;
                this.actionPercentage = link.actionPercentage;
                this.manaCost = link.manaCost;
            }
        }
    }

    /// <summary>
    /// применить
    /// </summary>
    /// <param name="target">объект (здания) применения</param>
    /// <returns></returns>
    public override bool Cast(object target)
    {
  
        // The mana is spent before the target type is checked.
        if (base.Cast(target) && target is BaseBuilding)
        {
            _building = (target as BaseBuilding);

            if (_building != null)
            {
                // если это заление уже есть в очереди
                if (_building.magicList.Contains(this))
                {
                    AMagic findedMagic =
                        _building.magicList.Find(
                            delegate(AMagic item)
                                {
                                    return item == this;
                                });

                    // If the spell is already in the building's list, only its remaining time is
                    // refreshed and the bonus is not added again.
                    findedMagic.lifeTime = lifeTime;
                }
                else
                {
                    foreach (var magicParticle in _building.magicParticls)
                    {
                        magicParticle.Play();
                    }

                    _building.magicList.Add(this);
                    // The percentage is added to the building's bonus here and subtracted in
                    // Update on expiry, so these two steps must stay paired.
                    _building.magicWorkSpeedUp += actionPercentage;
                }
            
                return true;
            }
        }

        return false;
    }

    public override void Update()
    {
        // Update uses _building without a check, so it expects a prior successful Cast.
        lifeTime -= Time.deltaTime;

        if (lifeTime <= 0)
        {
            // On expiry the building's spell particles are stopped and the spell is removed from
            // its list along with its share of the speed bonus.
            foreach (var magicParticle in _building.magicParticls)
            {
                magicParticle.Stop();
            }

            _building.magicList.Remove(this);
            _building.magicWorkSpeedUp -= actionPercentage;
        }
    }
}
