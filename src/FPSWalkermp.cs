using UnityEngine;

//Script Requires Character Controller Component
[RequireComponent(typeof(CharacterController))]
[System.Serializable]
public class FPSWalkermp : MonoBehaviour {
    //Declare Movement Variables
    public float speed = 6.0f;
    /// <summary>
    /// Initial upward speed; with gravity 20, a jump from rest rises for 8 / 20 = 0.4 s.
    /// </summary>
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    private Vector3 moveDirection = Vector3.zero;
    private bool grounded = false;

	/// <summary>
	/// Only the owning instance moves its character; the others are disabled and follow the synced
	/// transform.
	/// </summary>
	public void Awake () {
		if(!GetComponent<NetworkView>().isMine)
			enabled = false;
	}
    
	//Function is called very time unit (used for physics) 
	public void  FixedUpdate () {
    	if(GetComponent<NetworkView>().isMine){
	    	//Sets Movement Direction to the Horizontal and Vertical Axis each frame
	        moveDirection.x = Input.GetAxis("Horizontal");
	        moveDirection.z = Input.GetAxis("Vertical");
	       
	        //Transforms moveDirection variable from local space to world space
	        moveDirection = transform.TransformDirection(moveDirection);
	       
	        //Uses Speed variable to determine X and Z movement speed.
	        moveDirection.x *= speed;
	        moveDirection.z *= speed;
	       
	        //Stops falling while on the ground
	        if (grounded)
	            moveDirection.y = 0;
	       
	         //Jumps from button push.
	        if (grounded && Input.GetButton("Jump")) 
	        {
	            // moveDirection.y carries over between steps, so gravity builds up while airborne;
	            // x and z are recomputed from input each step.
	            moveDirection.y = jumpSpeed;
	        }
	       
	        //Applies Gravity Variable to the Y Axis.
	        moveDirection.y -= gravity * Time.deltaTime;

	        // Move Character Controller
	        CharacterController controller =  (CharacterController)GetComponent(typeof(CharacterController));//Get Character Controller Component
	        CollisionFlags flags = controller.Move (moveDirection * Time.deltaTime);//Has Collision Flags. Collision Flags are used between Scripts.
	        // Jumping is only allowed after a Move that reported ground contact below.
	        grounded = (flags & CollisionFlags.CollidedBelow) != 0;//Checks if the Character is on the ground.
     	}
    }

	/// <summary>
	/// The owner writes its transform; other instances snap to the received values with no
	/// smoothing.
	/// </summary>
	public void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info) {
		if (stream.isWriting) {
			Vector3 pos = transform.position;
			Quaternion rot = transform.rotation;
			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
		}
		else {
			Vector3 posReceive = Vector3.zero;
			Quaternion rotReceive = Quaternion.identity;
			stream.Serialize(ref posReceive);
			stream.Serialize(ref rotReceive);
			transform.position = posReceive;
			transform.rotation = rotReceive;
		}
	}
}
