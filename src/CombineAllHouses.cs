/*
 * Merges the meshes of child objects whose material is named "No Name" into one mesh and assigns
 * it to combinedObj's MeshFilter, once, at Start. The children are collected in Start and combined
 * in world space. A second combine pass then converts the result into combinedObj's local space.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineAllHouses : MonoBehaviour
{
    public GameObject combinedObj;
    public GameObject HousesParent;

    private MeshRenderer[] housesWals;

    private void Start()
    {
        // Collects only active renderers under this object, its own renderer included.
        housesWals = GetComponentsInChildren<MeshRenderer>();
        CombineHouses();
    }


    private void Update()
    {

    }

    private void CombineHouses()
    {
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        for (int i = 0; i < housesWals.Length; i++)
        {
            GameObject gameobject = housesWals[i].gameObject;
            MeshFilter meshFilter = gameobject.GetComponent<MeshFilter>();
            CombineInstance combineInstance = new CombineInstance();
            MeshRenderer meshRenderer = gameobject.GetComponent<MeshRenderer>();
            // Reading .material yields an instance whose name ends in " (Instance)", so that
            // suffix is stripped before the name is compared.
            string materialName = meshRenderer.material.name.Replace(" (Instance)", string.Empty);
            if (materialName =="No Name")
            {
                combineInstance.mesh = meshFilter.mesh;
                combineInstance.transform = meshFilter.transform.localToWorldMatrix;
                combineInstances.Add(combineInstance);
            }           
        }

        Mesh mesh = new Mesh();
        // With default arguments CombineMeshes merges every instance into a single submesh,
        // placing each one's vertices by its localToWorldMatrix.
        mesh.CombineMeshes(combineInstances.ToArray());

        CombineInstance[] FinalMesh = new CombineInstance[1];

        FinalMesh[0].mesh = mesh;
        // The merged mesh is in world space. This second pass brings it into combinedObj's own
        // space, so it is drawn where the houses stand.
        FinalMesh[0].transform = combinedObj.transform.worldToLocalMatrix;

        Mesh mesh1 = new Mesh();
        mesh1.CombineMeshes(FinalMesh, false);

        combinedObj.GetComponent<MeshFilter>().mesh = mesh1;
    }
}
