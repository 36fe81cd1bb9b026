// Does the engine's part for the game's one level. It builds the scene in code, then plays
// one line of standard input a frame and prints what a player would see (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Must run before any Make. Each GameObject constructor adds itself to the engine's static list,
// which Step, Find and Physics.Raycast walk, and Reset empties that list and sets time back to 0.
Engine.Reset();

// 2D world
GameObject splash = Make("Splash");
// The tests expect Ground-tagged objects to ground the Feet, and a Player2D tag to count at the
// level switch and at the door.
GameObject player2D = Make("Player2D", "Player2D"), feet = Make("Feet"), ground = Make("Ground", "Ground");
player2D.AddComponent<Collider2D>();
feet.AddComponent<Collider2D>();
ground.AddComponent<Collider2D>();
CharacterController2D character = player2D.AddComponent<CharacterController2D>();
// The chained assignment gives the script its body and keeps the same object in body2D so that
// Print can read its velocity. The animator, 3D body, music source and materials follow the same
// pattern.
Rigidbody2D body2D = character.playerBody = player2D.AddComponent<Rigidbody2D>();
Animator animator = character.characterAnimator = player2D.AddComponent<Animator>();
character.splashScreenObject = splash;
// Feet has its own Collider2D. An input word such as Feet+Ground is what grounds the 2D player, as
// the tests show.
feet.AddComponent<GroundDetection>().character2D = character;

// 3D world, the crate in front of the level 2 camera
GameObject player3D = Make("Player3D", "Player3D"), ground3D = Make("Ground3D", "Ground"), crate = Make("Crate", "Moveable");
// A test shows that the 3D player keeps its z of 15 while copying the 2D x and y, and that the 2D
// player's scale is 1.5 at that depth.
player3D.transform.position = new Vector3(0, 0, 15);
ground3D.transform.position = new Vector3(0, -1, 15);
// With the level 2 camera at (100, 1, 0) and unturned, a ray along +z enters the crate's unit box
// at z 1. That is distance 1, inside grab.distance 3.
crate.transform.position = new Vector3(100, 1, 1.5f);
player3D.AddComponent<Collider>();
ground3D.AddComponent<Collider>();
crate.AddComponent<Collider>();
Rigidbody crateBody = crate.AddComponent<Rigidbody>();
PlayerMovement3D movement = player3D.AddComponent<PlayerMovement3D>();
Rigidbody body3D = movement.playerBody = player3D.AddComponent<Rigidbody>();
movement.jumpForce = 5;
// Level2Camera and Marker start hidden. The tests show that the level switch shows the level 2
// camera and that the grab shows Marker at a ray hit.
GameObject level1Camera = Make("Level1Camera"), level2Camera = Make("Level2Camera", active: false), marker = Make("Marker", active: false);
level1Camera.AddComponent<Camera>();
level2Camera.transform.position = new Vector3(100, 1, 0);
GrabPhysicalObject grab = player3D.AddComponent<GrabPhysicalObject>();
grab.mainCamera = level2Camera.AddComponent<Camera>();
grab.distance = 3;
grab.hitPrefab = marker;
// This is the marker Renderer's own Material, kept so that Print shows the colour the grab sets on
// it.
Material hitMaterial = grab.hitMaterial = marker.AddComponent<Renderer>().material;

// The worlds, their music and the ending
GameObject world = Make("World");
MatchPosition match = world.AddComponent<MatchPosition>();
// One pair links the two players, so the world in use moves the other player to match.
match.linkedObjects = new List<MatchPosition.MovementPair> { new MatchPosition.MovementPair { transform2D = player2D.transform, transform3D = player3D.transform } };
WorldSwitcher switcher = world.AddComponent<WorldSwitcher>();
switcher.matchPosition = match;
// Only the objects in these lists are switched on and off with the world. After the first frame
// the 2D ones are active and the 3D ones are not.
switcher.Objects2D = new List<GameObject> { player2D, feet, ground };
switcher.Objects3D = new List<GameObject> { player3D, ground3D, crate };
AudioSource music = switcher.musicPlayer = world.AddComponent<AudioSource>();
switcher.audio2D = new List<AudioClip> { new AudioClip { name = "Music2D" } };
switcher.audio3D = new List<AudioClip> { new AudioClip { name = "Music3D" } };
switcher.endingClip = new AudioClip { name = "Ending" };
Light light = Make("Light").AddComponent<Light>();
switcher.lights = new List<Light> { light };
GameObject endScreen = switcher.endScreen = Make("EndScreen", active: false);
switcher.fadeSpeed = 1;

GameObject levelSwitch = Make("LevelSwitch"), spawn = Make("Spawn");
levelSwitch.AddComponent<Collider2D>();
// The level switch moves the 2D player to exactly this position.
spawn.transform.position = new Vector3(30, 2, 0);
LevelSwitchLogic level = switcher.levelSwitcher = levelSwitch.AddComponent<LevelSwitchLogic>();
level.worldSwitcher = switcher;
level.player2D = player2D;
level.player2DSpawn = spawn;
level.section1Blotters = new List<GameObject> { Make("Blotter1", active: false) };
level.section2Blotters = new List<GameObject> { Make("Blotter2") };
level.level1Camera = level1Camera;
level.level2Camera = level2Camera;

GameObject portal2D = Make("Portal2D"), portal3D = Make("Portal3D");
portal2D.AddComponent<Collider2D>().isTrigger = true;
portal3D.AddComponent<Collider>().isTrigger = true;
// A trigger's box still counts for Physics.Raycast. At x -100 this one lies far from the crate's
// ray at x 100.
portal3D.transform.position = new Vector3(-100, 0, 15);
PortalTrigger2D trigger2D = portal2D.AddComponent<PortalTrigger2D>();
trigger2D.triggeredGameObject = Make("Glow2D", active: false);
trigger2D.worldSwitcher = switcher;
PortalTrigger3D trigger3D = portal3D.AddComponent<PortalTrigger3D>();
trigger3D.triggeredGameObject = Make("Glow3D", active: false);
trigger3D.worldSwitcher = switcher;

// The rest of the scene
PlayerController controller = Make("PlayerController").AddComponent<PlayerController>();
// Each parent is assigned to the controller and also kept in the array for Print's list of active
// characters.
GameObject[] characters = { controller.CharacterOneParent = Make("Character1"), controller.CharacterTwoParent = Make("Character2"), controller.CharacterThreeParent = Make("Character3") };
GameObject door = Make("Door");
door.AddComponent<Collider2D>().isTrigger = true;
Animation doorAnimation = door.AddComponent<Animation>();
doorAnimation.clip = new AnimationClip { name = "DoorOpen" };
door.AddComponent<TriggeredAnimation>().animations = new List<Animation> { doorAnimation };
GameObject sky = Make("Sky"), water = Make("Water"), coin = Make("Coin");
Material skyMaterial = sky.AddComponent<Renderer>().material, waterMaterial = water.AddComponent<Renderer>().material;
sky.AddComponent<ColorFade>().colorEnd = Color.yellow;
water.AddComponent<ScrollTexture>();
coin.AddComponent<RotateSimple>().rotationVector = new Vector3(0, 5, 0);

// Play: one line a frame, N frames where the line has a number N
bool quit = false;
// Application.Quit here only raises this event, so the loop below ends through this flag and the
// process does not exit.
Application.quitting += () => quit = true;
string line;
// Runs until quit or the end of standard input. An empty line still steps one frame with no keys
// and prints.
while (!quit && (line = Console.ReadLine()) != null) {
	// Key names must match KeyCode exactly, case included. Any word that parses as nothing is
	// reported as skipped and dropped.
	List<KeyCode> keys = new List<KeyCode>();
	int frames = 1;
	// All words other than the count apply to every frame of the line. Example: "RightArrow 5"
	// holds RightArrow for 5 frames, and GetKeyDown sees it go down only in the first, because
	// heldBefore then matches held.
	foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
		// A word splits on + or -. Both parts must name objects, which Find locates whether they
		// are active or not.
		string[] pair = word.Split('+', '-');
		// A later number replaces an earlier one. Zero or a negative number gives no frame, but
		// the state still prints.
		if (int.TryParse(word, out int count))
			frames = count;
		else if (pair.Length == 2 && GameObject.Find(pair[0]) is GameObject a && GameObject.Find(pair[1]) is GameObject b) {
			// A+B reports a new contact; A-B marks every contact of that pair to exit on the next
			// Step.
			if (word.Contains('+'))
				Engine.Touch(a, b);
			else
				Engine.Part(a, b);
		}
		else if (Enum.TryParse(word, out KeyCode key))
			keys.Add(key);
		else
			Console.WriteLine("skipped: " + word);
	}
	// Checking quit here stops a batch of frames partway once a script calls Application.Quit.
	for (int i = 0; i < frames && !quit; i++)
		Engine.Step(keys.ToArray());
	Print();
}
// Printed whether the loop ended by quitting or by the end of input.
Console.WriteLine("quit");

// Sets the tag and the active state after construction. The object is already in the scene once
// the constructor returns, inactive or not.
GameObject Make(string name, string tag = "Untagged", bool active = true) {
	GameObject o = new GameObject(name) { tag = tag };
	o.SetActive(active);
	return o;
}

string Shown(GameObject o) { return o.activeSelf ? "shown" : "hidden"; }

void Print() {
	Console.WriteLine($"time {Time.time:F2}  splash {Shown(splash)}");
	// Facing is read from the sign of localScale.x, which the tests show turning to -1 on
	// LeftArrow.
	Console.WriteLine($"  2D player at {player2D.transform.position} velocity {body2D.velocity} facing {(player2D.transform.localScale.x < 0 ? "left" : "right")} grounded {character.grounded} speed {animator.GetFloat("Speed")} scale {player2D.transform.localScale}");
	Console.WriteLine($"  3D player at {player3D.transform.position} velocity {body3D.velocity}");
	// music.clip is null until a track is assigned, so the name prints empty.
	Console.WriteLine($"  world {match.mode}  music {music.clip?.name} at {music.time:F2} s  camera {(level2Camera.activeSelf ? "level 2" : "level 1")}  Goal2D {switcher.Goal2D}  Goal3D {switcher.Goal3D}");
	// The indexer returns the state only for the clip's own name, DoorOpen as set above; any other
	// name would give null here.
	Console.WriteLine($"  marker {Shown(marker)} {hitMaterial.color}  crate drag {crateBody.drag}  characters on {string.Join(",", characters.Where(c => c.activeSelf).Select(c => c.name))}  door speed {doorAnimation["DoorOpen"].normalizedSpeed}");
	Console.WriteLine($"  sky {skyMaterial.color}  water {waterMaterial.GetTextureOffset("_MainTex")}  coin {coin.transform.eulerAngles}  light {light.intensity:F2}  ambient {RenderSettings.ambientLight}  end screen {Shown(endScreen)}");
}
