/*
 * Merges the meshes of the listed MeshFilters into one mesh on this object, drawn with a single
 * material. It also rebuilds the merged mesh's second UV set so each source's baked lightmap
 * coordinates still apply. Per-vertex lightmap UVs are gathered in the same order the sources are
 * combined, then copied onto the merged mesh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class MeshCombiner : MonoBehaviour {
	public MeshFilter[] meshFilters;
	public Material material;
	private Vector2[] uvs;
	private List<Vector2> allVertUvs = new List<Vector2> ();

	void Start () {
		var meshRendererTemp = gameObject.GetComponent<MeshRenderer>();
		meshRendererTemp.lightmapIndex = 0;

		CombineInstance[] combine = new CombineInstance[meshFilters.Length];

		for (int i = 0; i < meshFilters.Length; i++) {

			for ( int j = 0;  j < meshFilters[i].mesh.vertices.Length; j++) {
				if(meshFilters[i].mesh.uv2.Length == 0) {
					uvs =  meshFilters[i].mesh.uv;
	            } else {
					uvs = meshFilters[i].mesh.uv2;
		        }
	            Vector4 uvFactors = meshFilters[i].gameObject.GetComponent<MeshRenderer>().lightmapScaleOffset;
	            Vector2 uvFactor = new Vector2(uvFactors.x, uvFactors.y);
	            Vector2 uvOffset = new Vector2(uvFactors.z, uvFactors.w);
	            // Maps a source UV into its area of the lightmap atlas. For example, scale (0.5,
	            // 0.5) and offset (0.25, 0) turn (1, 1) into (0.75, 0.5).
	            Vector2 uv2 = uvOffset + new Vector2(uvFactor.x * uvs[j].x, uvFactor.y * uvs[j].y);
				allVertUvs.Add(uv2);
			}
			// Source renderers are hidden so that only the merged mesh draws.
			meshFilters[i].GetComponent<MeshRenderer>().enabled = false;
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.GetComponent<MeshRenderer>().material = material;

		//Meshcode
		transform.gameObject.SetActive(true);
		transform.GetComponent<MeshRenderer>().enabled = true;
		Mesh mesh = transform.gameObject.GetComponent<MeshFilter>().mesh;
		Vector2[] uv2s = new Vector2[mesh.vertexCount];
		for(int i=0; i<uv2s.Length; i++) {
			uv2s[i] = allVertUvs[i];
		}
		mesh.uv2 = uv2s;
	}
}
