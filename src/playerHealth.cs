/*
 * Tracks the player's health, lowers it on collisions with colliders tagged be or bbe, shows it in
 * a corner box, and resets position and health once it reaches zero.
 */
using UnityEngine;
[System.Serializable]
public class playerHealth : MonoBehaviour
{
    public int health = 10;
    public bool disp = true;
    private Vector3 startPosition;
    public int h;

    public virtual void Start() {
        // h keeps the starting value as the maximum.
        h = health;
        startPosition = transform.position;
    }
    
    public virtual void Update() {
        // A 5-point hit can overshoot, as 3 to -2, so <= 0 catches it.
        if ((health <= 0)) {
            transform.position = startPosition;
            health = h;
        }
    }
    
    public virtual void OnCollisionEnter(Collision collisionInfo) {
        if ((collisionInfo.collider.CompareTag("be"))) {
            health--;
        }
        if ((collisionInfo.collider.CompareTag("bbe"))) {
            health = (health - 5);
        }
    }
    
    public virtual void OnGUI() {
        if (disp) {
            GUI.Box(new Rect(0, 0, 100, 25), string.Empty);
            GUI.Label(new Rect(10, 1, 100, 100), ("health: " + health));
        }
    }
}
