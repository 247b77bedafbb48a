/*
 * Spins the object 0.25 degrees per frame about its own up axis.
 */
using UnityEngine;

public class CarRotate : MonoBehaviour
{
    private float RotateSpeed = 0.25f;

    void Update()
    {
        transform.RotateAround(transform.position, transform.up, RotateSpeed);
    }
}
