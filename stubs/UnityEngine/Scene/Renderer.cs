// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer (engine
// not available here): they keep their materials, mesh, bones and line points and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private static Material s_defaultMaterial;

		private bool m_bEnabled = true;
		private Material[] m_arMaterials;

		internal override void OnAddedInternal()
		{
			// A new renderer holds the default material, as a new primitive does in Unity; a copy
			// made by Instantiate gets its own array.
			if (m_arMaterials == null)
			{
				if (s_defaultMaterial == null)
				{
					s_defaultMaterial = new Material(Shader.Find("Diffuse"));
					s_defaultMaterial.name = "Default-Diffuse";
				}
				m_arMaterials = new Material[] { s_defaultMaterial };
			}
			else
			{
				m_arMaterials = (Material[])m_arMaterials.Clone();
			}
		}

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_arMaterials.Length > 0 ? m_arMaterials[0] : null; }
			set
			{
				Material[] arNew = m_arMaterials.Length > 0 ? (Material[])m_arMaterials.Clone() : new Material[1];
				arNew[0] = value;
				m_arMaterials = arNew;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_arMaterials.Clone(); }
			set { m_arMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>The first material, copied for this renderer on first use (named "... (Instance)").</summary>
		public Material material
		{
			get { return m_arMaterials.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		/// <summary>Every material, each copied for this renderer on first use.</summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_arMaterials.Length; i++)
				{
					Own(i);
				}
				return (Material[])m_arMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}

		private Material Own(int i)
		{
			Material mat = m_arMaterials[i];
			if (mat != null && !ReferenceEquals(mat.m_owner, this))
			{
				Material copy = new Material(mat);
				copy.name = mat.name + " (Instance)";
				copy.m_owner = this;
				m_arMaterials[i] = copy;
			}
			return m_arMaterials[i];
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private Mesh m_sharedMesh;
		private Transform[] m_arBones = new Transform[0];

		public Mesh sharedMesh
		{
			get { return m_sharedMesh; }
			set { m_sharedMesh = value; }
		}

		public Transform[] bones
		{
			get { return (Transform[])m_arBones.Clone(); }
			set { m_arBones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}
	}

	/// <summary>A line through its points (two by default), with a width at each end.</summary>
	public class LineRenderer : Renderer
	{
		private Vector3[] m_arPositions = new Vector3[2];
		private float m_fStartWidth = 1f;
		private float m_fEndWidth = 1f;

		internal override void OnAddedInternal()
		{
			base.OnAddedInternal();
			m_arPositions = (Vector3[])m_arPositions.Clone();
		}

		public void SetWidth(float start, float end)
		{
			m_fStartWidth = start;
			m_fEndWidth = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_arPositions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_arPositions[index] = position;
		}
	}
}
