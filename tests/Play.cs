using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Opens levels through the example's scenes and moves the player as the joystick would.
static class Play
{
	public static GuiManager Gui => GuiManager.manage;
	public static GameManager Game => GameManager.manage;
	public static PlayerControl Player => PlayerControl.manage;

	// The loading screen of that level, Continue not yet clicked.
	public static void Load (int level)
	{
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		CrossPlatformInputManager.SetAxis ("Horizontal", 0);
		CrossPlatformInputManager.SetAxis ("Vertical", 0);
		CrossPlatformInputManager.SetButton ("Run", false);
		Scenes.Open (level);
	}

	public static void Level (int level)
	{
		Load (level);
		Gui.LoadingContinueClick ();
		Engine.Frame (1 / 60f);
	}

	public static GameObject Find (string name) => GameObject.Find (name);

	// Moves the player's controller onto that object, where its trigger is, for two frames: it
	// enters, then stays.
	public static void Enter (string name) => MoveTo (Find (name).transform.position);

	public static void MoveTo (Vector3 position)
	{
		Player.transform.position = position;
		Engine.Run (2 / 60f);
	}

	public static string Output (Action action)
	{
		var console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try { action (); } finally { Console.SetOut (console); }
		return output.ToString ();
	}
}
