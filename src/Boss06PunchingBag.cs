/*
 * Moves a launched punching bag in a straight line at direction times speed, mirrors its sprite
 * when moving left, and destroys it once its x leaves -15 to 15.
 */
using System;
using UnityEngine;

public class Boss06PunchingBag : MonoBehaviour
{
  public Vector2 direction;
  public float speed = 24f;
  private Vector2 velocity;

  private void Start()
  {
    this.velocity = this.direction * this.speed;
    if (this.velocity.x >= 0f)
      return;
    this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
  }

  private void Update()
  {
    this.transform.Translate((Vector3) (this.velocity * Time.deltaTime));
    if (this.transform.position.x >= -15f && this.transform.position.x <= 15f)
      return;
    UnityEngine.Object.Destroy(this.gameObject);
  }
}
