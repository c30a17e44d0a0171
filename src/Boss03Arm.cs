/*
 * Moves an arm down from 8 units above its placed position, then cycles through its states. Idle
 * waits a check interval, then InstantiateMiniFrank climbs back up if the arm is below its spawn
 * cap. At the top it spawns a minion and descends. currentMiniFrankCount is shared with the
 * minions: each destroyed minion decrements it through sourceArm. Boss03 sets phase02 and
 * destroyOnReachTargetPosition.
 */
using UnityEngine;

public class Boss03Arm : MonoBehaviour
{
    public enum FacingDir
    {
        Left,
        Right
    }

    public enum State
    {
        Arriving,
        Idle,
        GoingUp,
        GoingDown
    }

    public State state;

    [Header("State 'Arriving' Settings")]
    public float timeBeforeArrive = 2f;
    public float arriveMoveSpeed = 2f;

    [Header("State 'Idle' Settings")]
    public float timeBetweenMiniFrankCountChecks = 1f;
    private float timeForNextMiniFrankCountCheck;

    [Header("State 'GoingUp' Settings")]
    public float goingUpMoveSpeed = 4f;

    [Header("State 'GoingDown' Settings")]
    public float goingDownMoveSpeed = 4f;

    [Header("Spawn Settings")]
    public Boss03MiniFrank boss03MiniFrankPrefab;
    public FacingDir facingDir;
    public int maxMiniFrankCount = 2;
    /// <summary>
    /// Incremented when a climb starts and decremented when the minion is destroyed. This keeps at
    /// most maxMiniFrankCount minions per arm, 2 by default.
    /// </summary>
    public int currentMiniFrankCount;

    [HideInInspector]
    public bool phase02;

    private Vector3 startPosition;
    private Vector3 targetPosition;

    [Header("Arm X Position Settings")]
    public float xPositionPhase01 = -8.5f;
    public float xPositionPhase02 = -11f;

    public bool destroyOnReachTargetPosition;

    public ExplosionSpawner explosionSpawner;

    private void Start()
    {
        // startPosition is the resting spot used while Idle. targetPosition, 8 units higher, is
        // where minions spawn, and the arm begins there.
        startPosition = transform.position;
        transform.Translate(Vector3.up * 8f);

        targetPosition = transform.position;
    }

    private void Update()
    {
        if (state == State.Arriving)
        {
            if (timeBeforeArrive > 0f)
            {
                timeBeforeArrive -= Time.deltaTime;
            }
            else
            {
                // Exact comparison works because Vector3.MoveTowards lands exactly on the target.
                if (transform.position == startPosition)
                {
                    state = State.Idle;

                    timeForNextMiniFrankCountCheck = timeBetweenMiniFrankCountChecks;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, startPosition, arriveMoveSpeed * Time.deltaTime);
                }
            }
        }
        else if (state == State.Idle)
        {
            // When the cap is reached, InstantiateMiniFrank does nothing and the arm stays Idle.
            // The check then repeats every frame until a minion is destroyed.
            if (timeForNextMiniFrankCountCheck > 0f)
            {
                timeForNextMiniFrankCountCheck -= Time.deltaTime;
            }
            else
            {
                InstantiateMiniFrank();
            }
        }
        else if (state == State.GoingUp)
        {
            if (transform.position == targetPosition)
            {
                // Reached only at the top. After Boss03 kills all minions, the decremented count
                // lets an idle arm climb again and be destroyed here.
                if (destroyOnReachTargetPosition)
                {
                    Destroy(gameObject);
                }
                else
                {
                    state = State.GoingDown;

                    // In phase 02, each arm is going to alternate between the first and second spaces on the left and right side of the boss, for the sake of being unpredictable.
                    if (phase02)
                    {
                        // Each climb has a 50% chance of a horizontal jump at the top. Start and
                        // target x are both updated, so the descent and next climb stay vertical.
                        if (Utils.GetChance(50f))
                        {
                            transform.position = new Vector3(xPositionPhase01, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            transform.position = new Vector3(xPositionPhase02, transform.position.y, transform.position.z);
                        }

                        startPosition.x = transform.position.x;
                        targetPosition.x = transform.position.x;
                    }

                    // The top is 8 units above startPosition, so the minion spawns at the arm's
                    // resting height and then drops a further 8 units on its own.
                    Boss03MiniFrank boss03MiniFrank = Instantiate(boss03MiniFrankPrefab, transform.position + new Vector3(0f, -8f), Quaternion.identity);
                    // Phase two picks left or right at random, otherwise facingDir decides. Scale
                    // x becomes direction.x (±1), mirroring the sprite to match.
                    boss03MiniFrank.direction = phase02 ? Utils.GetChance(50f) ? Vector2.left : Vector2.right : facingDir == FacingDir.Left ? Vector2.left : Vector2.right;
                    boss03MiniFrank.transform.localScale = new Vector3(boss03MiniFrank.direction.x, boss03MiniFrank.transform.localScale.y, boss03MiniFrank.transform.localScale.z);

                    boss03MiniFrank.sourceArm = this;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, goingUpMoveSpeed * Time.deltaTime);
            }
        }
        else if (state == State.GoingDown)
        {
            if (transform.position == startPosition)
            {
                state = State.Idle;

                timeForNextMiniFrankCountCheck = timeBetweenMiniFrankCountChecks;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, startPosition, goingDownMoveSpeed * Time.deltaTime);
            }
        }
    }

    public void EnableExplosionSpawner()
    {
        if (explosionSpawner)
        {
            explosionSpawner.gameObject.SetActive(true);
        }
    }

    public void InstantiateMiniFrank()
    {
        if (currentMiniFrankCount < maxMiniFrankCount)
        {
            currentMiniFrankCount++;
            state = State.GoingUp;
        }
    }
}
