/*
 * Walker enemy that can turn toward the nearest player on spawn and, when it dies, can leave a
 * phase-two copy of itself in its place.
 */
using UnityEngine;

public class EnemyFrank : EnemyWalker01
{
	[Header("Frank Phase 02 Prefab")]
	public EnemyFrank enemyFrankPhase02Prefab;
	[Header("Other Settings")]
	public bool facePlayerOnStart;
	private bool playerAlive;

	public override void Start()
	{
		base.Start();
		if (facePlayerOnStart)
		{
			Vector3 nearestPlayerPosition = Player.GetNearestPlayerPosition(base.transform.position, ref playerAlive);
			// Keeps the speed's magnitude and makes it negative only when the nearest player is to
			// the left; an equal x gives a positive speed.
			moveSpeed = Mathf.Abs(moveSpeed) * ((!(nearestPlayerPosition.x < base.transform.position.x)) ? 1 : (-1));
		}
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		if (enemyFrankPhase02Prefab)
		{
			EnemyFrank enemyFrank = Object.Instantiate(enemyFrankPhase02Prefab, base.transform.position, Quaternion.identity);
			enemyFrank.transform.localScale = base.transform.localScale;
		}
		base.Die(enemyDeathArgs, playerNumber);
	}

	private void PlayFootstepSound()
	{
		if (canHurt && !Globals.fading && Sound.instance && Sound.instance.sfxrFootstepSounds)
		{
			Sound.instance.sfxrFootstepSounds.PlayAudioClip("Footstep02");
		}
	}
}
