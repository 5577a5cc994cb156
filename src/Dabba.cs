/*
 * When struck by an object tagged Missile, stops being kinematic, detaches from its parent, and
 * takes a random explosion impulse of 15 to 24 with sound and particles.
 */
using UnityEngine;

public class Dabba : MonoBehaviour {


	void OnCollisionEnter(Collision c){
		if(c.gameObject.tag.Equals("Missile"))
		{
			

			Debug.Log("missile hit on "+transform.position);

			Rigidbody rig = GetComponent<Rigidbody>();
			rig.isKinematic=false;
			rig.AddExplosionForce(Random.Range(15,25),transform.position-Vector3.forward,2,1,ForceMode.Impulse);
			transform.parent=null;
			FxManager.fxMan.PlayExplosionSound();
			FxManager.fxMan.ExplosionParticle(transform.position);
		}
	}
}
