/*
 * Sizes a ladder from ladderHeight at Start, including in the editor because of ExecuteInEditMode.
 * The collider height equals ladderHeight, centred at half the height plus 0.5; for height 4 it
 * spans y 0.5 to 4.5. The top marker sits at the height, while the top sprite and the tiled body
 * reach one unit further.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Ladder : MonoBehaviour
{
	[Range(2, 32)]
	public int ladderHeight = 4;
	public bool dettachFromTop;
	public Transform topPosition;
	public Transform bottomPosition;

	[Header("Sprite Renderers")]
	public SpriteRenderer topLadderRenderer;
	public SpriteRenderer ladderRenderer;
	private BoxCollider2D ladderCollider;

	private void Start()
	{
		ladderCollider = GetComponent<BoxCollider2D>();
		SetupLadder();
	}

	private void SetupLadder()
	{
		if (ladderCollider)
		{
			ladderCollider.size = new Vector2(ladderCollider.size.x, ladderHeight);
			ladderCollider.offset = new Vector2(ladderCollider.offset.x, (ladderHeight / 2f) + 0.5f);
		}

		// topPosition is not null-checked like the renderers, so it must be assigned.
		topPosition.localPosition = Vector3.up * ladderHeight;

		if (topLadderRenderer)
		{
			topLadderRenderer.transform.localPosition = Vector2.up * (ladderHeight + 1);
		}

		if (ladderRenderer)
		{
			ladderRenderer.size = new Vector2(ladderRenderer.size.x, ladderHeight + 1);
		}
	}
}
