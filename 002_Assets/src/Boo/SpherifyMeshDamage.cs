using UnityEngine;

// Visual damage: the part's mesh vertices drawn towards a sphere round the mesh centre, scaled by multiplier.
public class SpherifyMeshDamage : MonoBehaviour
{
	public float multiplier = 1;
	public float amount = 0.25f;

	public virtual void Start()
	{
		MeshFilter mf = GetComponent<MeshFilter>();
		if( mf == null || mf.mesh == null )
			return;
		Vector3 center = mf.mesh.bounds.center;
		float radius = mf.mesh.bounds.extents.magnitude;
		Vector3[] vertices = mf.mesh.vertices;
		for( int i = 0; i < vertices.Length; i++ ) {
			Vector3 onSphere = center + (vertices[i] - center).normalized * radius;
			vertices[i] = Vector3.MoveTowards( vertices[i], onSphere, Vector3.Distance(vertices[i], onSphere) * Mathf.Clamp01(amount * multiplier) );
		}
		mf.mesh.vertices = vertices;
		mf.mesh.RecalculateNormals();
		mf.mesh.RecalculateBounds();
	}
}
