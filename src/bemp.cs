using UnityEngine;

/// <summary>
/// Each trigger entry by a Player-tagged object takes one health; that object needs playerHealthmp.
/// </summary>
[System.Serializable]
public class bemp : MonoBehaviour
{
	//colliding with something
	//trigger activated
	public void  OnTriggerEnter (Collider hit)
	{
		//if collider has the tag.Player
		if (hit.gameObject.CompareTag ("Player"))
			//take 1 from the player's health
			((playerHealthmp)hit.gameObject.GetComponent (typeof(playerHealthmp))).health = ((playerHealthmp)hit.gameObject.GetComponent (typeof(playerHealthmp))).health - 1;       
	}
}
