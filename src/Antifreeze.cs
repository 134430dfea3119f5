using UnityEngine;

/// <summary>
/// Each frame, while the main camera is parented to a player, this records that player's position,
/// rotation and health and the camera's rotation. When no main camera exists, it
/// network-instantiates a new player from those values, with a camera 0.9 units up.
/// </summary>
[System.Serializable]
public class antifreeze : MonoBehaviour
{
	//declare variables
	//declare transform variables
	public Transform cam;
	/// <summary>
	/// The prefab must carry playerHealthmp, because the respawn writes health through that
	/// component.
	/// </summary>
	public Transform player;
	//declare vector3 variables
	Vector3 pos;
	//declare quaternion variables
	Quaternion rot;
	Quaternion camrot;
	//declare integer variables
	int health = 25;
	// Use this for initialization
	public void  Start ()
	{
		//set pos to the objects position
		pos = transform.position;
		//set rot to the object rotation
		rot = transform.rotation;
	}
	
	// Update is called once per frame
	public void  Update ()
	{
		//if camera has been deleted
		if (Camera.main == null) {
			//log camera deleted
			Debug.Log ("camera deleted");
			//instantiate new player
			Transform newplayer = (Transform)Network.Instantiate (player, pos, rot, 0);
			//instantiate new camera
			Transform newcam = (Transform)Instantiate (cam, pos + new Vector3 (0, .9f, 0), camrot);
			//set camera parent to player
			newcam.parent = newplayer;
			//set new players health to health
			((playerHealthmp)newplayer.GetComponent (typeof(playerHealthmp))).health = health;
		} else if (Camera.main.transform.parent != null) {
			//set positions to player prefabs position
			pos = Camera.main.transform.parent.position;
			//set rotations to player prefabs rotation
			rot = Camera.main.transform.parent.rotation;
			//set health to player prefabs health
			health = ((playerHealthmp)(Camera.main.transform.parent).GetComponent (typeof(playerHealthmp))).health;
			//set camrot to the cameraatasche rotation
			camrot = Camera.main.transform.rotation;
		}
	}
}
