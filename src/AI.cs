/*
 * Drives an enemy that patrols a looping list of waypoints, chases and shoots the player when it
 * hears or sees it, and dies after enough hits. When the straight line to its next waypoint is
 * blocked, FixedUpdate lays breadcrumb positions in returnPath and walks them back until the
 * waypoint is in view again. Seeing the player is shared with other enemies through the counter on
 * the sighted component of the object named damagetexture. On death it either loads a level (boss)
 * or leaves an explosion object whose bringback component later respawns it.
 */
using UnityEngine;
[System.Serializable]
public class AI : MonoBehaviour
{
    public float speed = 0.1f;
    public float damping = 6.0f;
    public Transform explosionobj;
    private Transform playerobj;
    public Transform gun;
    public float health = 5.0f;
    public int sightRange = 50;
    public int stopDistance = 10;
    private float d;
    private bool canSee;
    public Vector3 [] path;
    private Vector3[] returnPath;
    public int key = 0;
    public Vector3 target = Vector3.zero;
    private bool hasExploded = false;
    private Vector3 startPosition;
    public Transform bullet;
    private float lastFire;
    public float delay = 1.0f;
    public bool canshoot = true;
    public float hearing = 10;
    public int startkey;
    public Texture2D damagetexture;
    public Transform dobj;
    private float mhealth;
    public bool boss = false;
    public int leveltoload;
    
    public virtual void Start() {
        
        startPosition = transform.position;
        // The player is taken to be the parent of the main camera; FixedUpdate relies on playerobj
        // and dobj being set here.
        playerobj = Camera.main.transform.parent;
        target = path[key];
        startkey = key;
        dobj = GameObject.Find("damagetexture").transform;
        // mhealth is the divisor for the hit tint, so (health-1)/mhealth starts at 1; with health
        // 5 it is 4.
        mhealth = health-1;
    }
    public virtual void FixedUpdate() {
        
        Vector3 Direction = playerobj.position - transform.position;
        float dot = Vector3.Dot(Direction, transform.forward);
        // Within one unit of the target: advance and wrap the waypoint index only if the target
        // was that waypoint, and drop the first breadcrumb if it was the one reached.
        if (Vector3.Distance(transform.position, target) < 1) {
            if (target == path[key])
                key++;
            if (key >= path.Length)
                key = 0;
            if (returnPath == null || returnPath.Length == 0)
                target = path[key];
            else {
                if (target == returnPath[0]) {
                    System.Collections.ArrayList rparr = new System.Collections.ArrayList(returnPath);
                    rparr.RemoveAt(0);
                    returnPath = ((Vector3[]) rparr.ToArray(typeof(Vector3)));
                }
                if (returnPath != null && returnPath.Length != 0)
                    target = returnPath[0];
                else
                    target = path[key];
            }
        }
        // Physics.Linecast returns true when a collider lies between the points, so a blocked
        // waypoint starts a trail at the current position, and a blocked newest breadcrumb gets
        // the current position pushed in front of it.
        if (returnPath == null || returnPath.Length == 0) {
            if (Physics.Linecast(transform.position, path[key])) {
                System.Collections.ArrayList rparr = new System.Collections.ArrayList();
                rparr.Add(transform.position);
                returnPath = ((Vector3[]) rparr.ToArray(typeof(Vector3)));
            }
        }
        else if (Physics.Linecast(transform.position, returnPath[0])) {
            System.Collections.ArrayList rparr = new System.Collections.ArrayList(returnPath);
            rparr.Insert(0, transform.position);
            returnPath = ((Vector3[]) rparr.ToArray(typeof(Vector3)));
        }
        if (returnPath != null && returnPath.Length != 0) {
            int x = 0;
            while (x < returnPath.Length) {
                if (Physics.Linecast(transform.position, returnPath[x])) {
                    // A blocked breadcrumb at index x removes entries x down to 1, keeping index
                    // 0, and the scan restarts at 1; for example [a,b,c,d] with c blocked becomes
                    // [a,d].
                    int y = x;
                    while (y > 0) {
                        System.Collections.ArrayList rparr = new System.Collections.ArrayList(returnPath);
                        rparr.RemoveAt(y);
                        returnPath = ((Vector3[]) rparr.ToArray(typeof(Vector3)));
                        x = 0;
                        y--;
                    }
                }
                x++;
            }
            // Once the waypoint is directly visible the trail is discarded and the patrol resumes.
            if (!Physics.Linecast(transform.position, path[key])) {
                System.Collections.ArrayList rparr = new System.Collections.ArrayList(returnPath);
                rparr.Clear();
                returnPath = ((Vector3[]) rparr.ToArray(typeof(Vector3)));
            }
        }
        Quaternion rotation = Quaternion.LookRotation(target - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
        d = Vector3.Distance(transform.position, playerobj.position);
        // Zeroing velocity each step keeps physics velocity from carrying over, so motion comes
        // from the Translate calls, which move speed units per fixed step.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (d >= stopDistance || !canSee) {
            transform.Translate(0, 0, speed);
        }
        // Inside stopDistance while seeing the player it steps back, so it keeps stopDistance; at
        // exactly stopDistance the two steps cancel.
        if (((d <= stopDistance) && (canSee == true))) {
            transform.Translate(0, 0, -speed);
        }
        if ((health <= 0)) {
            destroyobj();
            return;
        }
        if ((Physics.Linecast(transform.position, playerobj.position) == false)) {
            // With a clear line to the player, it notices within hearing range, or within
            // sightRange when a random value from 0 to 1 is below dot and the target is within 20
            // units of the player vertically; dot is not normalized, so a player 30 units straight
            // ahead always passes and one behind never does.
            if (((d <= hearing) || ((d <= sightRange) && ((Random.value < dot) && (Mathf.Sqrt(Mathf.Pow((target.y - playerobj.position.y), 2)) <= 20))))) {
                target = playerobj.position;
                // Only the switch from not seeing to seeing counts, and the enemy that raises the
                // count to 1 adds the overlay texture.
                if ((canSee == false)) {
                    ((sighted) dobj.GetComponent(typeof(sighted))).pods = (((sighted) dobj.GetComponent(typeof(sighted))).pods + 1);
                    if ((((sighted) dobj.GetComponent(typeof(sighted))).pods == 1)) {
                        dobj.gameObject.AddComponent(typeof(GUITexture));
                        ((GUITexture) dobj.GetComponent(typeof(GUITexture))).texture = damagetexture;
                    }
                }
                canSee = true;
                if (((lastFire + delay < Time.time) && (canshoot == true))) {
                    shoot();
                }
                // Returning here skips the decrement below, so each enemy holds at most one count
                // while it sees.
                return;
            }
        }
        if ((canSee == true)) {
            ((sighted) dobj.GetComponent(typeof(sighted))).pods = (((sighted) dobj.GetComponent(typeof(sighted))).pods - 1);
        }
        canSee = false;
    }
    
    public virtual void OnCollisionEnter(Collision collisionInfo) {
        if ((collisionInfo.collider.CompareTag("bp"))) {
            health--;
            target = playerobj.position;
            // Each hit sets green and blue to (health-1)/mhealth and red to 0.75 plus a quarter of
            // that; from health 5 the first hit gives 0.75 for green and blue and 0.9375 for red.
            float col = (0.75f + (0.25f * ((health - 1) / mhealth)));
            Color newColor = gameObject.GetComponent<Renderer>().material.color;
            newColor.r = col;
            gameObject.GetComponent<Renderer>().material.color = newColor;
            col = ((health-1)/mhealth);
            newColor = gameObject.GetComponent<Renderer>().material.color;
            newColor.g = col;
            gameObject.GetComponent<Renderer>().material.color = newColor;
            col = ((health-1)/mhealth);
            newColor = gameObject.GetComponent<Renderer>().material.color;
            newColor.b = col;
            gameObject.GetComponent<Renderer>().material.color = newColor;
        }
    }
    
    public virtual void shoot() {
        Object.Instantiate(bullet, gun.position, transform.rotation);
        lastFire = Time.time;
    }
    
    public virtual void destroyobj() {
        if (hasExploded == false) {
            // hasExploded makes repeat calls do nothing before Destroy takes effect.
            hasExploded = true;
            // Only an enemy that sees the player holds one of the pods.
            if (canSee == true)
                ((sighted) dobj.GetComponent(typeof(sighted))).pods = (((sighted) dobj.GetComponent(typeof(sighted))).pods - 1);
            if (boss == false) {
                // The explosion carries the path, start position and starting key so bringback can
                // recreate this enemy.
                Transform exp = ((Transform) Object.Instantiate(explosionobj, transform.position, Quaternion.identity));
                ((bringback) exp.GetComponent(typeof(bringback))).path = path;
                ((bringback) exp.GetComponent(typeof(bringback))).bringbackposition = startPosition;
                ((bringback) exp.GetComponent(typeof(bringback))).key = startkey;
            }
            else
                Application.LoadLevel(leveltoload);
            Object.Destroy(gameObject);
        }
    }
}
