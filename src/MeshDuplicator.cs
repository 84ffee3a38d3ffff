using UnityEngine;

public class MeshDuplicator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Every vertex is doubled: the copy holds negated normals so the mesh shows from both
		// sides.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = mesh.uv;
		Vector3[] normals = mesh.normals;
		int len = vertices.Length;
		Vector3[] vNew = new Vector3[len * 2];
		Vector2 [] uvsNew = new Vector2[len*2];
		Vector3 [] normalsNew = new Vector3[len * 2];
		
		for (int part = 0; part < len; part++) {
			vNew[part] = vNew[part+len] = vertices[part];
			uvsNew[part] = uvsNew[part+len] = uvs[part];
			normalsNew[part] = normals[part];
			normalsNew[part+len] = -normals[part];
		}
		
		int[] tris = mesh.triangles;
		int len2 = tris.Length;
		int[] trisNew =new int[len2*2];
		for( int part=0; part<len2; part+=3 ) {
			trisNew [part] 				= tris[part];
			trisNew [part+1] 			= tris[part+1];
			trisNew [part+2] 			= tris[part+2];
			// The back triangle swaps its second and third indices to reverse the winding, and
			// offsets them by len to use the flipped copies.
			int secondVertexNumber 		= (part+len2);
			trisNew [secondVertexNumber]	= tris[part]+len;
			trisNew [secondVertexNumber+2]	= tris[part+1]+len;
			trisNew [secondVertexNumber+1]	= tris[part+2]+len;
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
