using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Destroy(other.gameObject, 2.0f);
    }

    /// <summary>
    /// Destroys the parent of the trigger collider, so that collider must sit on a child object.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject.transform.parent.gameObject, 2.0f);
    }
}
