/*
 * At Start, merges the "fir"-material meshes of every tree under individualTreeParent into static
 * combined objects, each batch kept under vertexLimit. Each tree is deactivated, and its
 * TreeData.listPos is set to the batch it lands in. CreateCombinedMesh flushes each batch into a
 * copy of combinedWoodObj placed under combinedMeshParent and records it in combinedWoodList.
 * current exposes the instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class treecombine : MonoBehaviour
{
    public Transform individualTreeParent, combinedMeshParent;
    public GameObject combinedWoodObj, combinedLeafObj;
    public static treecombine current;

    public GameObject treeObj;
    /// <summary>
    /// Stays below the 65535-vertex cap of Unity's default 16-bit mesh index format.
    /// </summary>
    [System.NonSerialized]
    public int vertexLimit = 65534;

    [System.NonSerialized]
    public List<GameObject> combinedWoodList = new List<GameObject>();

    public Vector3 maxVaues, minVaues;


    void Awake()
    {
        current = this;
    }

    void Start()
    {
        CombineTrees();
    }

    void CreateForest()
    {
        // Scatters 50 copies of treeObj at random X and Z positions within minVaues and maxVaues,
        // at y 0 and scale 1.5.
        for (int i = 0; i < 50; i++)
        {
            float ranX = Random.Range(minVaues.x, maxVaues.x);
            float ranZ = Random.Range(minVaues.z, maxVaues.z);

            Vector3 pos = new Vector3(ranX, 0, ranZ);
            GameObject instance = Instantiate(treeObj, pos, Quaternion.identity);
            instance.transform.parent = individualTreeParent;
            instance.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

    }

    private void CombineTrees()
    {
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        CombineInstance combineInstance = new CombineInstance();

        int vertexCount = 0;
        int listPos = 0;

        for (int i = 0; i < individualTreeParent.transform.childCount; i++)
        {
            individualTreeParent.transform.GetChild(i).gameObject.SetActive(false);
            individualTreeParent.transform.GetChild(i).GetComponent<TreeData>().listPos = listPos;

            // Passing true includes inactive objects, which is needed because the tree was
            // deactivated just above.
            MeshFilter[] meshFilters = individualTreeParent.transform.GetChild(i).GetComponentsInChildren<MeshFilter>(true);
            // Records where this tree's instances start, so they can be removed if they overflow
            // the batch.
            int treeStart = combineInstances.Count;

            foreach (var meshFilter in meshFilters)
            {
                Material matToCheck = meshFilter.GetComponent<MeshRenderer>().material;
                string materialName = matToCheck.name.Replace(" (Instance)", string.Empty);

                if (materialName == "fir")
                {
                    combineInstance.mesh = meshFilter.mesh;
                    combineInstance.transform = meshFilter.transform.localToWorldMatrix;
                    combineInstances.Add(combineInstance);
                    vertexCount += meshFilter.mesh.vertexCount;
                }


            }


            // i-- redoes this tree after the current batch is flushed. RemoveRange drops the
            // instances this tree added.
            if (vertexCount > vertexLimit)
            {
                // Example: a batch at 60000 vertices plus an 8000-vertex tree exceeds 65534. The
                // 60000 are flushed, listPos goes from 0 to 1, and the tree is redone into the new
                // batch with listPos 1.
                i--;
                combineInstances.RemoveRange(treeStart, combineInstances.Count - treeStart);
                CreateCombinedMesh(combineInstances, combinedWoodObj, combinedWoodList);
                combineInstances.Clear();
                vertexCount = 0;
                listPos++;
                continue;
            }
        }

        // Flushes the last, partial batch.
        CreateCombinedMesh(combineInstances, combinedWoodObj, combinedWoodList);


    }

    private void CreateCombinedMesh(List<CombineInstance> meshDataList, GameObject meshHolderObj, List<GameObject> combinedHolderList)
    {
        Mesh mesh = new Mesh();
        mesh.CombineMeshes(meshDataList.ToArray());
        // Placed at the origin with no rotation because the combined vertices are already in world
        // space through each localToWorldMatrix.
        GameObject combindedObj = Instantiate(meshHolderObj, Vector3.zero, Quaternion.identity);
        combindedObj.transform.parent = combinedMeshParent;
        combindedObj.GetComponent<MeshFilter>().mesh = mesh;
        combindedObj.isStatic = true;
        combinedHolderList.Add(combindedObj);
    }
}
