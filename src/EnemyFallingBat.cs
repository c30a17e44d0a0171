/*
 * A bat that behaves as a spider while Idle. When a Player touches its trigger, it falls under
 * triple gravity through Controller2D, and on landing it shakes the camera, spawns an explosion,
 * may play a sound and destroys itself.
 */
using UnityEngine;

public class EnemyFallingBat : EnemySpider
{
  [Header("Falling Bat Settings")]
  public State state = State.Idle;
  public GameObject explosionPrefab = null;
  [Header("Audio Settings")]
  public SfxrSynthController sfxrSynthController = null;
  public bool playImpactSound = false;
  private Controller2D controller = null;
  private float gravity = 0;
  private Vector2 velocity = Vector2.zero;

  override public void Start()
  {
    base.Start();

    controller = GetComponent<Controller2D>();
    // Three times the project gravity; a default of -9.81 gives about -29.43.
    gravity = Physics2D.gravity.y * 3;
  }

  override public void Update()
  {
    if (state == State.Idle)
    {
      // The spider logic runs only while Idle; falling replaces it completely.
      base.Update();
    }
    else if (state == State.Falling)
    {
      // Half of the gravity step is added before the move and half after, so each move uses the
      // velocity from the middle of the frame.
      velocity.y += gravity * Time.deltaTime / 2;
      controller.Move(velocity * Time.deltaTime);
      velocity.y += gravity * Time.deltaTime / 2;

      if (controller.collisions.below)
      {
        CameraFollow.Shake(0.5f);
        Instantiate(explosionPrefab, transform.position, Quaternion.identity);

        if (playImpactSound && Sound.instance && Sound.instance.sfxrSynthController)
          Sound.instance.sfxrSynthController.PlayAudioClip("TrapFallingBlockImpact");

        Destroy(gameObject);
      }
    }
  }

  override public void OnTriggerEnter2D(Collider2D collision)
  {
    // The base handler runs for every collision before the Player check.
    base.OnTriggerEnter2D(collision);

    if (collision.CompareTag("Player"))
    {
      state = State.Falling;

      if (animator)
        animator.SetTrigger("Fall");

      if (sfxrSynthController)
        sfxrSynthController.PlayAudioClip("Fall");
    }
  }

  public enum State
  {
    Idle,
    Falling
  }
}
