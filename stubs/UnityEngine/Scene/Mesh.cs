// Stand-in for UnityEngine's Mesh and CombineInstance (engine not available here): a mesh holds no
// vertices, only its number of sub-meshes (one when new; one per part after combining, unless
// merged).
namespace UnityEngine
{
	public class Mesh : Object
	{
		private int m_iSubMeshCount = 1;

		public int subMeshCount
		{
			get { return m_iSubMeshCount; }
		}

		/// <summary>Drops the vertex data, of which the stand-in keeps none.</summary>
		public void Clear()
		{
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			m_iSubMeshCount = mergeSubMeshes || combine == null ? 1 : combine.Length;
		}
	}

	/// <summary>One part for Mesh.CombineMeshes: a mesh and which of its sub-meshes.</summary>
	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
	}
}
