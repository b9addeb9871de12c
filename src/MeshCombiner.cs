/*
 * Merges this object's mesh and those of its children into one new mesh on this object's
 * MeshFilter, deactivating each source object. Each source's world matrix places its vertices.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class MeshCombiner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	  
		Debug.LogError(name + " : Starting optimization...");
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
 
		int i = 0;

		Debug.Log(name + " : Combining " + meshFilters.Length + " meshes...");

		while (i < meshFilters.Length) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
			i++;
		}		
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		// GetComponentsInChildren also returns this object's own MeshFilter, so the loop turns
		// this object off too; this line turns it back on.
		transform.gameObject.SetActive(true);

		Debug.Log(name + " : ...Optimization Done!");
	}
}
