/*
 * At start, lays the main textures of the given objects into a square grid atlas and rewrites each
 * mesh's UVs to its cell. It gives all objects one shared material using that atlas, and merges
 * the static ones into a single mesh on this object. All source textures are taken to be square
 * and as wide as the first object's, and nothing runs for fewer than two objects. Unused assets
 * are unloaded at the end.
 */
using UnityEngine;
using System.Collections;

public class CombineMeshesAndTextures : MonoBehaviour
{
    public GameObject[] objectsToCombine;

    public bool useMipMaps = true;

    public TextureFormat textureFormat = TextureFormat.RGB24;

    private void Start()
    {
        Combine();
    }

    private void Combine()
    {
        Texture2D combinedTexture;
        int textureRows;
        int textureSize;
        Hashtable textureMap = new Hashtable();

        if (objectsToCombine.Length > 1)
        {
            textureSize = objectsToCombine[0].renderer.material.mainTexture.width;

            // With 256-pixel textures and 2 rows, the atlas is 512 by 512.
            textureRows = GetTextureRows(objectsToCombine);

            int combinedTextureSize = textureRows * textureSize;

            /* COMBINE TEXTURES */
            combinedTexture = new Texture2D(combinedTextureSize, combinedTextureSize, textureFormat, useMipMaps);
            for (int i = 0; i < objectsToCombine.Length; i++)
            {
                // Skip this object if there is already a texture with this name in the texture map
                Texture2D texture = (Texture2D)objectsToCombine[i].renderer.material.mainTexture;
                if (textureMap.ContainsKey(texture))
                {
                    continue;
                }
                // The grid cell comes from the count of textures placed before: with 2 rows, the
                // fourth texture goes to column 1, row 1, at pixel (256, 256) for 256-pixel textures.
                combinedTexture.SetPixels(textureMap.Count % textureRows * textureSize, textureMap.Count / textureRows * textureSize, textureSize, textureSize, texture.GetPixels());
                // The map stores the cell rather than pixels, so the UV step below can divide it
                // by the row count.
                textureMap.Add(texture, new Vector2(textureMap.Count % textureRows, textureMap.Count / textureRows));
            }
            combinedTexture.Apply();

            /* COMBINE MATERIALS */
            Material combinedMaterial = new Material(objectsToCombine[0].renderer.material);
            combinedMaterial.mainTexture = combinedTexture;

            /*REASSIGN MESH UVS */
            for (int j = 0; j < objectsToCombine.Length; j++)
            {
                // newMeshUVs starts zero-filled, so a mesh whose texture is missing from the map
                // ends with every UV at the origin.
                Mesh mesh = objectsToCombine[j].GetComponent<MeshFilter>().mesh;
                // Needs to be a new instance so it doesn't affect other meshes that use the same texture
                Vector2[] newMeshUVs = new Vector2[mesh.uv.Length];

                /*Also a quick note as to why I'm using a Hashtable instead of a List for the 
                materials and textures. If we stored the uv's based on the material, and 
                multiple meshes shared the same material, the UVs would only be stored for 
                one mesh, the rest would get all screwed up. So instead it stores a reference
                based on the textures used and manipulates the uv's each time they show up. 
                This allows for them to be shared. */
                if (textureMap.ContainsKey(objectsToCombine[j].renderer.material.mainTexture))
                {
                    Vector2 cell = (Vector2)textureMap[objectsToCombine[j].renderer.material.mainTexture];
                    for (int k = 0; k < mesh.uv.Length; k++)
                    {
                        // UVs are scaled into one cell and shifted to it: with 2 rows and cell (1,
                        // 0), UV (0.5, 0.5) becomes (0.75, 0.25).
                        newMeshUVs[k] = mesh.uv[k] / textureRows;
                        newMeshUVs[k].x += cell.x / textureRows;
                        newMeshUVs[k].y += cell.y / textureRows;
                    }
                }
                /* ELSE MESH IS IGNORED */

                mesh.uv = newMeshUVs;
                objectsToCombine[j].renderer.material = combinedMaterial;
            }

            int countCanBeCombine = 0;
            // The static objects' entries come first, and the array is cut to them below.
            CombineInstance[] combine = new CombineInstance[objectsToCombine.Length];
            for (int z = 0; z < objectsToCombine.Length; z++)
            {
                if (objectsToCombine[z].isStatic)
                {
                    countCanBeCombine++;
                    combine[countCanBeCombine - 1].mesh = objectsToCombine[z].GetComponent<MeshFilter>().mesh;
                    combine[countCanBeCombine - 1].transform = objectsToCombine[z].transform.localToWorldMatrix;
                }

            }

            // Merging needs at least two static objects. The merged mesh lives on this object, and
            // the static sources lose their mesh and material and stop rendering, so nothing is
            // drawn twice.
            if (countCanBeCombine > 1)
            {
                MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
                //need to be MeshRenderer not Renderer
                MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();

                meshFilter.mesh = new Mesh();
                System.Array.Resize(ref combine, countCanBeCombine);
                meshFilter.mesh.CombineMeshes(combine);
                meshRenderer.material = combinedMaterial;
                for (int y = 0; y < objectsToCombine.Length; y++)
                {
                    if (objectsToCombine[y].isStatic)
                    {
                        objectsToCombine[y].GetComponent<MeshFilter>().mesh = null;
                        objectsToCombine[y].renderer.material = null;
                        objectsToCombine[y].renderer.enabled = false;
                    }
                }

            }

            Resources.UnloadUnusedAssets();
        }
    }

    /* Since textures must be a power of two we manage them in groups of 64 */
    private int GetTextureRows(GameObject[] objects)
    {
        // Counts distinct main textures and returns the rows per side of the smallest grid that
        // holds them: 1 gives 1, up to 4 gives 2, up to 16 gives 4, up to 64 gives 8, and more
        // than 64 go on doubling, so up to 256 gives 16.
        ArrayList textureArray = new ArrayList();

        for (int i = 0; i < objects.Length; i++)
        {
            if (!textureArray.Contains(objects[i].renderer.material.mainTexture))
            {
                textureArray.Add(objects[i].renderer.material.mainTexture);
            }
        }

        if (textureArray.Count == 1)
        {
            return 1;
        }
        else if (textureArray.Count < 5)
        {
            return 2;
        }
        else if (textureArray.Count < 17)
        {
            return 4;
        }
        else if (textureArray.Count < 65)
        {
            return 8;
        }
        else
        {
            int rows = 16;
            while (rows * rows < textureArray.Count)
            {
                rows *= 2;
            }
            return rows;
        }
    }
}
