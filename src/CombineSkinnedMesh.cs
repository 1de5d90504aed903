using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the skinned parts under a character (body, clothes, hair...) into the mesh of one
/// renderer, keeping every part's materials, and switches the parts' own renderers off.
/// </summary>
public class CombineSkinnedMesh : MonoBehaviour
{
	public SkinnedMeshRenderer target;

	public bool combined;

	public void Combine()
	{
		if (combined)
		{
			return;
		}
		if (target == null)
		{
			target = GetComponent<SkinnedMeshRenderer>();
		}
		if (target == null)
		{
			return;
		}
		combined = true;
		Matrix4x4 toLocal = target.transform.worldToLocalMatrix;
		List<CombineInstance> instances = new List<CombineInstance>();
		List<Material> materials = new List<Material>();
		SkinnedMeshRenderer[] parts = GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < parts.Length; i++)
		{
			SkinnedMeshRenderer part = parts[i];
			if (part.sharedMesh == null || (part != target && !part.enabled))
			{
				continue;
			}
			CombineInstance instance = new CombineInstance();
			instance.mesh = part.sharedMesh;
			instance.transform = toLocal * part.transform.localToWorldMatrix;
			instances.Add(instance);
			materials.AddRange(part.sharedMaterials);
			if (part != target)
			{
				part.enabled = false;
			}
		}
		if (instances.Count == 0)
		{
			return;
		}
		Mesh mesh = new Mesh();
		mesh.name = name + "_combined";
		mesh.CombineMeshes(instances.ToArray());
		target.sharedMesh = mesh;
		target.sharedMaterials = materials.ToArray();
	}
}
