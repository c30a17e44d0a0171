using UnityEngine;

/// <summary>
/// Shows one message of UserInterface's notification list on a background sized to it. After
/// timeToDestroy it leaves the list, shows the next message waiting there, and goes.
/// </summary>
public class Notification : MonoBehaviour
{
	[Header("Notification Settings")]
	public UI.Notification notification;
	public string notificationMessage;
	public float timeToDestroy;
	public Vector2 notificationSize;

	void Start()
	{
		// Every TextMesh, shadows included, shows the message.
		foreach (TextMesh textMesh in GetComponentsInChildren<TextMesh>())
		{
			textMesh.text = notificationMessage;
		}

		GetComponentInChildren<SpriteRenderer>().size = notificationSize;
	}

	void Update()
	{
		// Unscaled time, so messages also go while the game is paused.
		timeToDestroy -= Time.unscaledDeltaTime;

		if (timeToDestroy <= 0f)
		{
			enabled = false;
			Destroy(gameObject);

			UserInterface.instance.notificationList.Remove(notification);

			if (UserInterface.instance.notificationList.Count > 0)
			{
				UserInterface.instance.ShowNotification(UserInterface.instance.notificationList[0]);
			}
		}
	}
}
