/*
 * What the level builders put together in place of a scene file: named objects, blank placeholder
 * art, box colliders and prefabs (templates that never run themselves; Instantiate gives live
 * copies).
 */
using UnityEngine;

public static class LevelParts
{
	public static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Make(string name, Transform parent)
	{
		return Make(name, parent, Vector3.zero);
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A prefab: a template outside the scene that only Instantiate brings in, as copies.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		return EngineHost.MakePrefab(new GameObject(name));
	}

	public static Texture2D Tex(string name)
	{
		var texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}

	public static Material Mat(string name)
	{
		var material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		material.mainTexture = Tex(name);
		return material;
	}

	/// <summary>
	/// A mesh renderer with one blank material named after the object.
	/// </summary>
	public static MeshRenderer Look(GameObject go)
	{
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.material = Mat(go.name);
		return renderer;
	}

	public static GameObject Model(string name, Transform parent, Vector3 localPosition)
	{
		var go = Make(name, parent, localPosition);
		Look(go);
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		return box;
	}

	public static ParticleSystem Particle(string name, Transform parent)
	{
		var go = Make(name, parent);
		go.AddComponent<ParticleSystemRenderer>();
		var particle = go.AddComponent<ParticleSystem>();
		particle.loop = false;
		particle.duration = 1f;
		return particle;
	}

	public static int Mask(params int[] layers)
	{
		int mask = 0;
		foreach (int layer in layers)
			mask |= 1 << layer;
		return mask;
	}
}
