/*
 * A serializable loot entry; ToString prints, for example, "X (2.5sec) 30%", with DropChance shown
 * exactly as stored.
 */
using Pathfinding.RVO;
using UnityEngine;


[System.Serializable]
public class Loot {
	public Products.ProductItem Product;
	public float HarvestTime;
	public float DropChance;
    public Artifacts.ArtifactTypes artifactItem;
	public override string ToString()
	{
		return string.Format("{0} ({1}sec) {2}%",Product,HarvestTime,DropChance);
	}
}
