/*
 * Turns the object -8 degrees about Z every physics step, so speed follows the fixed timestep.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotating : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {
        transform.Rotate(Vector3.forward * -8f);
    }
}
