/*
 * Moves a flame along Stage0502's wick checkpoints one after another, pausing while a screen fade
 * is running. At the last checkpoint it triggers the TNT explosion and a white fade when the TNT
 * exists, then detaches its particle systems and destroys itself. Start needs the checkpoint list
 * to hold at least one entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class WickFlame : MonoBehaviour
{
    public float moveSpeed = 8.0f;
    private int currentCheckpoint = 0;
    private bool isActive = true;
    private List<Transform> checkpoints;
    private Vector3 targetPosition;

    [Header("Particle System")]
    public ParticleSystem particleSystem1;
    public ParticleSystem particleSystem2;

    void Start()
    {
        checkpoints = Stage0502.instance.wickCheckpoints;
        targetPosition = checkpoints[currentCheckpoint].position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive && !Globals.fading)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
            if (transform.position == targetPosition)
            {
                // Advances to the next checkpoint only after arriving exactly at the current one;
                // arriving at the final one ends the flame.
                if (currentCheckpoint < checkpoints.Count - 1)
                {
                    currentCheckpoint++;
                    targetPosition = checkpoints[currentCheckpoint].position;
                }
                else
                {
                    isActive = false;
                    if (EnemyTnt.instance)
                    {
                        EnemyTnt.instance.ExplodeTnt();
                        if (Stage0502.instance)
                        {
                            Stage0502.instance.WhiteFadeIn();
                        }
                    }
                    DetachParticleSystem(particleSystem1);
                    DetachParticleSystem(particleSystem2);
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Turning off looping and emission and unparenting lets particles already emitted finish on
    /// their own instead of vanishing when the flame is destroyed.
    /// </summary>
    private void DetachParticleSystem(ParticleSystem myParticleSystem)
    {
        if (myParticleSystem)
        {
            ParticleSystem.MainModule mainModule = myParticleSystem.main;
            mainModule.loop = false;

            ParticleSystem.EmissionModule emissionModule = myParticleSystem.emission;
            emissionModule.enabled = false;

            myParticleSystem.transform.SetParent(null);
        }
    }
}
