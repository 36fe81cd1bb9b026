using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	public GameTests() { Engine.Reset(); }

	static GameObject Make(string name, string tag = "Untagged") { return new GameObject(name) { tag = tag }; }

	// The 2D player as the scene joins it, with its Feet.
	static CharacterController2D Player2D(out GameObject splash) {
		splash = Make("Splash");
		GameObject player = Make("Player2D", "Player2D"), feet = Make("Feet");
		player.AddComponent<Collider2D>();
		feet.AddComponent<Collider2D>();
		CharacterController2D character = player.AddComponent<CharacterController2D>();
		character.playerBody = player.AddComponent<Rigidbody2D>();
		character.characterAnimator = player.AddComponent<Animator>();
		character.splashScreenObject = splash;
		feet.AddComponent<GroundDetection>().character2D = character;
		return character;
	}

	[Fact]
	public void Player2DRunsTurnsAndJumpsOnceFromTheGround() {
		CharacterController2D character = Player2D(out _);
		GameObject ground = Make("Ground", "Ground");
		ground.AddComponent<Collider2D>();
		Engine.Touch(GameObject.Find("Feet"), ground);
		Engine.Step(KeyCode.Return);
		Engine.Step(KeyCode.LeftArrow);
		Animator animator = character.characterAnimator;
		Assert.True(character.grounded && animator.GetBool("Grounded"));
		Assert.Equal(1, animator.GetFloat("Speed"));
		Assert.Equal(-1, character.transform.localScale.x);
		Assert.Equal(-0.02f, character.playerBody.velocity.x, 4);
		Engine.Step(KeyCode.Space);
		Engine.Step(KeyCode.Space);
		Assert.False(character.grounded || animator.GetBool("Grounded"));
		Assert.Equal(0.1f, character.playerBody.velocity.y, 4);
	}
}
