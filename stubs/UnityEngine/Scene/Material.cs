// Stand-in for UnityEngine's Material and Shader (engine not available here): a material keeps its
// shader, colours and texture offsets and scales by property name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Shader m_shader;
		private Dictionary<string, Color> m_dColors = new Dictionary<string, Color>();
		private Dictionary<string, Vector2> m_dOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_dScales = new Dictionary<string, Vector2>();
		/// <summary>The renderer that made this copy through Renderer.material, if any.</summary>
		internal Renderer m_owner;

		public Material(Shader shader)
		{
			m_shader = shader;
		}

		public Material(Material source)
		{
			m_shader = source.m_shader;
			m_dColors = new Dictionary<string, Color>(source.m_dColors);
			m_dOffsets = new Dictionary<string, Vector2>(source.m_dOffsets);
			m_dScales = new Dictionary<string, Vector2>(source.m_dScales);
			name = source.name;
		}

		public Shader shader
		{
			get { return m_shader; }
			set { m_shader = value; }
		}

		/// <summary>The "_Color" property; white until set, as the built-in shaders start.</summary>
		public Color color
		{
			get
			{
				Color c;
				return m_dColors.TryGetValue("_Color", out c) ? c : Color.white;
			}
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 v;
				return m_dOffsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero;
			}
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get
			{
				Vector2 v;
				return m_dScales.TryGetValue("_MainTex", out v) ? v : new Vector2(1f, 1f);
			}
			set { SetTextureScale("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_dColors[propertyName] = color;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_dOffsets[propertyName] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_dScales[propertyName] = scale;
		}

		/// <summary>Whether the material's shader declares the property.</summary>
		public bool HasProperty(string propertyName)
		{
			return m_shader != null && m_shader.HasProperty(propertyName);
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_dShaders = new Dictionary<string, Shader>();

		private Shader(string szName)
		{
			name = szName;
		}

		/// <summary>The shader of that name (one object per name); every name is found.</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_dShaders.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				s_dShaders[name] = shader;
			}
			return shader;
		}

		/// <summary>
		/// The properties of Unity's built-in shader families, told by name: every shader has
		/// _MainTex; particle shaders have _TintColor and the others _Color; self-illuminated ones
		/// add _Illum.
		/// </summary>
		internal bool HasProperty(string szProperty)
		{
			bool bParticles = name.StartsWith("Particles/");
			switch (szProperty)
			{
				case "_MainTex":
					return true;
				case "_Color":
					return !bParticles;
				case "_TintColor":
					return bParticles;
				case "_Illum":
					return name.Contains("Self-Illumin");
				default:
					return false;
			}
		}
	}
}
