/*
 * Applies damage to the shared PlaneBody.com when a collision's relative speed exceeds its trigger
 * speed, picking the damage entry by the selected part.
 */
using UnityEngine;

[System.Serializable]
public class PhysicsDamageHit : MonoBehaviour {
	public PhysicsDamageType damage;

	public PhysicsDamageHit(){
		damage	=	PhysicsDamageType.LeftWing;
	}
	public virtual void OnCollisionEnter ( Collision collision   ){
		if(PlaneBody.com != null)
			if(collision.relativeVelocity.magnitude > PlaneBody.com.damage.velocityTrigger){
				Debug.Log("PHYSICS DAMAGE HIT - Damaged: " + damage);
				if(damage == PhysicsDamageType.LeftWing)
					PlaneBody.com.ApplyDamage(PlaneBody.com.damage.leftWing,true);
				else if(damage == PhysicsDamageType.RightWing)
					PlaneBody.com.ApplyDamage(PlaneBody.com.damage.rightWing,true);
				else if(damage == PhysicsDamageType.Fuselage)
					PlaneBody.com.ApplyDamage(PlaneBody.com.damage.fuselage,true);
				// Removing this component makes the damage one-time; it is also removed when the
				// part matches no branch.
				Destroy(this);
			}
	}
}
