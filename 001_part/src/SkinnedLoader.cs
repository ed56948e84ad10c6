using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads one skinned avatar part, its model bundle and its material, through WWWManager's shared
/// loading jobs, and hands the part to AvatarAssembler for combining into one mesh.
/// </summary>
public class SkinnedLoader
{
	private WWWLoadingJob m_job = null;
	private MaterialLoader m_matLoader = null;

	public void load(string szModel, string szMaterial)
	{
		clear();
		m_job = WWWManager.getWWWLoadingJob(eResourceType.AVATAR, eAssetType.SKINNEDMESH, szModel);
		m_matLoader = new MaterialLoader();
		m_matLoader.load(szMaterial, eResourceType.AVATAR);
	}

	public bool isDone()
	{
		if (null != m_job && !m_job.isDone())
		{
			return false;
		}

		return null == m_matLoader || m_matLoader.isDone();
	}

	/// <summary>
	/// For each SkinnedMeshRenderer of the loaded model, adds one CombineInstance per sub-mesh
	/// with its material (the loaded one, else the model's own) and, in the renderer's bone order,
	/// the skeleton's bones of the same names from boneDictionary. Adds nothing when the model
	/// failed to load.
	/// </summary>
	public void generate(ref Dictionary<string, Transform> boneDictionary, List<CombineInstance> combines, List<Material> materials, List<Transform> bones)
	{
		GameObject goModel = (null != m_job) ? m_job.getAsset() as GameObject : null;
		if (null == goModel)
		{
			return;
		}

		Material mat = (null != m_matLoader) ? m_matLoader.getMaterial() : null;

		foreach (SkinnedMeshRenderer smr in goModel.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			Mesh mesh = smr.sharedMesh;
			if (null == mesh)
			{
				continue;
			}

			Material[] arOwnMats = smr.sharedMaterials;
			for (int i = 0; i < mesh.subMeshCount; i++)
			{
				CombineInstance ci = new CombineInstance();
				ci.mesh = mesh;
				ci.subMeshIndex = i;
				combines.Add(ci);

				if (null != mat)
				{
					materials.Add(mat);
				}
				else
				{
					materials.Add((null != arOwnMats && i < arOwnMats.Length) ? arOwnMats[i] : null);
				}
			}

			// A missing bone is added as null, so the list stays in step with the bone weights.
			foreach (Transform bone in smr.bones)
			{
				Transform tr = null;
				if (!boneDictionary.TryGetValue(bone.name, out tr))
				{
					Debug.LogWarning("[SkinnedLoader] no bone " + bone.name + " for " + goModel.name);
				}
				bones.Add(tr);
			}
		}
	}

	public void clear()
	{
		if (null != m_job)
		{
			WWWManager.delWWWLoadingJob(ref m_job);
		}

		if (null != m_matLoader)
		{
			m_matLoader.clear();
			m_matLoader = null;
		}
	}
}
