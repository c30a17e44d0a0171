/*
 * A bomb that flies left at a constant speed and removes itself once it is past the left edge of
 * the camera. Touching a player starts its Explode animation. InstantiateExplosion spawns the
 * explosion at the sprite and destroys the bomb, but nothing in this class calls it.
 */
using UnityEngine;

public class EnemyFlyerBomb : Enemy
{
  [Header("Movement Settings")]
  public float moveSpeed = 2f;
  public Animator animator = null;
  public GameObject explosionPrefab = null;

  private void Update()
  {
    // Translate moves in local space by default.
    transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);

    // Destroyed once it is more than one camera width plus one unit to the left of the camera's x.
    if (transform.position.x < CameraFollow.instance.transform.position.x - Globals.MAIN_CAMERA_WIDTH - 1)
      Destroy(gameObject);
  }

  override public void OnTriggerEnter2D(Collider2D collision)
  {
    base.OnTriggerEnter2D(collision);

    if (collision.CompareTag("Player"))
      animator.SetTrigger("Explode");
  }

  private void InstantiateExplosion()
  {
    Instantiate(explosionPrefab, spriteRenderer.transform.position, Quaternion.identity);
    Destroy(gameObject);
  }
}
