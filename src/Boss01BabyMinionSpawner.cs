/*
 * Keeps up to maxActiveMinions baby minions alive while isActive is set. Each spawn places one at
 * a random x between the bounds at ySpawnPosition and records it, and minions take themselves off
 * the list when they die.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss01BabyMinionSpawner : MonoBehaviour
{
	public Boss01BabyMinion boss01BabyMinionPrefab = null;

	public List<Boss01BabyMinion> boss01BabyMinions = new List<Boss01BabyMinion>();

	public float timeToActivate = 2;

	[Header("Activation Settings")]
	public bool isActive;

	[Header("Spawn Position Settings")]
	public float minXSpawnPosition;
	public float maxXSpawnPosition;
	public float ySpawnPosition;

	[Header("Other Spawn Settings")]
	public float timeBetweenSpawns = 2;
	public int maxActiveMinions = 3;

	private float timeForNextSpawn;

	private void Start()
	{
		// Clearing on start drops any entries set in the inspector, so the count reflects only
		// spawned minions.
		boss01BabyMinions.Clear();
	}

	private void Update()
	{
		if (isActive)
		{
			// The timer runs only below the cap. It starts at 0, so the first minion appears on
			// the first active frame, and then one every timeBetweenSpawns seconds while there is
			// room.
			if (boss01BabyMinions.Count < maxActiveMinions)
			{
				if (timeForNextSpawn > 0)
				{
					timeForNextSpawn -= Time.deltaTime;
				}
				else
				{
					timeForNextSpawn = timeBetweenSpawns;

					Boss01BabyMinion boss01BabyMinion = Instantiate(boss01BabyMinionPrefab, new Vector2(Random.Range(minXSpawnPosition, maxXSpawnPosition), ySpawnPosition), Quaternion.identity);
					// The back-reference lets the minion's Die remove it from this list.
					boss01BabyMinion.boss01BabyMinionSpawner = this;
					boss01BabyMinions.Add(boss01BabyMinion);
				}
			}
		}
	}
}
