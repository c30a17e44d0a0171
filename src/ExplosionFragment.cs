/*
 * Launches debris with a random velocity between minVelocity and maxVelocity and pulls it down
 * with half-step gravity. It moves either through Controller2D, bouncing off walls, stopping at
 * ceilings and ending on ground contact, or by plain translation. It can also pick a sprite, leave
 * trail objects at intervals with each one sorted further back, and expire on a timer. Ground
 * contact or timer expiry spawns objectsToInstantiateOnDestroy at an offset and removes the
 * fragment. Leaving an Activator trigger removes it without spawning anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ExplosionFragment : MonoBehaviour
{
	public Vector2 minVelocity;
	public Vector2 maxVelocity;
	[Header("Movement Settings")]
	public bool moveWithController2D = true;
	public float gravity = -9.81f;
	[Header("Sprites")]
	public bool randomizeSpriteIndex;
	public int spriteIndex;
	public List<Sprite> sprites = new List<Sprite>();
	[Header("Trail Settings")]
	public GameObject trailPrefab;
	public float timeBetweenTrailSpawns = 0.1f;
	public Vector2 trailDirection;
	public float trailMoveSpeed;
	private float timeForNextTrailSpawn;
	private int sortingOrder;
	[Header("Destroy Settings")]
	public bool destroyTimer;
	public bool randomizeTimeToDestroy;
	public float timeToDestroy;
	[Header("OnDestroy Settings")]
	public GameObject[] objectsToInstantiateOnDestroy;
	public Vector2 instantiatePositionOffset;
	private Controller2D controller;
	private SpriteRenderer spriteRenderer;
	public Vector2 velocity;

	private void Start()
	{
		this.controller = base.GetComponent<Controller2D>();
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		// The float Random.Range includes both ends, so each axis can reach its max.
		this.velocity = new Vector2(UnityEngine.Random.Range(this.minVelocity.x, this.maxVelocity.x), UnityEngine.Random.Range(this.minVelocity.y, this.maxVelocity.y));
		if (this.sprites.Count > 0)
		{
			if (this.randomizeSpriteIndex)
			{
				// The int Random.Range excludes its max, giving 0 to Count-1. Without randomizing,
				// the authored spriteIndex must already be within that range.
				this.spriteIndex = UnityEngine.Random.Range(0, this.sprites.Count);
			}
			this.spriteRenderer.sprite = this.sprites[this.spriteIndex];
		}
		if (this.trailPrefab)
		{
			if (this.spriteRenderer)
			{
				// Trails start one sorting order below the fragment so they draw behind it.
				this.sortingOrder = this.spriteRenderer.sortingOrder - 1;
			}
			else
			{
				this.sortingOrder = 0;
			}
			// The first trail appears one interval after launch.
			this.timeForNextTrailSpawn = this.timeBetweenTrailSpawns;
		}
		if (this.destroyTimer && this.randomizeTimeToDestroy)
		{
			// This gives a ±25% spread; for example, a timeToDestroy of 2 becomes a value between
			// 1.5 and 2.5.
			float variation = this.timeToDestroy * 25f / 100f;
			this.timeToDestroy = UnityEngine.Random.Range(this.timeToDestroy - variation, this.timeToDestroy + variation);
		}
	}

	private void Update()
	{
		// Half the gravity step is applied here and half after moving, so each move uses the
		// average vertical speed.
		this.velocity.y += this.gravity * Time.deltaTime / 2f;
		if (this.moveWithController2D)
		{
			this.controller.Move(this.velocity * Time.deltaTime);
			if (this.controller.collisions.left || this.controller.collisions.right)
			{
				this.velocity.x = -this.velocity.x;
			}
			if (this.controller.collisions.above)
			{
				this.velocity.y = 0f;
			}
			// Touching ground ends the fragment, with the spawns placed where it landed.
			if (this.controller.collisions.below)
			{
				this.InstantiateOnDestroy();
			}
		}
		else
		{
			base.transform.Translate(this.velocity * Time.deltaTime);
		}
		this.velocity.y += this.gravity * Time.deltaTime / 2f;
		// The countdown only runs while positive. With timeBetweenTrailSpawns at 0 or less, the
		// timer starts at or below zero and no trail ever spawns.
		if (this.trailPrefab && this.timeForNextTrailSpawn > 0f)
		{
			this.timeForNextTrailSpawn -= Time.deltaTime;
			if (this.timeForNextTrailSpawn <= 0f)
			{
				this.timeForNextTrailSpawn += this.timeBetweenTrailSpawns;
				GameObject trail = UnityEngine.Object.Instantiate<GameObject>(this.trailPrefab, base.transform.position, Quaternion.identity);
				SpriteRenderer trailRenderer = trail.GetComponent<SpriteRenderer>();
				// A trail moves only when both settings are nonzero and it has a MoveGameObject;
				// the direction is passed on as is, without normalizing.
				if (this.trailDirection != Vector2.zero && this.trailMoveSpeed != 0f)
				{
					MoveGameObject trailMover = trail.GetComponent<MoveGameObject>();
					if (trailMover)
					{
						trailMover.direction = this.trailDirection;
						trailMover.speed = this.trailMoveSpeed;
					}
				}
				if (trailRenderer && this.spriteRenderer)
				{
					trailRenderer.sortingLayerName = this.spriteRenderer.sortingLayerName;
					trailRenderer.sortingOrder = this.sortingOrder;
				}
				// Each new trail sorts one lower than the last; for example, with the fragment at
				// order 5, trails get 4, 3, 2 and so on.
				this.sortingOrder--;
			}
		}
		if (this.destroyTimer)
		{
			if (this.timeToDestroy > 0f)
			{
				this.timeToDestroy -= Time.deltaTime;
			}
			else
			{
				this.InstantiateOnDestroy();
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.CompareTag("Activator"))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void InstantiateOnDestroy()
	{
		// Empty slots in the array are skipped.
		foreach (GameObject objectToInstantiate in this.objectsToInstantiateOnDestroy)
		{
			if (objectToInstantiate)
			{
				UnityEngine.Object.Instantiate<GameObject>(objectToInstantiate, base.transform.position + (Vector3)this.instantiatePositionOffset, Quaternion.identity);
			}
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
