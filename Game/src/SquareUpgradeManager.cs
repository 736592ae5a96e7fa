/*
 * Places decoration objects on a square. Start indexes the prefabs by decoration type, level and
 * variant. Build records the chosen level and variant in the static data map, then replaces that
 * decoration's current object with a copy of the chosen prefab. Each type keeps one live object in
 * CurrentGO, whose four slots are indexed by the enum's values. The old object fades out through
 * its DecorObjectAppearance components, or is destroyed at once if it has none.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquareUpgradeManager : MonoBehaviour {

   	/// <summary>
   	/// Set in Awake to the instance that woke last.
   	/// </summary>
   	public static SquareUpgradeManager Square;

    void Awake()
    {
        Square = this;
    }

    [System.Serializable]
    public enum decoration_num
    {
        lanterns = 0,
        benches = 1,
        fountain = 2,
		square_material=3
    }

    [System.Serializable]
    public class DecorObjectsList
    {
        [System.Serializable]
        public class ObjTypes
        {
            public List<GameObject> type;
        }

        public decoration_num type;
        public List<ObjTypes> ObjLevels;
    }

    public List<DecorObjectsList> ObjDecorations;

    /// <summary>
    /// Maps type to levels to variants; it is filled from ObjDecorations in Start, so Build must
    /// run after Start.
    /// </summary>
    Dictionary<decoration_num, List<List<GameObject>>> _decorationLevels;

    public Transform fountainPos;

    public class Data
    {
        public int buildLvl, type;
        public Data(int _buildLvl, int _type)
        {
            buildLvl = _buildLvl;
            type = _type;
        }
    }
    /// <summary>
    /// Static, so the choices recorded here are shared by all instances.
    /// </summary>
    public static Dictionary<decoration_num, Data> data = new Dictionary<decoration_num, Data>();

    List<GameObject> CurrentGO = new List<GameObject>() { null, null, null, null };

    void Start()
    {
        _decorationLevels = new Dictionary<decoration_num, List<List<GameObject>>>();
        foreach (DecorObjectsList decoration in ObjDecorations)
        {
            List<List<GameObject>> levels = new List<List<GameObject>>();

            foreach (DecorObjectsList.ObjTypes level in decoration.ObjLevels)
            {
                levels.Add(level.type);
            }
            // A type listed twice in ObjDecorations makes Dictionary.Add throw.
            _decorationLevels.Add(decoration.type, levels);
        }
       
    }

    public bool Build(decoration_num decor_enum, int buildLvl, int type)
    {
        // The choice is recorded before the prefab lookup, so it stays stored even when Build then
        // returns false for a null prefab.
        if (data.ContainsKey(decor_enum))
            data[decor_enum] = new Data(buildLvl, type);
        else
            data.Add(decor_enum, new Data(buildLvl, type));

        List<List<GameObject>> lvls = _decorationLevels[decor_enum];
        // An unknown type or an out-of-range level or variant throws here.
        GameObject selectedGO = lvls[buildLvl][type];

        if (selectedGO != null)
        {
            if (CurrentGO[(int)decor_enum] != null)
            {
                GameObject oldDecoration = CurrentGO[(int)decor_enum];
				// GetComponentsInChildren also searches the object itself, so the GetComponents
				// fallback finds nothing more; an object with no appearance component is destroyed
				// immediately.
				DecorObjectAppearance[] appearances = oldDecoration.GetComponentsInChildren<DecorObjectAppearance>();
				if(appearances.Length<=0)
					appearances = oldDecoration.GetComponents<DecorObjectAppearance>();
				if(appearances.Length<=0)
                 Destroy(oldDecoration);

				foreach (DecorObjectAppearance appearance in appearances)
                {
                    if (appearance != null)
                        appearance.FadeDestroy();
                }
            }
           
            if (decor_enum == decoration_num.fountain)
            {
                CurrentGO[(int)decor_enum] = (GameObject)Instantiate(selectedGO, selectedGO.transform.position, selectedGO.transform.rotation);
                // Parenting to fountainPos and zeroing the local position snaps the fountain onto
                // that anchor; reparenting to this transform afterwards keeps that world position.
                CurrentGO[(int)decor_enum].transform.parent = fountainPos;
                CurrentGO[(int)decor_enum].transform.localPosition = new Vector3(0, 0, 0);
                CurrentGO[(int)decor_enum].transform.parent = transform;
            }
            else
            {
                CurrentGO[(int)decor_enum] = (GameObject)Instantiate(selectedGO, selectedGO.transform.position, selectedGO.transform.rotation);
                CurrentGO[(int)decor_enum].transform.parent = transform;
                // Other decorations are placed in this transform's local space at the prefab's
                // position, shifted by -300 in y and +300 in z.
                CurrentGO[(int)decor_enum].transform.localPosition = new Vector3(selectedGO.transform.position.x,
                                                                             selectedGO.transform.position.y - 300,
                                                                             selectedGO.transform.position.z + 300);
			}
            return true;
        }
        else
        {
            return false;
        }
    }
}
