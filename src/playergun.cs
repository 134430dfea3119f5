/*
 * Fires the bullet prefab from this transform while Fire1 is held, at most once per delay seconds.
 */
using UnityEngine;
[System.Serializable]
public class playergun : MonoBehaviour
{
    public Transform bullet;
    public bool rf;
    public float rand = 10.0f;
    private float lastFire;
    public float delay = 1.0F;
    
    public virtual void Update() {
        if (Input.GetButton("Fire1")) {
            // With rf set the delay is ignored, so it fires every frame, and each bullet is turned
            // by up to rand degrees on each axis.
            if ((((lastFire + delay) < Time.time) || (rf == true))) {
                shoot();
            }
        }
    }
    
    public virtual void shoot() {
        Transform bullet = ((Transform) Object.Instantiate(this.bullet, transform.position, transform.rotation));
        if ((rf == true)) {
            bullet.Rotate((Random.Range(-rand, rand)), (Random.Range(-rand, rand)), (Random.Range(-rand, rand)));
        }
        lastFire = Time.time;
    }
}
