using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The server drives this enemy. It patrols the path points in a loop, lays a trail of return
/// points when its patrol point is blocked from view, and chases and shoots players it detects.
/// Clients only apply the position, rotation and health sent in OnSerializeNetworkView.
/// </summary>
[System.Serializable]
public class AImp : MonoBehaviour
{
	//declare variables
	//declare float variables
	public float speed = 0.1f;
	/// <summary>
	/// Turn fraction per step is Time.deltaTime * damping; at a 0.02 s fixed step, 6 turns 0.12 of
	/// the remaining angle.
	/// </summary>
	public float damping = 6.0f;
	/// <summary>
	/// Start health must exceed 1, or mhealth becomes zero and the colour fade divides by it.
	/// </summary>
	public float health = 5;
	/// <summary>
	/// Minimum seconds between shots, compared against Time.time.
	/// </summary>
	public float delay = 1.0f;
	/// <summary>
	/// Within this distance an unobstructed player is detected regardless of facing or height.
	/// </summary>
	public float hearing = 10.0f;
	//declare transform variables
	public Transform explosionobj;
	public Transform playerobj;
	public Transform gun;
	//declare int variables
	public int sightRange = 50;
	/// <summary>
	/// At exactly this distance, while seen, the forward and backward moves both apply and cancel
	/// out.
	/// </summary>
	public int stopDistance = 10;
	/// <summary>
	/// Index of the current patrol point; it must be valid at Start and wraps to 0 past the end.
	/// </summary>
	public int key;
	//declare other varibles
	float d;
	float td;
	bool canSee;
	//declare vector3 array variables
	public Vector3[] path;
	/// <summary>
	/// Trail of blocked-view positions, newest at index 0; it is followed before patrol resumes.
	/// </summary>
	Vector3[] returnPath;
	//declare array variables
	Array rparr = new Array (typeof(Vector3));
	//declare vector3 variables
	public Vector3 target = Vector3.zero;
	//declare boolean variables
	bool hasExploded = false;
	bool ptargeted = false;
	public bool canshoot = true;
	public bool boss = false;
	//declare vector3 variables
	Vector3 startPosition;
	//declare other transform variables
	Transform ptarget;
	/// <summary>
	/// Replaced in Start by the scene object named "damagetexture", which must have a sighted
	/// component.
	/// </summary>
	public Transform dobj;
	public Transform bullet;
	//declare other float variables
	float lastFire;
	/// <summary>
	/// Example: health 5 gives mhealth 4, so after the first hit (4 - 1) / 4 = 0.75 for green and
	/// blue and 0.9375 for red. At health 1 both reach 0.
	/// </summary>
	float mhealth;
	//declare other int variables
	public int startkey;
	/// <summary>
	/// Used only when a boss is destroyed.
	/// </summary>
	public int leveltoload;
	//declare texture2d variables
	public Texture2D damagetexture;
	
	//used to initialize variables
	public void  Start ()
	{
		//set startPosition to position
		startPosition = transform.position;
		//set target to path[key]
		target = path[key];
		//set startkey to key
		startkey = key;
		//set dobj to damagetexture prefab
		dobj = GameObject.Find ("damagetexture").transform;
		//set mhealth to health
		mhealth = health - 1;
	}
	
	//Runs every unit of time when server
	public void  FixedUpdate ()
	{
		//if server runs this section
		if (Network.isServer) {
			//if ptarget is null then set ptargeted to false and canSee to false as well
			if (!ptarget) {
				// Unity's null test is also true for a destroyed player, so chase state clears
				// without a removes call.
				ptargeted = false;
				canSee = false;
			}
			
			//make an array of a game object button containing all game objects with the tag.Player
			GameObject[] playerobjs = GameObject.FindGameObjectsWithTag ("Player");
			
			//if the distance from the object to the target is less than one
			if (Vector3.Distance (transform.position, target) < 1) {
				//if the target is equal to the value in matrix of path at column key
				if (target == path [key])
					//increase the key variable by 1
					key += 1;
				
				//if the value of the key is more than or equal to the array number of the array path
				if (key >= path.Length)
					//set key to zero
					key = 0;
				
				//if returnpath is null or the length of the returnpath array is 0
				if (returnPath == null || returnPath.Length == 0)
					//set target equal to the value of the path matrix with a column of key
					target = path [key];
				else {                   
					//if target is the value of returnPath with the column of 0
					if (target == returnPath [0]) {
						//set rparr to the val of returnPath
						rparr = new Array (returnPath);
						//from rparr remove the value at 0
						rparr.RemoveAt (0);
						//set returnPath to rparr
						returnPath = (Vector3[])rparr.ToBuiltin (typeof(Vector3));
					}                          
					
					//if returnPath does not equal null or returnPath is not equal to 0
					if (returnPath != null && returnPath.Length != 0)
						//set target to the matrix value of returnPath with the row of 0
						target = returnPath [0];
					else
						//set target to the value of path with column key
						target = path [key];
				}       
			}
			
			//if retunPath is null or the length of retunpath is equal to 0
			if (returnPath == null || returnPath.Length == 0) {
				//if anything is between the object and the path with the column of key
				if (Physics.Linecast (transform.position, path [key])) {
					//set rparr to a new array 
					rparr = new Array (transform.position);
					//and set it to the position of the object
					returnPath = (Vector3[])rparr.ToBuiltin (typeof(Vector3));
				}
			} else
			//if there is something between the object
			if (Physics.Linecast (transform.position, returnPath [0])) {
				 //set rparr to the value of returnPath array
				rparr = new Array (returnPath);
				//and then add at 0 the current position of the object
				rparr.Unshift (transform.position);
				//then set returnPath to the the value of rparr
				returnPath = (Vector3[])rparr.ToBuiltin (typeof(Vector3));
			}
			//if returnPath does not equal null and the length of the returnPath array does not equal 0
			if (returnPath != null && returnPath.Length != 0) {
				//for every value in the array
				for (int i = 0; i < returnPath.Length; i++)
					//if nothing is between the object and the value in the returnPath array
					if (!Physics.Linecast (transform.position, (Vector3)rparr [i])) {
						//for every earlier value in the returnPath array
						for (int j = i; j > 0;) {
							// Decrementing first removes indices i-1 down to 0, dropping every
							// newer point once point i is visible. Example: trail [A,B,C] with C
							// visible leaves [C]. Setting i to 0 makes the for loop resume at 1.
							j--;
							//remove the value at j from the array
							rparr = new Array (returnPath);rparr.RemoveAt (j);returnPath = (Vector3[])rparr.ToBuiltin (typeof(Vector3));
							//restart the loops
							i = 0;
						}
					}
				//if nothing is between the object and the cameras path
				if (!Physics.Linecast (transform.position, path [key])) {
					//clear the array
					rparr = new Array (returnPath);
					// Once the patrol point is visible, the whole trail is dropped.
					rparr.Clear ();
					returnPath = (Vector3[])rparr.ToBuiltin (typeof(Vector3));
				}
			}	
			
			//sets rotation to the point of the target vector subtracted from the current position vector
			Quaternion rotation = Quaternion.LookRotation (target - transform.position);
			//set the objects rotation to the lerp of the objects rotation to the rotation Variable multiplied by deltatime multiplied by the damping variable
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * damping);
			
			//if ptargeted does not = true
			if (ptargeted != true)
				//translate the object forward by speed
				transform.Translate (0, 0, speed);
			
			//for every item in the playerobjs array
			for (int i=0; i<playerobjs.Length; i++) {
				// Any inspector value is overwritten here. In the check below, dot is not
				// normalised, so a player 5 units ahead gives 5 and always passes the random test.
				// A player behind never passes it. The height test compares target.y with the
				// player's y.
				playerobj = playerobjs [i].transform;
			
				//set direction to the players position minus the objects position
				Vector3 direction = playerobj.position - transform.position;
				//set dot to the value of the direction vector3 variable and the objects forwards vector
				float dot = Vector3.Dot (direction, transform.forward);
				//set d to the distance between the object and the player
				d = Vector3.Distance (transform.position, playerobj.position);
				
				//if ptargeted = true and the player is the ptarget, so the chase moves once per step
				if (ptargeted == true && playerobj == ptarget) {
					//set Td to the distance from the object and the ptarget
					td = Vector3.Distance (transform.position, ptarget.position);
					//set velocity for the rigidbody to 0
					GetComponent<Rigidbody>().velocity = Vector3.zero;
					//if Td is bigger than the stopDistance variable then translate
					if (td >= stopDistance)
						//Move the object forward
						transform.Translate (0, 0, speed);
					//if Td is less then the stopDistance variable and CanSee is true then translate
					if (td <= stopDistance && canSee == true)
						//Move the object backwards
						transform.Translate (0, 0, -speed);
				}
			
				//if health is less or eqaul to 0
				if (health <= 0) {
					//call destroyobj buffered in all
					GetComponent<NetworkView>().RPC ("destroyobj", RPCMode.AllBuffered);                      
					//stop here, as the object is destroyed
					return;
				}
			
				//if nothing is between the object and the player
				if (!Physics.Linecast (transform.position, playerobj.position)) {
					//if the object is in range of hearing, or inside the sightrange and the random value is smaller than the Dot and the height between the object and the player is at most 20 then
					if (d <= hearing || (d <= sightRange && Random.value < dot && Mathf.Sqrt (Mathf.Pow (target.y - playerobj.position.y, 2)) <= 20)) {
						//if ptargeted is not true
						if (ptargeted != true) {
							//set target to the players position
							target = playerobj.position;
							//set ptargeted to true
							ptargeted = true;
							//set ptarget to the player
							ptarget = playerobj;
							//call adds in all including the server
							GetComponent<NetworkView>().RPC ("adds", RPCMode.All, ptarget.GetComponent<NetworkView>().owner);                       
						} else
						//if the distance from the object to the player is less than the distance from the object to the ptarget
						if (Vector3.Distance (transform.position, playerobj.position) < Vector3.Distance (transform.position, ptarget.position)) {
							//remove the current ptarget from the aggro list
							GetComponent<NetworkView>().RPC ("removes", RPCMode.All, ptarget.GetComponent<NetworkView>().owner);
							//set the ptarget to player
							ptarget = playerobj;
							//add the ptarget to the aggro list in all
							GetComponent<NetworkView>().RPC ("adds", RPCMode.All, ptarget.GetComponent<NetworkView>().owner);
						}
					
						//set target to the value of ptarget's position
						target = ptarget.position;
						//set canSee to true
						canSee = true;
				
						//if the lastFire plus the delay variable is less than the current time and canshoot is true
						if (lastFire + delay < Time.time && canshoot == true)
							//call the shoot void
							shoot ();
					
						//go on with the next player
						continue;
					}
				}
			
				//if the player and the ptarget equal each other
				if (playerobj == ptarget) {
					//if canSee is true
					if (canSee == true) {
						//call removes in all
						GetComponent<NetworkView>().RPC ("removes", RPCMode.All, ptarget.GetComponent<NetworkView>().owner);
						//set ptargeted to false
						ptargeted = false;
						//set ptarget to null
						ptarget = null;
					}
					//set canSee to false
					canSee = false;
				}       
			}
		}
	}
	
	
	//run if object collides with something
	public void  OnCollisionEnter (Collision collisionInfo)
	{
		//if server and the collider of the thing it collides with has tag.bp
		if (Network.isServer && collisionInfo.collider.CompareTag ("bp"))
			//call takedamage in all
			GetComponent<NetworkView>().RPC ("takedamage", RPCMode.All);
	}
	
	//take damage void called by RPC
	[RPC]
	//takedamage
	public void  takedamage ()
	{
		//subtract 1 from health variable
		health = (health - 1);
		//set col to 0.75 plus 0.25 in respects to the health
		float col = 0.75F + 0.25F * ((health - 1) / mhealth);
		//set colorref to the objects color
		Color colorref = gameObject.GetComponent<Renderer>().material.color;
		//set red value of the object's color to col
		colorref.r = col;
		// Color is a struct, so each channel change is assigned back to the material.
		gameObject.GetComponent<Renderer>().material.color = colorref;
		//set col in respects to health 
		col = (health - 1) / mhealth;
		//set colorref to the objects color
		colorref = gameObject.GetComponent<Renderer>().material.color;
		//set green value of the object's color to col
		colorref.g = col;
		gameObject.GetComponent<Renderer>().material.color = colorref;
		//set col in respects to health 
		col = (health - 1) / mhealth;
		//set colorref to the objects color
		colorref = gameObject.GetComponent<Renderer>().material.color;
		//set blue value of the object's color to col
		colorref.b = col;
		gameObject.GetComponent<Renderer>().material.color = colorref;
	}
	
	//shoot void
	public void  shoot ()
	{
		//instantiate a copy of bullet at the guns position and rotation of the object
		Network.Instantiate (this.bullet, gun.position, transform.rotation, 0);
		//set lastFire to the current time
		lastFire = Time.time;
	}
	
	//destroyobj void called in all
	[RPC]                          
	//destroyobj
	public void  destroyobj ()
	{
		// Only the server destroys the object; clients receive the buffered call but do nothing.
		// hasExploded guards against a second call before the object is gone.
		if (Network.isServer) {
			//check if it has exploded has it equals false
			if (!hasExploded) {
				//set hasExploded to true
				hasExploded = true;
				//if ptargeted, call removes in all so the targeted player's pods drop
				if (ptargeted == true)
					GetComponent<NetworkView>().RPC ("removes", RPCMode.All, ptarget.GetComponent<NetworkView>().owner);
				//if it is not be the boss then
				if (boss == false) {
					//instantiate a copy of the explosion at the position of the object
					Transform explosion = (Transform)Instantiate (explosionobj, transform.position, Quaternion.identity);
					//set the path in the explosion to the path of the object
					((bringbackmp)explosion.GetComponent (typeof(bringbackmp))).path = path;
					//set the bringbackposition in the explosion giving it the object's start position
					((bringbackmp)explosion.GetComponent (typeof(bringbackmp))).bringbackposition = startPosition;
					//set the key in the explosion to the start key
					((bringbackmp)explosion.GetComponent (typeof(bringbackmp))).key = startkey;
				} else
					//else load the level subject to the leveltoload variable
					Application.LoadLevel (leveltoload);
			}
			//remove all RPCs from the viewid in all
			Network.RemoveRPCs (((NetworkView)gameObject.GetComponent (typeof(NetworkView))).viewID);
			//destroy the object in all
			Network.Destroy (gameObject);
		}
	}
	
	//adds void by RPC sent to given player
	[RPC]
	//adds
	public void  adds (NetworkPlayer nplayer)
	{
		//if the nplayer equals the player id
		if (nplayer == Network.player) {
			//add 1 from the pods variable contained on the damagetexture
			((sighted)dobj.GetComponent (typeof(sighted))).pods = ((sighted)dobj.GetComponent (typeof(sighted))).pods + 1;
			//if pods variable contained on the damagetexture equals 1
			if (((sighted)dobj.GetComponent (typeof(sighted))).pods == 1) {
				//add a gui texture
				dobj.gameObject.AddComponent (typeof(GUITexture));
				//set the texture gui equal to damagetexture
				((GUITexture)dobj.GetComponent (typeof(GUITexture))).texture = damagetexture;
			}
		}
	}
	
	//removes void by RPC Given to given player
	[RPC]
	//removes
	public void  removes (NetworkPlayer nplayer)
	{
		//if the nplayer equals the player id
		if (nplayer == Network.player)
			//subtract 1 from the pods variable contained on the damagetexture
			((sighted)dobj.GetComponent (typeof(sighted))).pods = ((sighted)dobj.GetComponent (typeof(sighted))).pods - 1;
	}       
	
	//called when a player disconnects
	public void  OnPlayerDisconnected (NetworkPlayer nplayer)
	{
		//if ptargeted equals true
		if (ptargeted == true)
			//if the nplayer equals the owner of ptarget's networkView
			if (nplayer == ptarget.GetComponent<NetworkView>().owner)
				//set ptargeted to false
				ptargeted = false;
	}
	
	//the server sends messages
	public void  OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info)
	{
		//if server writes message
		if (stream.isWriting) {
			//set pos to the object's position
			Vector3 pos = transform.position;
			//set rot to the object's rotation
			Quaternion rot = transform.rotation;
			//serialize pos
			stream.Serialize (ref pos);
			//serialize rot
			stream.Serialize (ref rot);
			//serialize health
			stream.Serialize (ref health);
			//else any client reads the messages
		} else {
			//create a Vector3 variable and set it to zero
			Vector3 posReceive = Vector3.zero;
			//create a Quaternion variable and set it to identity
			Quaternion rotReceive = Quaternion.identity;
			//serialize posReceive
			stream.Serialize (ref posReceive);
			//serialize rotReceive
			stream.Serialize (ref rotReceive);
			//serialize health
			stream.Serialize (ref health);
			
			//set the object's position to posReceive
			transform.position = posReceive;
			//set the object's rotation to rotReceive
			transform.rotation = rotReceive;
		}
	}
}
