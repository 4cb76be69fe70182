/*
 * Destroys any object tagged Ball that collides with this one.
 */
using UnityEngine;

public class Shrederer : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            Destroy(collision.gameObject);
        }
    }
}
