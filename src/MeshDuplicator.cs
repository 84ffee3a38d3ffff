/*
 * At start, makes the mesh visible from both sides by appending a second copy of every vertex with
 * flipped normals, plus a second set of triangles with reversed winding that index those copies.
 */
using UnityEngine;

public class MeshDuplicator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = mesh.uv;
		Vector3[] normals = mesh.normals;
		int len = vertices.Length;
		Vector3[] vNew = new Vector3[len * 2];
		Vector2 [] uvsNew = new Vector2[len*2];
		Vector3 [] normalsNew = new Vector3[len * 2];
		
		for (int i = 0; i < len; i++) {
			vNew[i] = vNew[i+len] = vertices[i];
			uvsNew[i] = uvsNew[i+len] = uvs[i];
			normalsNew[i] = normals[i];
			normalsNew[i+len] = -normals[i];
		}
		
		int[] tris = mesh.triangles;
		int len2 = tris.Length;
		int[] trisNew =new int[len2*2];
		for( int i=0; i<len2; i+=3 ) {
			trisNew [i] 				= tris[i];
			trisNew [i+1] 			= tris[i+1];
			trisNew [i+2] 			= tris[i+2];
			int secondVertexNumber 		= (i+len2);
			trisNew [secondVertexNumber]	= tris[i]+len;
			trisNew [secondVertexNumber+2]	= tris[i+1]+len;
			// Swapping the last two indices reverses winding, so the copy faces the other way;
			// e.g. with 4 vertices, triangle (0,1,2) gets the copy (4,6,5).
			trisNew [secondVertexNumber+1]	= tris[i+2]+len;
		}
		
		mesh.vertices = vNew;
		mesh.uv = uvsNew;
		mesh.normals = normalsNew;
		mesh.triangles = trisNew;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
