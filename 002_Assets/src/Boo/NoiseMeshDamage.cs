using UnityEngine;

// Visual damage: random offsets of the part's mesh vertices, scaled by multiplier.
public class NoiseMeshDamage : MonoBehaviour
{
	public float multiplier = 1;
	public float noise = 0.05f;

	public virtual void Start()
	{
		MeshFilter mf = GetComponent<MeshFilter>();
		if( mf == null || mf.mesh == null )
			return;
		Vector3[] vertices = mf.mesh.vertices;
		for( int i = 0; i < vertices.Length; i++ )
			vertices[i] += new Vector3( Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f) ) * noise * multiplier;
		mf.mesh.vertices = vertices;
		mf.mesh.RecalculateNormals();
		mf.mesh.RecalculateBounds();
	}
}
