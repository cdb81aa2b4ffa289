/*
 * Keeps a particle system's mesh facing the camera by rewriting the vertices of a per-renderer
 * mesh copy before each camera draws it.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {

	Mesh mesh;
	Vector3[] vertices;
	Vector3[] rvertices;
	
	void Awake () {
		mesh = (Mesh)(Instantiate(GetComponent<ParticleSystemRenderer>().mesh));
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		
		vertices = new Vector3[mesh.vertices.Length];
		for (int i = 0; i < vertices.Length; ++i)
	    	vertices[i] = mesh.vertices[i];
		
		rvertices = new Vector3[vertices.Length];
	}

	//Computes the rotation of the mesh when is being rendered.
	void OnWillRenderObject() {
		if(mesh==null || Camera.current==null) return;
		
		Quaternion q = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion iq = Quaternion.Inverse(transform.rotation);
		
		for (int i = 0; i < rvertices.Length; ++i) {
		   	// Rotating by the camera's facing, then undoing the object's rotation, leaves the
		   	// vertices facing the camera once the transform is applied.
		   	rvertices[i] = q * vertices[i];
		   	rvertices[i] = iq * rvertices[i];
		}
		
		mesh.vertices = rvertices;
		
	}
}
