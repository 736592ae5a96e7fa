// Stand-in for the Unity engine: Material and Shader (named property values, no drawing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// This always gives a new Shader carrying the name, even when no shader has that name.
		/// Unity returns null in that case.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
		}

		public Material(Material source)
		{
			name = source.name;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			color = source.color;
		}

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float v;
			return m_Floats.TryGetValue(propertyName, out v) ? v : 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}
}
