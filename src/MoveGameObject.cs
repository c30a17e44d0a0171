/*
 * Moves its object each frame along a direction at a set speed, optionally bending the y part. It
 * destroys itself on touching a trigger with a given tag or on leaving an Activator.
 */
using UnityEngine;

public class MoveGameObject : MonoBehaviour {

    [Header("Move Options")]
    public Vector2 direction;
    public float speed;
    public bool changeYVelocity;
    public float yVelocityStep;

    [Header("OnTriggerEnter2D Options")]
    public bool destroyOnTriggerEnter;
    public string tagName;
    public GameObject objectToInstantiateOnDestroy;
    public Transform instantiatePosition;

    [Header("Destroy Options")]
    public bool destroyWhenExitActivator;

    void Start()
    {
        // Normalized once here. Later y steps are not renormalized, so the direction's length, and
        // the distance per frame, can grow.
        direction = direction.normalized;
    }

	void Update () {
        // Translate works in local space by default, so the path turns with the object's rotation.
        transform.Translate(direction * speed * Time.deltaTime);

        if (changeYVelocity)
        {
            // Added once per Update call, not scaled by deltaTime.
            direction.y += yVelocityStep;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (destroyOnTriggerEnter)
        {
            if (collision.CompareTag(tagName))
            {
                if (objectToInstantiateOnDestroy)
                {
                    // The spawn goes to instantiatePosition when set, otherwise to this object's
                    // position.
                    GameObject.Instantiate(objectToInstantiateOnDestroy, 
                        instantiatePosition ? instantiatePosition.position : transform.position, 
                        Quaternion.identity);
                }

                Object.Destroy(gameObject);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            if (destroyWhenExitActivator)
            {
                Destroy(gameObject);
            }
        }
    }
}
