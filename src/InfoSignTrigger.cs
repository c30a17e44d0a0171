/*
 * Opens the linked sign when a Player-tagged collider enters this 2D trigger and closes it on
 * exit, also pointing the camera's second target at the sign.
 */
using UnityEngine;

public class InfoSignTrigger : MonoBehaviour
{
  public InfoSignDialog infoSignDialog;

  void Awake()
  {
    if (GameController.twoPlayersGame)
    {
      Destroy(gameObject);
    }
  }

  private void OnTriggerEnter2D(Collider2D collision)
  {
    if (collision.CompareTag("Player") && infoSignDialog)
    {
      // The second camera target is cleared again when the player leaves.
      CameraFollow.instance.targetTransform02 = infoSignDialog.transform;
      infoSignDialog.Show();
    }
  }

  private void OnTriggerExit2D(Collider2D collision)
  {
    if (collision.CompareTag("Player") && infoSignDialog)
    {
      CameraFollow.instance.targetTransform02 = null;
      infoSignDialog.Hide();
    }
  }
}
