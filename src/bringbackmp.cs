using UnityEngine;

/// <summary>
/// bringback for a network enemy: run by the server, it drops pickups and, t seconds later, brings
/// back an AImp enemy, both network-instantiated.
/// </summary>
[System.Serializable]
public class bringbackmp : bringback
{
	//runs as a coroutine when the explosion starts
	public override System.Collections.IEnumerator Start ()
	{
		//pick between mino and maxo - 1 pickups
		int numberofballs = Random.Range (mino, maxo);
		//for every pickup
		for (int i = 0; i < numberofballs; i++)
			//network-instantiate it within one unit of the explosion
			Network.Instantiate (health, transform.position + new Vector3 (Random.Range (-1F, 1F), Random.Range (-1F, 1F), Random.Range (-1F, 1F)), Quaternion.identity, 0);
		//wait t seconds
		yield return new WaitForSeconds (t);
		//network-instantiate the enemy at its start position
		Transform newobj = (Transform)Network.Instantiate (obj, bringbackposition, Quaternion.identity, 0);
		//set the enemy's path to the path
		((AImp)newobj.GetComponent (typeof(AImp))).path = path;
		//set the enemy's target to the path point at key
		((AImp)newobj.GetComponent (typeof(AImp))).target = path [key];
		//set the enemy's key to key
		((AImp)newobj.GetComponent (typeof(AImp))).key = key;
		//set the enemy's startkey to key
		((AImp)newobj.GetComponent (typeof(AImp))).startkey = key;
		//destroy the explosion
		Destroy (gameObject);
	}
}
