/*
 * Ensures the object has a MeshFilter and, when Combine is called, merges the entries of
 * combineInstances into its mesh.
 */
using UnityEngine;
using System.Collections.Generic;


public class DynamicMeshCombine : MonoBehaviour
{

    public MeshFilter combinedMeshFilter;
    public List<CombineInstance> combineInstances = new List<CombineInstance>();

    // Use this for initialization
    public void Awake()
    {
        combinedMeshFilter = gameObject.GetComponent<MeshFilter>();
        if (combinedMeshFilter == null)
        {
            combinedMeshFilter = gameObject.AddComponent<MeshFilter>();
            // A newly added filter gets an empty mesh so Combine has a target to write into.
            combinedMeshFilter.mesh = new Mesh();
        }
    }

    public void Add(MeshFilter mf)
    {

    }

   

    public void Remove(MeshFilter mf)
    {

    }

    public void Combine()
    {
      // Replaces the mesh contents with the merged entries, so combineInstances must be filled
      // first.
      combinedMeshFilter.mesh.CombineMeshes(combineInstances.ToArray());


    }
}
