/*
 * Describes build menu entries whose next level is gated by per-level requirements: technologies,
 * artifacts, workshop items and product prices. The active property runs Init, checks that
 * buildLvl still indexes costPerLevel and that no level-up is pending, then tests each requirement
 * group against global game state. BuildingMenuItem builds either by moving its object onto the
 * overlay layer or by levelling up a base building. In the second case waitUpdate blocks the item
 * until the matching level-up event arrives. DecorationMenuItem asks the decoration manager to
 * build, then advances the level of every menu entry sharing its decoration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class BuildMenuItems
{
    public enum MenuType {First, Second, Third}

    public static string GetLocalizationString(BuildingMenuItem item)
    {
        // The key is "ids_build" plus the item name, and BuildingMenuItem.Init replaces that name
        // with the building's name, so the key depends on Init having run.
        return LocalizationVars.Instance.localizationStrings.GetString("ids_build" + item.name);
    }

    [Serializable]
    public class LevelCost
    {
        public List<Technology.TechnologyType> tech;
        public List<Artifacts.ArtifactTypes> artifact;
        public List<WorkshopProducts.WorkshopProductItem> workshopItem;
        public List<Products.ProductItem> price;
    }

    [Serializable]
    public abstract class AbstractMenuItem
    {
        public string name;
        public string comment;
        public List<LevelCost> costPerLevel;
        public bool show;
        public bool activated;
        public Texture icon;
        public int index;
        public MenuType menuType;
        /// <summary>
        /// Set by the base Init; BuildingMenuItem returns early on later Init calls once it is
        /// true.
        /// </summary>
        protected bool _init;
        /// <summary>
        /// True while a building level-up is in progress; active stays false until
        /// OnBuildLevelupEvent clears it.
        /// </summary>
        public bool waitUpdate;
        /// <summary>
        /// Index into costPerLevel of the next level to build; once it reaches Count the item has
        /// nothing left to build.
        /// </summary>
        public int buildLvl;

        public bool active
        {
            get
            {
                // Init runs on every read, so the item sets itself up lazily and notices a
                // level-up that was already under way.
                Init();
                bool res = buildLvl < costPerLevel.Count;
                if (!res)
                {
                    // Once every level is built, the item hides itself.
                    show = false;
                    return false;
                }
                if (waitUpdate) return false;
                LevelCost level = costPerLevel[buildLvl];
                // Checks run in the order technologies, artifacts, workshop items, price, and
                // later checks are skipped after the first failure; each workshop item needs a
                // stock of at least one.
                if (level.tech.Any(type => !GameVars.Instance.technology.IsLearned(type)))
                {
                    res = false;
                }
                if (res)
                {
                    if (level.artifact.Any(type => !GameVars.Instance.artifacts.IsLearned(type)))
                    {
                        res = false;
                    }
                }
                if (res)
                {
                    if (level.workshopItem.Any(type => GameVars.Instance.workshopProducts.GetItemCount(type) <= 0))
                    {
                        res = false;
                    }
                }
                if (res)
                {
                    res = GameVars.Instance.products.ContainProducts(level.price);
                }
                return res;
            }
        }

        public abstract void Build();

        public string GetCost()
        {
            string res = string.Empty;
            bool isActive = buildLvl < costPerLevel.Count;
            if (!isActive)
            {
                // When no level is left, the result is "Error_" plus the name instead of a cost.
                return "Error_" + name;
            }
            LevelCost level = costPerLevel[buildLvl];
            if (level.price.Count > 0)
            {
                // Price entries come first with no header, then the tech, artifact and workshop
                // lists each under its own header line, one entry per line.
                res += level.price.Aggregate(string.Empty, (current, item) => current + (item + "\n"));
            }
            if (level.tech.Count > 0)
            {
                res += "Tech:\n" + level.tech.Aggregate(string.Empty, (current, item) => current + (item + "\n"));
            }
            if (level.artifact.Count > 0)
            {
                res += "Artf:\n" + level.artifact.Aggregate(string.Empty, (current, item) => current + (item + "\n"));
            }
            if (level.workshopItem.Count > 0)
            {
                res += "WItem:\n" + level.workshopItem.Aggregate(string.Empty, (current, item) => current + (item + "\n"));
            }
            return res;
        }

        public virtual void Init()
        {
            _init = true;
        }
    }

    [Serializable]
    public class BuildingMenuItem : AbstractMenuItem
    {
        public RepairBuilding objectToBuild;
        public BaseBuilding baseBuilding;
        public bool isBuildHidden;
        public BaseBuilding.BuildingId completeBuildingId;

        public override void Init()
        {
            // This runs on every call, even after setup, so a building already mid level-up
            // subscribes and waits; the !waitUpdate guard keeps it from subscribing twice.
            if (baseBuilding!= null && !waitUpdate && baseBuilding._levelingUp > 0)
            {
                GameVars.Instance.BuildLevelupEvent += OnBuildLevelupEvent;
                waitUpdate = true;
            }
            if (_init)
            {
                return;
            }
            if (objectToBuild != null)
            {
                // An object already on the overlay layer counts as built, so its next level starts
                // one higher.
                if (objectToBuild.gameObject.layer == (int)GameVars.Layers.OverlayObjects)
                {
                    buildLvl++;
                }
                objectToBuild.BuildCompleteEvent += ObjectToBuildOnBuildCompleteEvent;
                name = objectToBuild.Name;
            }
            else if (baseBuilding != null)
            {
                // The next level to build is the building's current level plus one.
                buildLvl = baseBuilding.BuildingLevel + 1;
                name = baseBuilding.Name;
            }
            else
            {
                // With neither reference set, the finished building is looked up by id; if none
                // matches, the level is 0 and a placeholder name is used.
                baseBuilding = SystemVars.Instance.BuildingList.Find(b => b.buildingId == completeBuildingId);
                buildLvl = baseBuilding == null ? 0 : baseBuilding.BuildingLevel + 1;
                name = baseBuilding == null ? "No objs to build" : baseBuilding.Name;
            }
            if (isBuildHidden)
            {
                // Hidden builds always start at level 1, overriding the level set above.
                buildLvl = 1;
            }
            base.Init();
        }

        public override void Build()
        {
            LevelCost cost = costPerLevel[buildLvl];
            // The conditions short-circuit, so products are taken only when the item is active,
            // and the workshop item only after the price was removed.
            if (!active || !GameVars.Instance.products.RemoveProducts(cost.price) || !GameVars.Instance.workshopProducts.RemoveItem(cost.workshopItem, 1)) return;

            // The first build of a visible object moves it onto the overlay layer; otherwise the
            // building levels up and the item waits for the level-up event.
            if (!isBuildHidden && buildLvl < 1 && objectToBuild != null)
            {
                ChangeLayerRecursive.ChangeLayer(objectToBuild.gameObject, (int)GameVars.Layers.OverlayObjects);
            }
            else if (baseBuilding != null)
            {
                GameVars.Instance.BuildLevelupEvent += OnBuildLevelupEvent;
                baseBuilding.LevelUp();
                waitUpdate = true;
            }
            else
            {
                Debug.LogError("BuildMenuItem: " + name + " has no baseBuilding and objectToBuild");
            }
            // The level advances in every branch that got past the checks, including the error
            // branch.
            buildLvl++;
        }

        private void OnBuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
        {
            // Level-ups of other buildings are ignored; unsubscribing after its own means the
            // handler acts once per level-up.
            if (baseBuilding.buildingId == buildingId)
            {
                waitUpdate = false;
                GameVars.Instance.BuildLevelupEvent -= OnBuildLevelupEvent;
            }
        }

        private void ObjectToBuildOnBuildCompleteEvent(GameObject building)
        {
            // After the object is built the item switches to the BaseBuilding on it or its
            // children, so later builds take the level-up branch; without one, the item is hidden.
            baseBuilding = building.GetComponent<BaseBuilding>() ?? building.GetComponentInChildren<BaseBuilding>();
            objectToBuild.BuildCompleteEvent -= ObjectToBuildOnBuildCompleteEvent;
            objectToBuild = null;
            if (baseBuilding == null)
            {
                show = false;
            }
        }
    }

    [Serializable]
    public class DecorationMenuItem : AbstractMenuItem
    {
        public SquareUpgradeManager.decoration_num decorationEnum;
        /// <summary>
        /// Passed to the decoration manager's Build together with the decoration and the current
        /// level.
        /// </summary>
        public int type;

        public override void Build()
        {
            LevelCost cost = costPerLevel[buildLvl];
            // The decoration manager builds before any products are removed, so a refused build
            // charges nothing.
            if (
                !active || 
                !GameObjectsDictionaryLinks.Links.DecorManagerScript.Build(decorationEnum, buildLvl, type) ||
                !GameVars.Instance.products.RemoveProducts(cost.price) || 
                !GameVars.Instance.workshopProducts.RemoveItem(cost.workshopItem, 1)
                ) return;

            // Every menu entry for the same decoration, this one included, advances together,
            // which keeps their levels in step.
            foreach (DecorationMenuItem item in GameObjectsDictionaryLinks.Links.decorationMenuItems)
            {
                if (item.decorationEnum == this.decorationEnum)
                {
                    item.buildLvl++;
                }
            }
        }
    }
}
