/*
 * Stands in for a destroyed enemy: it scatters a random number of health objects around itself,
 * waits t seconds, then spawns obj at bringbackposition with the saved patrol path and key, and
 * removes itself.
 */
using UnityEngine;
[System.Serializable]
public class bringback : MonoBehaviour
{
    public Transform obj;
    public Transform health;
    public int maxo;
    public int mino;
    public Vector3 [] path;
    public int key;
    public float t = 10.0f;
    public Vector3 bringbackposition;

    public virtual System.Collections.IEnumerator Start() {
        // The integer Random.Range excludes maxo, so the count runs from mino to maxo-1.
        int numberofballs = (Random.Range(mino, maxo));
        for (int i = 0; (i < numberofballs); i++)
        {
            Object.Instantiate(health, (transform.position + new Vector3((Random.Range(-1F, 1F)), (Random.Range(-1F, 1F)), (Random.Range(-1F, 1F)))), Quaternion.identity);
        }
        yield return new WaitForSeconds(t);
        Transform obj = ((Transform) Object.Instantiate(this.obj, bringbackposition, Quaternion.identity));
        ((AI) obj.GetComponent(typeof(AI))).path = path;
        ((AI) obj.GetComponent(typeof(AI))).target = path[key];
        ((AI) obj.GetComponent(typeof(AI))).key = key;
        ((AI) obj.GetComponent(typeof(AI))).startkey = key;
        Object.Destroy(gameObject);
    }
}
