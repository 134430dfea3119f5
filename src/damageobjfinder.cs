/*
 * Only holds a Transform reference in dobj; it has no behavior.
 */
using UnityEngine;
[System.Serializable]
public class damageobjfinder : MonoBehaviour
{
    public Transform dobj;
}
