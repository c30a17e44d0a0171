/*
 * Paces back and forth between points moveDistance to the left and right of its start position,
 * starting leftward, and flips its horizontal scale on each arrival.
 */
using UnityEngine;

public class WarpZoneMascot : MonoBehaviour
{
    public float moveDistance = 2.5f;
    public float moveSpeed = 1.0f;

    private Vector3 targetLeftPosition;
    private Vector3 targetRightPosition;
    private Vector3 targetPosition;

    void Start()
    {
        targetLeftPosition = transform.position + Vector3.left * moveDistance;
        targetRightPosition = transform.position + Vector3.right * moveDistance;

        targetPosition = targetLeftPosition;

        transform.localScale = new Vector3(-1, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

        // MoveTowards lands exactly on the target without overshooting, so this check is reached
        // even at high speed.
        if (transform.position == targetPosition)
        {
            targetPosition = targetPosition == targetLeftPosition ? targetRightPosition : targetLeftPosition;
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
    }
}
