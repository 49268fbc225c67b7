/*
 * Plays a bounce sound, and can spawn smoke, when a wheel hits something faster than 2 m/s,
 * reports hits on layer 28 to PlaneBody.com.HitWater and tracks whether the wheel is touching
 * something. The AudioSource is created in Awake, and the stopParticles flag keeps at most one
 * smoke coroutine running per wheel.
 */
using UnityEngine;
using System.Collections;
public class WheelElement : MonoBehaviour
{
	public AudioClip bounceClip;
	public GameObject smokePrefab;
	public bool colliding;
	AudioSource a;
	bool stopParticles;
	int particleDelay;
	public virtual void Awake()
	{
		a = (AudioSource )gameObject.AddComponent(typeof(AudioSource));
		a.playOnAwake = false;
		a.volume = 0.4f;
		if(bounceClip != null)
			a.clip = bounceClip;
		else
			Debug.LogWarning("WHEEL ELEMENT - Bounce Audio Clip has not been set on object: " + gameObject.name);

		// The integer Range excludes its maximum, so this gives 1..9 times 1..3, a delay of 1 to
		// 27 frames that keeps the wheels from all puffing smoke on the same frame.
		particleDelay = Random.Range(1,10) * Random.Range(1,4);
	}

	public virtual void Start()
	{
		if(PlaneBody.com != null)
			GetComponent<Rigidbody>().maxAngularVelocity = PlaneBody.com.engine.wheelMaxAngularVelocity;
	}

	public virtual void OnCollisionEnter( Collision collision )
	{
		// Checking isPlaying keeps repeated contacts from restarting the sound while it plays.
		if(!a.isPlaying && collision.relativeVelocity.magnitude > 2)
		{
			a.Play();
			if(smokePrefab != null && !stopParticles)
				StartCoroutine(DoParticleEffects());
		}

		//If hit is a water-plane
		if(collision.gameObject.layer == 28)
		{
			PlaneBody.com.HitWater();
		}
	}
	public virtual IEnumerator DoParticleEffects()
	{
		// The flag is set before the wait, so another collision cannot start a second coroutine
		// until one second after the smoke spawns.
		stopParticles = true;
		for(int frame = 0; frame < particleDelay; frame++)
			yield return null;
		GameObject smoke = Instantiate(smokePrefab,transform.position,Quaternion.identity) as GameObject;
		smoke.transform.parent = transform;
		// The smoke is parented to the wheel, and its local scale is set back to one after
		// parenting.
		smoke.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(1);
		stopParticles = false;
	}

	public virtual void OnCollisionExit( Collision collision )
	{
		// OnCollisionStay sets the flag again on each physics step of contact, and exit clears it.
		colliding = false;
	}

	public virtual void OnCollisionStay( Collision collision )
	{
		colliding = true;
	}
}
