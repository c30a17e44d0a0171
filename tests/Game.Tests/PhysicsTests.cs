/*
 * Checks Controller2D's collision handling against hand-built boxes with no scene: a body falls
 * onto a floor, walks into a wall, passes a Through-tagged platform from below, and rides a
 * PlatformElevator. Box makes a collider on a named layer, Body adds a Controller2D that collides
 * only with Ground, and MoveFrames calls Move once per engine step.
 */
using UnityEngine;
using Xunit;

// Bodies moved by Controller2D against boxes on the Ground layer, and a platform that carries them.
public class PhysicsTests
{
	/// <summary>
	/// The box is centred on position, so its edges lie half its size away on each side.
	/// </summary>
	static GameObject Box(string name, Vector2 position, Vector2 size, string layer)
	{
		GameObject box = new GameObject(name);
		box.layer = LayerMask.NameToLayer(layer);
		box.transform.position = position;
		box.AddComponent<BoxCollider2D>().size = size;
		return box;
	}

	// A one-unit body at position; one frame runs its Start.
	static Controller2D Body(Vector2 position)
	{
		Controller2D body = Box("Body", position, Vector2.one, "Player 01").AddComponent<Controller2D>();
		body.collisionMask = LayerMask.GetMask("Ground");
		Engine.Step();
		return body;
	}

	/// <summary>
	/// Each frame moves by at most moveAmount. Input is the directional input, which decides
	/// whether a through platform holds the body.
	/// </summary>
	static void MoveFrames(Controller2D body, int frames, Vector2 moveAmount, Vector2 input)
	{
		for (int i = 0; i < frames; i++)
		{
			body.Move(moveAmount, input);
			Engine.Step();
		}
	}

	[Fact]
	public void FallingBodyLandsOnTheFloorAndStopsThere()
	{
		Engine.Reset();
		Box("Floor", Vector2.zero, new Vector2(10, 1), "Ground");
		Controller2D body = Body(new Vector2(0, 3));

		MoveFrames(body, 30, Vector2.down * 0.25f, Vector2.zero);

		Assert.True(body.collisions.below);
		// The floor's top is at 0.5 and the body's half height is 0.5, so it rests with its centre
		// at y 1.
		Assert.Equal(1f, body.transform.position.y, 2);
	}

	[Fact]
	public void WalkingBodyCannotPassAWall()
	{
		Engine.Reset();
		Box("Wall", new Vector2(3, 0), new Vector2(1, 4), "Ground");
		Controller2D body = Body(Vector2.zero);

		MoveFrames(body, 30, Vector2.right * 0.25f, Vector2.right);

		Assert.True(body.collisions.right);
		// The wall's left face is at 2.5, so the half-unit-wide body stops at x 2.
		Assert.Equal(2f, body.transform.position.x, 2);
	}

	[Fact]
	public void ThroughPlatformIsPassedFromBelowHoldsFromAboveAndIsDroppedThroughWithDownAndJump()
	{
		Engine.Reset();
		Box("Platform", new Vector2(0, 2), new Vector2(4, 0.5f), "Ground").tag = "Through";
		Controller2D body = Body(Vector2.zero);

		MoveFrames(body, 20, Vector2.up * 0.25f, Vector2.zero);
		Assert.False(body.collisions.above);
		// 20 frames of 0.25 carry the body 5 units up without touching the platform.
		Assert.Equal(5f, body.transform.position.y, 2);

		MoveFrames(body, 20, Vector2.down * 0.25f, Vector2.zero);
		Assert.True(body.collisions.below);
		// The platform's top is 2 + 0.25 = 2.25, plus the body's half height 0.5, giving 2.75.
		Assert.Equal(2.75f, body.transform.position.y, 2);

		MoveFrames(body, 10, Vector2.down * 0.25f, Vector2.down);
		// Down input alone does not drop the body through.
		Assert.Equal(2.75f, body.transform.position.y, 2);

		// The extra true, with down input, starts the fall through. Below 1.5 is well under the
		// resting 2.75.
		body.Move(Vector2.down * 0.25f, Vector2.down, true);
		MoveFrames(body, 10, Vector2.down * 0.25f, Vector2.down);
		Assert.True(body.collisions.fallingThroughPlatform);
		Assert.True(body.transform.position.y < 1.5f);
	}

	[Fact]
	public void ElevatorGoesDownOnceOnActivateCarryingItsRider()
	{
		Engine.Reset();
		PlatformElevator elevator = Box("Elevator", Vector2.zero, new Vector2(2, 0.5f), "Ground").AddComponent<PlatformElevator>();
		elevator.passengerMask = LayerMask.GetMask("Player 01");
		elevator.moveDirection = PlatformElevator.MoveDirection.Down;
		elevator.moveDistance = 2;
		Controller2D rider = Body(new Vector2(0, 0.75f));

		Engine.Run(0.5f);
		// Without Activate the elevator does not move.
		Assert.Equal(0f, elevator.transform.position.y, 3);

		elevator.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		Engine.Run(2f);

		Assert.Equal(-2f, elevator.transform.position.y, 3);
		// The elevator's top ends at -2 + 0.25 = -1.75, and the rider's centre sits 0.5 above it
		// at -1.25.
		Assert.Equal(-1.25f, rider.transform.position.y, 2);
		Assert.True(rider.collisions.below);
	}
}
