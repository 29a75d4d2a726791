// The host's part that the scene files would hold: builds the game's scenes in code, with blank
// placeholders for art, and hands them to the engine stand-in. The tests build theirs with it too.
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene the engine loop asks for in code; Build runs again at every scene change,
/// because Engine.Frame first removes each root object not marked kept.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One per level: Demo makes this many level roots, and Loading and the well-done text get one
	/// line each, so GameManager's Levels[levelNumber - 1] holds for levels 1 to 12.
	/// </summary>
	public const int Levels = 12;

	// As the level menu would: sets the level, loads Splash, then Loading, which loads Demo itself.
	public static void Open (int level)
	{
		// Only the first call registers the scene list, the builder and the Pupets prefab, so a
		// second Open in the same run keeps them instead of making another prefab.
		if (Engine.build == null) {
			// The order is the build index, so Application.LoadLevel(2) picks Demo.
			Engine.scenes = new[] { "Splash", "Loading", "Demo" };
			Engine.build = Build;
			Engine.Prefab ("Pupets", Puppets ());
		}
		// Stored first, since GameManager.Awake reads CurrentLevel when Demo is built.
		PlayerPrefs.SetInt ("CurrentLevel", level);
		SceneManager.LoadScene ("Splash");
		Engine.Frame (1 / 60f);
		SceneManager.LoadScene ("Loading");
		// Runs three 1/60 s frames, because t = 0, 1/60 and 2/60 each stay below 3/60 - 0.001.
		Engine.Run (3 / 60f);
	}

	/// <summary>
	/// Any name but Splash or Loading builds Demo.
	/// </summary>
	static void Build (string scene)
	{
		if (scene == "Splash") {
			Make ("Ads").AddComponent<GoogleMobileAdsDemoScript> ();
			Make ("FPS").AddComponent<SetFPS> ();
		} else if (scene == "Loading") {
			var loading = Make ("LoadingManager").AddComponent<LoadingManager> ();
			loading.loadingMsgTxt = loading.gameObject.AddComponent<Text> ();
			// Msg holds 12 lines, from "Level 1: find your way out" to "Level 12: find your way
			// out", so index 0 is for level 1.
			loading.Msg = Enumerable.Range (1, Levels).Select (i => "Level " + i + ": find your way out").ToList ();
		} else
			Demo ();
	}

	// An object at a local position on the floor, with a trigger of that radius where one is given.
	static GameObject Make (string name, Transform parent = null, float x = 0, float z = 0, string tag = "Untagged", float trigger = 0, bool active = true)
	{
		var g = new GameObject (name) { tag = tag };
		// The parent goes first: the parent setter keeps world position, so only the localPosition
		// set after it places the object x and z from its parent.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, 0, z);
		// A trigger of 0 or less adds no collider.
		if (trigger > 0) {
			var collider = g.AddComponent<Collider> ();
			collider.radius = trigger;
			collider.isTrigger = true;
		}
		// Deactivated here, before the caller adds scripts, the object gives those scripts Awake
		// only once it and its parents are active.
		g.SetActive (active);
		return g;
	}

	static GameObject Pickup (Transform level, string name, Item.ItemType type, float x, float z, bool active = true)
	{
		var g = Make (name, level, x, z, "item", 1.5f, active);
		g.AddComponent<Item> ().typeItem = type;
		g.AddComponent<Animation> ();
		return g;
	}

	static AudioSource Sound (GameObject owner, string name)
	{
		var source = owner.AddComponent<AudioSource> ();
		source.clip = new AudioClip { name = name };
		return source;
	}

	static GameObject Puppets ()
	{
		// The prefab root carries the item tag and a radius-3 trigger, and its three children sit
		// at x = -1, 0 and 1 (i - 1 for i = 0 to 2).
		var puppets = Make ("Pupets", null, 0, 0, "item", 3);
		puppets.AddComponent<Item> ().typeItem = Item.ItemType.puppets;
		for (var i = 0; i < 3; i++) Make ("Puppet" + i, puppets.transform, i - 1);
		return puppets;
	}

	static void Demo ()
	{
		var player = Make ("Player");
		player.AddComponent<CharacterController> ();
		var control = player.AddComponent<PlayerControl> ();
		control.playerCam = Make ("PlayerCamera", player.transform);
		control.playerCam.transform.localPosition = Vector3.up;
		control.footStep = Sound (player, "footStep");
		control.running = Sound (player, "running");
		control.heartBeat = Sound (player, "heartBeat");
		control.spade = Make ("Spade", player.transform, active: false);
		control.spade.AddComponent<Animation> ();
		control.handTorch = Make ("HandTorch", player.transform, active: false);

		var sounds = Make ("SoundManager").AddComponent<SoundManager> ();
		foreach (var name in new[] { "FootStep", "Talk" })
			sounds.soundList.Add (new SoundManager.SoundGroup { soundName = name, audioClip = new AudioClip { name = name } });
		Make ("Inventory").AddComponent<Inventory> ();
		var miniMap = Make ("MiniMapCamera");
		miniMap.transform.position = new Vector3 (0, 50, 0);
		miniMap.AddComponent<MiniMapCam> ();

		var game = Make ("GameManager").AddComponent<GameManager> ();
		game.Enemy = Make ("Enemy", null, 0, 60);
		game.Enemy.AddComponent<ParticleSystem> ();
		game.Enemy.AddComponent<PathIndicator> ();
		game.PuppetsParticals = Make ("PuppetsParticals", active: false);
		game.PuppetsParticals.AddComponent<ParticleSystem> ();
		// Every level starts at its root, a hide spot to the right and the way out ahead.
		game.Levels = new GameObject[Levels];
		for (var i = 0; i < Levels; i++) {
			// Roots lie 100 apart on x and start inactive; GameManager.LevelManager shows only
			// Levels[levelNumber - 1], for example level 2's root at (100, 0, 0).
			game.Levels[i] = Make ("Level" + (i + 1), null, 100 * i, 0, active: false);
			Make ("HideSpot", game.Levels[i].transform, 10, 0, "Hide", 1);
			Make ("LevelUp", game.Levels[i].transform, 0, 40, "LevelUp", 1);
		}
		// Each start point is its level's root, so the player starts where that level's children
		// are measured from.
		game.PlayerStartPoints = game.Levels.Select (g => g.transform).ToArray ();
		var level = game.PlayerStartPoints;

		Make ("JoystickHend", level[0], 0, 0, "JoystickHend", 2);
		Make ("EnemyAlert", level[0], -10, 0, "Enemyalert", 1);
		Pickup (level[1], "Pie", Item.ItemType.Pie, 0, 10);
		var book = Pickup (level[2], "Book", Item.ItemType.Book, 0, 10, false);
		Make ("Door", level[3], 0, 10, "Door", 2).AddComponent<Door> ();
		Make ("CloseDoor", level[3], 0, 14, "CloseDoor", 1);
		// The key from level 4 carries index 4, as does the door made for level 5 on the next
		// line.
		Pickup (level[3], "Key4", Item.ItemType.key, -10, 0).AddComponent<Keys> ().index = 4;
		Make ("Door", level[4], 0, 10, "Door", 2).AddComponent<Door> ().Index = 4;
		Pickup (level[4], "SpadeItem", Item.ItemType.spade, -10, 0);
		Make ("DigTheGravePoint", level[5], 0, 10, "DigTheGrave", 2);
		game.Grave = Make ("Grave", level[5], 0, 12);
		game.Grave.AddComponent<MeshRenderer> ();
		Make ("GraveStone", game.Grave.transform);
		Make ("Torch", level[6], 0, 10, "Torch", 1);
		game.Torch = Pickup (level[6], "TorchItem", Item.ItemType.Torch, -10, 10, false);
		game.DarkRoomTarget = Make ("DarkRoomTarget", level[6], 0, 30);
		Make ("TorchOn", level[6], 20, 0, "ON", 1);
		Make ("TorchOff", level[6], 20, 10, "OFF", 1);
		Pickup (level[9], "Key10", Item.ItemType.key, -10, 0).AddComponent<Keys> ().index = 10;

		var canvas = Make ("Canvas");
		var gui = canvas.AddComponent<GuiManager> ();
		// Only these GuiManager objects start active; every other GameObject field gets an
		// inactive one.
		var shown = new[] { "loadingPannel", "bookPannel", "joysticControll", "JoystickHend", "Level3HideBtn" };
		// Every public GameObject or Text field of GuiManager gets a child of Canvas named after
		// the field, so a new field of either type is filled without a change here.
		foreach (var field in typeof (GuiManager).GetFields ()) {
			if (field.FieldType == typeof (GameObject)) field.SetValue (gui, Make (field.Name, canvas.transform, active: shown.Contains (field.Name)));
			if (field.FieldType == typeof (Text)) field.SetValue (gui, Make (field.Name, canvas.transform).AddComponent<Text> ());
		}
		gui.joysticControll.AddComponent<Canvas> ();
		gui.bookPannel.AddComponent<Text> ();
		gui.hidebtn.AddComponent<Image> ();
		gui.hidebtn.AddComponent<Button> ().onClick.AddListener (gui.HideButtonClick);
		gui.loadingPannel.AddComponent<Button> ().onClick.AddListener (gui.LoadingContinueClick);
		gui.takeItembtn.AddComponent<Button> ().onClick.AddListener (gui.TakeItemClick);
		// Moved under level 3's root, the alert panel is active in the hierarchy only while that
		// level is; SetActive(true) follows because the loop above made it inactive.
		gui.level3alertpannel.transform.parent = level[2];
		gui.level3alertpannel.SetActive (true);
		gui.Book = book;
		gui.Level3Target = Make ("Level3Target", level[2], 0, 30, active: false);
		gui.wellDoneMsgString = Enumerable.Range (1, Levels).Select (i => "Well done! Level " + i + " cleared").ToArray ();
		gui.Level3AlertString = new[] { "He is coming: hide!", "Stay hidden until he goes" };
		gui.HidebtnTexture = new[] { new Sprite { name = "UnHide" }, new Sprite { name = "Hide" } };
		gui.playerBlood = new[] { new Texture { name = "Blood" } };
	}
}
