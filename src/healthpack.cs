/*
 * Pickup that, while the player is below the maximum h, turns toward a player within 10 units and
 * moves at 5 units per second, and restores one health when the player touches its trigger.
 */
using UnityEngine;
[System.Serializable]
public class healthpack : MonoBehaviour
{
    private Transform playerobj;

    public virtual void Start() {
        playerobj = Camera.main.transform.parent;
    }

    public virtual void Update() {
        if ((((playerHealth) playerobj.GetComponent(typeof(playerHealth))).health < ((playerHealth) playerobj.GetComponent(typeof(playerHealth))).h)) {
            if ((Vector3.Distance(transform.position, playerobj.position) <= 10)) {
                Quaternion rotation = Quaternion.LookRotation((playerobj.position - transform.position));
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, (Time.deltaTime * 6));
                transform.Translate(0, 0, (5 * Time.deltaTime));
            }
        }
    }
    
    public virtual void OnTriggerEnter(Collider other) {
        // The same below-maximum check keeps a full-health player from using up the pack.
        if (((other.CompareTag("Player") && (((playerHealth) playerobj.GetComponent(typeof(playerHealth))).health < ((playerHealth) playerobj.GetComponent(typeof(playerHealth))).h)))) {
            ((playerHealth) playerobj.GetComponent(typeof(playerHealth))).health = (((playerHealth) playerobj.GetComponent(typeof(playerHealth))).health + 1);
            Object.Destroy(gameObject);
        }
    }
}
