/*
 * Adds a Rigidbody on start and applies force once as an impulse.
 */
using UnityEngine;

public class Test : MonoBehaviour {
    public Vector3 force;
    public Vector3 angle;

    void Start()
    {
        gameObject.AddComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
    }
}
