using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// xUnit makes a new GameTests instance for each test, so every test starts from Engine.Reset's
	/// empty scene at time 0.
	/// </summary>
	public GameTests() { Engine.Reset(); }

	static GameObject Make(string name, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject(name) { tag = tag };
		o.SetActive(active);
		return o;
	}

	// The 2D player as the scene joins it, with its Feet.
	static CharacterController2D Player2D() {
		// Feet is not returned; tests reach it with GameObject.Find("Feet").
		GameObject player = Make("Player2D", "Player2D"), feet = Make("Feet");
		player.AddComponent<Collider2D>();
		feet.AddComponent<Collider2D>();
		CharacterController2D character = player.AddComponent<CharacterController2D>();
		character.playerBody = player.AddComponent<Rigidbody2D>();
		character.characterAnimator = player.AddComponent<Animator>();
		character.splashScreenObject = Make("Splash");
		feet.AddComponent<GroundDetection>().character2D = character;
		return character;
	}

	static MatchPosition Match(GameObject world, GameObject player2D, GameObject player3D) {
		MatchPosition match = world.AddComponent<MatchPosition>();
		match.linkedObjects = new List<MatchPosition.MovementPair> { new MatchPosition.MovementPair { transform2D = player2D.transform, transform3D = player3D.transform } };
		return match;
	}

	// The two players, the world with a track for each world, and the level switch, as the scene joins them.
	static WorldSwitcher World() {
		// Objects2D and Objects3D hold only the two players, so a world switch shows and hides
		// just these.
		GameObject player2D = Make("Player2D", "Player2D"), player3D = Make("Player3D", "Player3D"), world = Make("World");
		player2D.AddComponent<Collider2D>();
		player3D.AddComponent<Collider>();
		WorldSwitcher switcher = world.AddComponent<WorldSwitcher>();
		switcher.matchPosition = Match(world, player2D, player3D);
		switcher.Objects2D = new List<GameObject> { player2D };
		switcher.Objects3D = new List<GameObject> { player3D };
		switcher.musicPlayer = world.AddComponent<AudioSource>();
		switcher.audio2D = new List<AudioClip> { new AudioClip { name = "2D" } };
		switcher.audio3D = new List<AudioClip> { new AudioClip { name = "3D" } };
		switcher.endingClip = new AudioClip { name = "Ending" };
		switcher.lights = new List<Light> { Make("Light").AddComponent<Light>() };
		switcher.endScreen = Make("EndScreen", active: false);
		LevelSwitchLogic level = switcher.levelSwitcher = Make("LevelSwitch").AddComponent<LevelSwitchLogic>();
		// Because this object has a Collider2D, Send delivers the 2D messages to it for any
		// reported contact, even from an object with no collider.
		level.gameObject.AddComponent<Collider2D>();
		level.worldSwitcher = switcher;
		level.player2D = player2D;
		level.player2DSpawn = Make("Spawn");
		level.player2DSpawn.transform.position = new Vector3(20, 3, 0);
		level.section1Blotters = new List<GameObject> { Make("Blotter1", active: false) };
		level.section2Blotters = new List<GameObject> { Make("Blotter2") };
		level.level1Camera = Make("Camera1");
		level.level2Camera = Make("Camera2", active: false);
		return switcher;
	}

	[Fact]
	public void Player2DRunsTurnsAndJumpsOnceFromTheGround() {
		CharacterController2D character = Player2D();
		GameObject ground = Make("Ground", "Ground");
		ground.AddComponent<Collider2D>();
		// The contact enters on the first Step and is reported as Stay from then on.
		Engine.Touch(GameObject.Find("Feet"), ground);
		// The first key going down only hides the splash, so this frame moves nothing.
		Engine.Step(KeyCode.Return);
		Engine.Step(KeyCode.LeftArrow);
		Animator animator = character.characterAnimator;
		Assert.True(character.grounded && animator.GetBool("Grounded"));
		Assert.Equal(1, animator.GetFloat("Speed"));
		Assert.Equal(-1, character.transform.localScale.x);
		// -0.02 is one 0.02 s frame of force -1 in the stub's Force mode.
		Assert.Equal(-0.02f, character.playerBody.velocity.x, 4);
		Engine.Step(KeyCode.Space);
		// Space is held in both frames, so GetKeyDown is true only in the first. The y velocity of
		// 5 is therefore a single jump, and grounded stays false while the Feet's contact with
		// Ground goes on as Stay.
		Engine.Step(KeyCode.Space);
		Assert.False(character.grounded || animator.GetBool("Grounded"));
		Assert.Equal(5f, character.playerBody.velocity.y, 4);
	}

	[Fact]
	public void SplashIgnoresInputUntilAKeyGoesDown() {
		CharacterController2D character = Player2D();
		GameObject splash = character.splashScreenObject;
		// Set by hand, because no Feet contact is reported here.
		character.grounded = true;
		// No key goes down, so the splash stays.
		Engine.Step();
		Assert.True(splash.activeSelf);
		// RightArrow going down hides the splash, and that frame pushes nothing.
		Engine.Step(KeyCode.RightArrow);
		Assert.False(splash.activeSelf);
		Assert.Equal(0, character.playerBody.velocity.x);
		Engine.Step(KeyCode.RightArrow);
		// RightArrow is held from the frame before, so it now pushes: force 1 × 0.02 for one
		// frame.
		Assert.Equal(0.02f, character.playerBody.velocity.x, 4);
	}

	[Fact]
	public void OnlyGroundGroundsTheFeet() {
		CharacterController2D character = Player2D();
		GameObject feet = GameObject.Find("Feet"), ground = Make("Ground", "Ground");
		// Wall is untagged. The message still arrives, as OnCollisionEnter2D, because Feet has a
		// Collider2D.
		Engine.Touch(feet, Make("Wall"));
		Engine.Step();
		Assert.False(character.grounded);
		Engine.Touch(feet, ground);
		Engine.Step();
		// A second contact entering does not clear grounded while Ground stays.
		Engine.Touch(feet, Make("Crate"));
		Engine.Step();
		Assert.True(character.grounded);
		// Part marks the pair to exit; the next Step sends the exit message and drops the contact.
		Engine.Part(feet, ground);
		Engine.Step();
		Assert.False(character.grounded);
	}

	[Fact]
	public void Player3DIsPushedAlongItsTurnOnlyWhileOnGround() {
		GameObject player = Make("Player3D", "Player3D"), ground = Make("Ground3D", "Ground");
		// Turned 90° about y, forward is TransformDirection(0, 0, 1) = (1, 0, 0), so pushes show
		// in x.
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		PlayerMovement3D movement = player.AddComponent<PlayerMovement3D>();
		Rigidbody body = movement.playerBody = player.AddComponent<Rigidbody>();
		movement.jumpForce = 10;
		// There is no contact yet, so UpArrow changes nothing.
		Engine.Step(KeyCode.UpArrow);
		Assert.Equal(Vector3.zero, body.velocity);
		Engine.Touch(player, ground);
		// Neither object has a Collider or Collider2D, so Send calls the 3D OnCollisionEnter with
		// a Collision.
		Engine.Touch(player, Make("Wall"));
		Engine.Step();
		Engine.Step(KeyCode.UpArrow);
		// A gain of 0.06 along x in one 0.02 s frame; the ToString check rounds to two places.
		Assert.Equal("(0.06, 0.00, 0.00)", body.velocity.ToString());
		Engine.Step(KeyCode.Space);
		// jumpForce 10 for one frame in Force mode adds 10 × 0.02 = 0.20 to y. x is unchanged
		// because no arrow is held.
		Assert.Equal("(0.06, 0.20, 0.00)", body.velocity.ToString());
		Engine.Part(player, ground);
		// This Step delivers the exit. Wall still touches, yet the next UpArrow adds nothing, so
		// Wall does not count as ground.
		Engine.Step();
		Engine.Step(KeyCode.UpArrow);
		Assert.Equal("(0.06, 0.20, 0.00)", body.velocity.ToString());
	}

	[Fact]
	public void MouseDragsAMoveableCrateOnASpringAndLetsGo() {
		GameObject camera = Make("Camera"), crate = Make("Crate", "Moveable"), marker = Make("Marker", active: false);
		camera.transform.position = new Vector3(0, 1, 0);
		// Pitched 45° about x, forward is about (0, -0.71, 0.71), and the crate sits 2 along it.
		camera.transform.eulerAngles = new Vector3(45, 0, 0);
		Vector3 forward = camera.transform.forward;
		crate.transform.position = camera.transform.position + forward * 2;
		crate.AddComponent<Collider>();
		Rigidbody crateBody = crate.AddComponent<Rigidbody>();
		GrabPhysicalObject grab = Make("Player3D").AddComponent<GrabPhysicalObject>();
		grab.mainCamera = camera.AddComponent<Camera>();
		grab.hitPrefab = marker;
		grab.hitMaterial = marker.AddComponent<Renderer>().material;
		grab.distance = 4;
		grab.worldDrag = 1;
		// The forward ray enters the crate's unit box at about 1.29, where y and z both first come
		// within 0.5 of its centre. That is inside distance 4, so the marker moves to the hit
		// point.
		Engine.Step();
		Assert.True(marker.activeSelf);
		Assert.Equal(grab.hit.point, marker.transform.position);
		Assert.Equal(grab.inRangeColor, grab.hitMaterial.color);
		// Mouse0 goes down in the first of these Steps and is held in the second.
		Engine.Step(KeyCode.Mouse0);
		Engine.Step(KeyCode.Mouse0);
		SpringJoint joint = GameObject.Find("RigidBody Dragger").GetComponent<SpringJoint>();
		Assert.Equal(crateBody, joint.connectedBody);
		// maxDistance equals grab.distance, 4.
		Assert.Equal((50f, 5f, 4f), (joint.spring, joint.damper, joint.maxDistance));
		Assert.Equal((10f, 5f), (crateBody.drag, crateBody.angularDrag));
		// Half a unit behind the camera along forward, with y forced to 1, gives (0, 1, -0.35).
		Vector3 hold = camera.transform.position - forward * 0.5f;
		hold.y = 1;
		Assert.Equal(hold.ToString(), joint.transform.position.ToString());
		Assert.Equal(grab.pullColor, grab.hitMaterial.color);
		GameObject box = Make("Box");
		// The box lies nearer on the same ray, entered at about 0.29. The assertions below still
		// look only at the crate.
		box.transform.position = camera.transform.position + forward;
		box.AddComponent<Collider>();
		box.AddComponent<Rigidbody>();
		Engine.Step(KeyCode.Mouse0);
		// Mouse0 is released here. Drag returns to worldDrag 1 and angularDrag becomes 0.1, not
		// the starting 0.05.
		Engine.Step();
		Assert.Equal((1f, 0.1f), (crateBody.drag, crateBody.angularDrag));
		Assert.Null(joint.connectedBody);
		// Turned 180° about y, forward is (0, 0, -1) and the ray meets no box, so the marker
		// hides.
		camera.transform.eulerAngles = new Vector3(0, 180, 0);
		Engine.Step();
		Assert.False(marker.activeSelf);
	}

	[Theory]
	[InlineData("Feet", "Untagged")]
	[InlineData("Body", "Player2D")]
	public void LevelSwitchHandsOverToThe3DWorldOnce(string name, string tag) {
		WorldSwitcher switcher = World();
		LevelSwitchLogic level = switcher.levelSwitcher;
		// An untagged object named Crate does not fire the level switch.
		Engine.Touch(Make("Crate"), level.gameObject);
		Engine.Step();
		Assert.False(level.eventFired || level.level2Camera.activeSelf);
		// Either a Feet-named object or a Player2D-tagged one fires it. Neither has a collider;
		// the level switch's Collider2D alone selects the 2D message.
		Engine.Touch(Make(name, tag), level.gameObject);
		Engine.Step();
		Assert.Equal(MatchPosition.Modes.ThreeD, switcher.matchPosition.mode);
		Assert.True(level.section1Blotters[0].activeSelf && level.level2Camera.activeSelf);
		Assert.False(level.section2Blotters[0].activeSelf || level.level1Camera.activeSelf);
		// The 2D player ends at the spawn (20, 3, 0) set in World.
		Assert.Equal(new Vector3(20, 3, 0), level.player2D.transform.position);
		// Hiding camera 2 by hand and touching again shows that the switch fires only once.
		level.level2Camera.SetActive(false);
		Engine.Touch(level.player2D, level.gameObject);
		Engine.Step();
		Assert.False(level.level2Camera.activeSelf);
	}

	[Fact]
	public void PositionsFollowTheWorldInUseAndDepthScalesThe2DPlayer() {
		GameObject player2D = Make("Player2D"), player3D = Make("Player3D");
		MatchPosition match = Match(Make("World"), player2D, player3D);
		player2D.transform.position = new Vector3(1, 2, 0);
		player3D.transform.position = new Vector3(5, 6, 15);
		// In the default mode the 3D player takes the 2D x and y, keeps its own z of 15, and the
		// 2D scale stays 1.
		Engine.Step();
		Assert.Equal(new Vector3(1, 2, 15), player3D.transform.position);
		Assert.Equal(Vector3.one, player2D.transform.localScale);
		match.ChangeMode(MatchPosition.Modes.ThreeD);
		player3D.transform.position = new Vector3(7, 8, 15);
		// In ThreeD the 2D player takes x and y with z 0. Its scale follows the 3D depth: 1.5 at z
		// 15, 2 at z 30 and 0.5 at z 1.
		Engine.Step();
		Assert.Equal(new Vector3(7, 8, 0), player2D.transform.position);
		Assert.Equal(1.5f, player2D.transform.localScale.x, 4);
		player3D.transform.position = new Vector3(7, 8, 30);
		Engine.Step();
		Assert.Equal(Vector3.one * 2, player2D.transform.localScale);
		player3D.transform.position = new Vector3(7, 8, 1);
		Engine.Step();
		Assert.Equal(Vector3.one * 0.5f, player2D.transform.localScale);
	}

	[Fact]
	public void NumberKeysSwitchWorldsAndTheirMusicOnlyAfterTheLevelSwitch() {
		WorldSwitcher switcher = World();
		AudioSource music = switcher.musicPlayer;
		GameObject player2D = switcher.Objects2D[0], player3D = switcher.Objects3D[0];
		// The first Step starts the scripts: the 2D track plays and only the 2D player is shown.
		Engine.Step();
		Assert.True(music.isPlaying && player2D.activeSelf && !player3D.activeSelf);
		// Before the level switch, Alpha2 changes nothing.
		Engine.Step(KeyCode.Alpha2);
		Assert.Equal("2D", music.clip.name);
		Engine.Touch(Make("Feet"), switcher.levelSwitcher.gameObject);
		Engine.Step();
		// Play sets time to 0 and Step adds 0.02 after Update, so the time is 0.02 after the frame
		// that plays the track.
		Assert.Equal(("3D", 0.02f), (music.clip.name, music.time));
		Engine.Step();
		Engine.Step(KeyCode.Alpha1);
		// After each later switch the expected times are 0.04 and then 0.06, with the matching
		// player shown.
		Assert.Equal(("2D", 0.04f), (music.clip.name, music.time));
		Assert.True(player2D.activeSelf && !player3D.activeSelf);
		Engine.Step(KeyCode.Alpha2);
		Assert.Equal(("3D", 0.06f), (music.clip.name, music.time));
		Assert.True(player3D.activeSelf && !player2D.activeSelf);
	}

	[Fact]
	public void BothPortalsFadeToTheEndScreenThenAKeyQuits() {
		WorldSwitcher switcher = World();
		// At fadeSpeed 10, a 0.02 s frame takes 0.2 off the light's intensity.
		switcher.fadeSpeed = 10;
		GameObject portal2D = Make("Portal2D"), portal3D = Make("Portal3D"), glow2D = Make("Glow2D", active: false), glow3D = Make("Glow3D", active: false);
		portal2D.AddComponent<Collider2D>().isTrigger = true;
		portal3D.AddComponent<Collider>().isTrigger = true;
		PortalTrigger2D trigger2D = portal2D.AddComponent<PortalTrigger2D>();
		PortalTrigger3D trigger3D = portal3D.AddComponent<PortalTrigger3D>();
		(trigger2D.triggeredGameObject, trigger2D.worldSwitcher) = (glow2D, switcher);
		(trigger3D.triggeredGameObject, trigger3D.worldSwitcher) = (glow3D, switcher);
		Light light = switcher.lights[0];
		bool quit = false;
		// Reset does not clear Application.quitting, so this handler stays subscribed after the
		// test.
		Application.quitting += () => quit = true;
		Engine.Touch(switcher.Objects2D[0], portal2D);
		Engine.Step();
		Assert.True(switcher.Goal2D && glow2D.activeSelf);
		// One goal alone starts no fade.
		Assert.Equal(1, light.intensity);
		Engine.Touch(switcher.Objects3D[0], portal3D);
		Engine.Step();
		Assert.True(switcher.Goal3D && glow3D.activeSelf);
		Assert.Equal(MatchPosition.Modes.ThreeD, switcher.matchPosition.mode);
		// With both goals, the fade starts in the same frame: light goes from 1 to 0.8 and ambient
		// red from 0.2 to 0.16, which is 0.8 of its start.
		Assert.Equal(0.8f, light.intensity, 4);
		Assert.Equal(0.16f, RenderSettings.ambientLight.r, 4);
		Assert.False(switcher.endScreen.activeSelf);
		// Four more frames bring the light to 0; six leave room. After that the end screen is
		// shown and the Ending clip plays.
		for (int i = 0; i < 6; i++)
			Engine.Step();
		Assert.True(switcher.endScreen.activeSelf && switcher.musicPlayer.isPlaying);
		Assert.Equal("Ending", switcher.musicPlayer.clip.name);
		Assert.Equal((0f, 0f), (light.intensity, RenderSettings.ambientLight.r));
		Assert.False(quit);
		// Return going down on the end screen raises quitting.
		Engine.Step(KeyCode.Return);
		Assert.True(quit);
		// Parting both contacts clears both goals and hides both glows.
		Engine.Part(switcher.Objects2D[0], portal2D);
		Engine.Part(switcher.Objects3D[0], portal3D);
		Engine.Step();
		Assert.False(switcher.Goal2D || switcher.Goal3D || glow2D.activeSelf || glow3D.activeSelf);
	}

	[Fact]
	public void NumberKeysLeaveOnlyThatCharacterOn() {
		PlayerController controller = Make("PlayerController").AddComponent<PlayerController>();
		GameObject[] characters = { controller.CharacterOneParent = Make("One"), controller.CharacterTwoParent = Make("Two"), controller.CharacterThreeParent = Make("Three") };
		KeyCode[] keys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };
		// Each key leaves only the character at the same index active.
		for (int i = 0; i < keys.Length; i++) {
			Engine.Step(keys[i]);
			for (int j = 0; j < characters.Length; j++)
				Assert.Equal(i == j, characters[j].activeSelf);
		}
	}

	[Fact]
	public void DoorAnimationPlaysWhileThePlayer2DIsInside() {
		GameObject door = Make("Door"), player = Make("Player2D", "Player2D"), crate = Make("Crate");
		door.AddComponent<Collider2D>().isTrigger = true;
		player.AddComponent<Collider2D>();
		crate.AddComponent<Collider2D>();
		Animation animation = door.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "Open" };
		door.AddComponent<TriggeredAnimation>().animations = new List<Animation> { animation };
		// The door's trigger Collider2D turns every contact here into OnTriggerEnter2D and its
		// Stay and Exit forms. The untagged Crate starts nothing.
		Engine.Touch(crate, door);
		Engine.Step();
		Assert.False(animation.isPlaying);
		Engine.Touch(player, door);
		Engine.Step();
		Assert.True(animation.isPlaying);
		Assert.Equal(1, animation["Open"].normalizedSpeed);
		// Crate leaving while the player stays keeps the speed at 1.
		Engine.Part(crate, door);
		Engine.Step();
		Assert.Equal(1, animation["Open"].normalizedSpeed);
		// The player leaving sets normalizedSpeed to 0.
		Engine.Part(player, door);
		Engine.Step();
		Assert.Equal(0, animation["Open"].normalizedSpeed);
	}

	[Fact]
	public void ColourFadesToTheEndAndBack() {
		GameObject sky = Make("Sky");
		Renderer renderer = sky.AddComponent<Renderer>();
		ColorFade fade = sky.AddComponent<ColorFade>();
		fade.colorEnd = Color.green;
		fade.duration = 0.04f;
		// During the n-th Step Time.time is 0.02 × (n − 1), since Step adds deltaTime only at its
		// end. So 0 gives red, 0.04 (one duration) gives green and 0.08 gives red again.
		Engine.Step();
		Assert.Equal(Color.red, renderer.material.color);
		Engine.Step();
		Engine.Step();
		// Compared as text to two places, because the floats need not match exactly.
		Assert.Equal(Color.green.ToString(), renderer.material.color.ToString());
		Engine.Step();
		Engine.Step();
		Assert.Equal(Color.red.ToString(), renderer.material.color.ToString());
	}

	[Fact]
	public void TextureScrollsWithTime() {
		GameObject water = Make("Water");
		Renderer renderer = water.AddComponent<Renderer>();
		water.AddComponent<ScrollTexture>().scrollSpeed = 2;
		for (int i = 0; i < 3; i++)
			Engine.Step();
		// 0.08 is 2 × 0.04, the Time.time during the third Step.
		Assert.Equal(0.08f, renderer.material.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void RotationAddsItsVectorEachFrame() {
		GameObject coin = Make("Coin");
		coin.AddComponent<RotateSimple>().rotationVector = new Vector3(0, 5, 0);
		for (int i = 0; i < 3; i++)
			Engine.Step();
		// Three frames of (0, 5, 0) add up exactly.
		Assert.Equal(new Vector3(0, 15, 0), coin.transform.eulerAngles);
	}
}
