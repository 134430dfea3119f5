/*
 * Moves forward at bspeed units per second and destroys itself on any collision.
 */
using UnityEngine;
[System.Serializable]
public class bullet : MonoBehaviour
{
    public float bspeed = 1;
    
    public virtual void Update() {
        transform.Translate(0, 0, (bspeed * Time.deltaTime));
    }
    
    public virtual void OnCollisionEnter() {
        Object.Destroy(gameObject);
    }
}
