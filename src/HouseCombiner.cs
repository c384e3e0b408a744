using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the wall and window meshes found under individualTreeParent into one combined object
/// each, so many house pieces render as two meshes.
/// </summary>
public class HouseCombiner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several instances exist the last one to wake is the one other scripts
    /// reach.
    /// </summary>
    public static HouseCombiner current;
    public GameObject treeObj;
    public Transform individualTreeParent, combinedMeshParent;
    public GameObject combinedwallObj,combinedWindowObj;
    public Vector3 maxVaues, minVaues;
    [System.NonSerialized]
    public int vertexLimit = 65534;
    [System.NonSerialized]
    public List<GameObject> combinedWallList = new List<GameObject>(), combinedwindoList = new List<GameObject>();

    private void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        CombineHouses(); //Combine the walls and the windows into one mesh each.
    }


    /// <summary>
    /// Places 50 trees at random x and z within minVaues..maxVaues, at y 0, each scaled to 1.5.
    /// </summary>
    void CreateForest()//create multiple trees
    {
        for (int i = 0; i < 50; i++) //50 Trees
        {
            float randomX = Random.Range(minVaues.x, maxVaues.x); //get random range in x direction
            float randomZ = Random.Range(minVaues.z, maxVaues.z);//get random range in z direction
            Vector3 v3TreePos = new Vector3(randomX, 0, randomZ); //set tree position
            GameObject tree = Instantiate(treeObj, v3TreePos, Quaternion.identity);//instantiate trees
            tree.transform.parent = individualTreeParent;
            tree.transform.localScale =new Vector3(1.5f,1.5f,1.5f);
        }
    }

    void CombineHouses()
    {

        List<CombineInstance> ciMeshesWalls = new List<CombineInstance>();
        List<CombineInstance> ciMeshesWindow = new List<CombineInstance>();

        // CombineInstance is a struct, so each Add stores a copy and reusing this variable never
        // alters earlier entries.
        CombineInstance ciWalls = new CombineInstance();
        int currentVertexCount = 0;
        int index = 0;
        // The source pieces are hidden before combining; the loop still finds them because
        // GetComponentsInChildren is passed true to include inactive children.
        individualTreeParent.transform.gameObject.SetActive(false); //disable the trees
        individualTreeParent.transform.GetComponent<TreeData>().listPos = index;

        foreach (MeshFilter meshFilter in individualTreeParent.transform.GetComponentsInChildren<MeshFilter>(true))
        {

            // Reading .material gives an instanced copy whose name ends in " (Instance)";
            // stripping it lets the name match the asset name below.
            string materialName = meshFilter.GetComponent<MeshRenderer>().material.name.Replace(" (Instance)", string.Empty);
            Material[] m = meshFilter.GetComponent<MeshRenderer>().materials;

            // Checked before the wall name, so a renderer with several materials always goes to
            // the window mesh even if its first material is the wall material.
            if (m.Length>1) //conditon for identify window materials as window has glass and view is different so they made with different materials(have multiple materials)
            {
                ciWalls.mesh = meshFilter.mesh;
                ciWalls.transform = meshFilter.transform.localToWorldMatrix;
                ciMeshesWindow.Add(ciWalls);
            }
            else if (materialName == "Walls_Map_1A") //condition for identify walls.(if  have multiple materials make it window)
            {
                ciWalls.mesh = meshFilter.mesh;
                ciWalls.transform = meshFilter.transform.localToWorldMatrix;
                ciMeshesWalls.Add(ciWalls);
                currentVertexCount += meshFilter.mesh.vertexCount;
            }
        }
        CreateCombinedMesh(ciMeshesWalls, combinedwallObj, combinedWallList);
        CreateCombinedMesh(ciMeshesWindow, combinedWindowObj, combinedwindoList);
    }



    void CreateCombinedMesh(List<CombineInstance> meshDataList, GameObject meshHolderObj, List<GameObject> combinedHolderList)
    {
        Mesh combinedMesh = new Mesh();
        // The transforms stored above are localToWorldMatrix, so the merged vertices are already
        // in world space.
        combinedMesh.CombineMeshes(meshDataList.ToArray()); //take all the mesh data and use mesh.combine instance to create one big mesh.

        // Placed at the origin with no rotation because the vertices already hold world positions;
        // reparenting keeps that world position.
        GameObject combinedObject = Instantiate(meshHolderObj, Vector3.zero, Quaternion.identity);
        combinedObject.transform.parent = combinedMeshParent;
        combinedObject.GetComponent<MeshFilter>().mesh = combinedMesh;
        combinedObject.isStatic = true;
        combinedHolderList.Add(combinedObject);
    }
}
