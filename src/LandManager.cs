/*
 * Builds an endless track along z from pooled land pieces. Start lays landsAtStart pieces from
 * firstSpawnPos. After that, each Ground collider entering the trigger is disabled and replaced by
 * a new piece, so the number of spawned pieces stays the same. Every piece gets coins and
 * sometimes pickups, and then the spawn cursor moves on by that piece's length value.
 */
using UnityEngine;

public class LandManager : MonoBehaviour {
	public float firstSpawnPos;
	public float bigPerc;
	public float midPerc;

	float currSpawnPos;

	public int landsAtStart = 4;

	void Start () {
		currSpawnPos = firstSpawnPos;

		for(int i=0;i<landsAtStart;i++){
			SpawnLand();
		}
	}
	
	void OnTriggerEnter(Collider c){
		if(c.tag == "Ground"){
			c.gameObject.SetActive(false);
			SpawnLand();
		}
	}

	void SpawnLand(){
		int rand = Random.Range(0,100);
		GameObject go = null;
		float diff;
		// rand runs from 0 to 99 and the thresholds are cumulative, so bigPerc 20 with midPerc 50
		// gives 20% big, 30% mid and 50% small pieces.
		if(rand < bigPerc){
			go = MyPoolNew.poolNew.Get_Land_Big();
			diff = MyPoolNew.poolNew.land_Big_Diff;
		}
		else if(rand < midPerc){
			go = MyPoolNew.poolNew.Get_Land_Mid();
			diff = MyPoolNew.poolNew.land_Mid_Diff;
		}
		else{
			go = MyPoolNew.poolNew.Get_Land_Small();
			diff = MyPoolNew.poolNew.land_Small_Diff;
		}


		Vector3 pos = Vector3.zero;
		pos.z = currSpawnPos;
		go.transform.position = pos;
		go.SetActive(true);

		SpawnCoins(pos);
		SpawnPower(pos);

		currSpawnPos += diff;
	}

	void SpawnCoins(Vector3 posOfLand){
		// The integer Range excludes its maximum, giving -15 to -6 and -2 to 1. Subtracting these
		// puts the first coin 6 to 15 units further along z, 0.8 up, and from x -1 to 2.
		float zOffset = Random.Range(-15,-5);
		float xOffset = Random.Range(-2,2);
		Vector3 initialPos = posOfLand - new Vector3(xOffset,-0.8f,zOffset);

		// Two to seven coins, each 1 unit further in z with a random x jitter of up to 0.7.
		int coinCount = Random.Range(2,8);
		for(int i=0;i<coinCount;i++){
			GameObject go = MyPoolNew.poolNew.GetCoin();
			go.transform.position = initialPos + new Vector3(Random.Range(-0.7f,0.7f),0,i);
			go.SetActive(true);
		}
	}

	void SpawnPower(Vector3 pos){
		int chance = Random.Range(0,100);
		// A 20% chance of three pickups in a row at x -2, 0 and 2.
		if(chance < 20){
			GameObject go = MyPoolNew.poolNew.GetPower();
			go.transform.position = pos + new Vector3(0,0.1f,0);
			go.SetActive(true);

			GameObject go1 = MyPoolNew.poolNew.GetPower();
			go1.transform.position = pos + new Vector3(-2,0.1f,0);
			go1.SetActive(true);

			GameObject go2 = MyPoolNew.poolNew.GetPower();
			go2.transform.position = pos + new Vector3(2,0.1f,0);
			go2.SetActive(true);
		}
	}
} // class
