/*
 * Drives the player through levels with the Play helpers: each test opens a level with Level,
 * feeds joystick axes, the Run button or touches through the stubbed input, advances time with
 * Engine.Run or Engine.Frame, then checks positions, sounds, panels and game state through the
 * Gui, Game and Player singletons. Enter and MoveTo put the player on a trigger and run two
 * frames, so both enter and stay fire. Input, PlayerPrefs, Inventory.key and the managers are
 * static and shared across tests, which is why Play.Load resets the input, some tests clear
 * PlayerPrefs first, and test parallelization is disabled.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Play;

// The player in Gameplay.
public class GameplayTests
{
	/// <summary>
	/// Goes through Player on each read, so it follows whichever instance PlayerControl.manage
	/// holds after a level loads.
	/// </summary>
	static Vector3 Position => Player.transform.position;

	[Fact]
	public void WalksRelativeToFacingRunsAheadAndFalls ()
	{
		Level (8);
		// A yaw of 90 turns the player's forward to +x, so the Vertical axis moves it along x
		// only.
		Player.transform.rotation = Quaternion.Euler (0, 90, 0);
		CrossPlatformInputManager.SetAxis ("Vertical", 1);
		Engine.Run (0.5f);
		// Offsets are from x = 700: half a second of walking covers about 7.4 units, near 14.8
		// units a second.
		Assert.InRange (Position.x - 700, 7.2f, 7.6f);
		CrossPlatformInputManager.SetButton ("Run", true);
		Engine.Run (0.2f);
		// With Run held, 0.2 s adds about 10 more units, near 50 a second.
		Assert.InRange (Position.x - 700, 17.2f, 17.6f);
		MoveTo (Position + Vector3.up * 5);
		// Two frames after being lifted 5 units the player has already dropped below y = 4.995 but
		// not under 4, so gravity acts each frame.
		Assert.InRange (Position.y, 4, 4.995f);
		Player.GetComponent<CharacterController> ().enabled = false;
		var held = Position;
		Engine.Run (0.2f);
		// With the CharacterController off, input no longer moves the player, so movement goes
		// through the controller.
		Assert.Equal (held, Position);
	}

	/// <summary>
	/// One finger drag: a Began touch, then a Moved touch, each in its own 1/60 s frame, then no
	/// touches. The yaw change is folded into [-180, 180), so a turn from 359 to 1 gives (1 - 359 +
	/// 540) % 360 - 180 = 2.
	/// </summary>
	static float Drag (float fromX, float toX, float y)
	{
		var yaw = Player.transform.eulerAngles.y;
		Input.touches = new[] { new Touch { position = new Vector2 (fromX, y), phase = TouchPhase.Began } };
		Engine.Frame (1 / 60f);
		Input.touches = new[] { new Touch { position = new Vector2 (toX, y), phase = TouchPhase.Moved } };
		Engine.Frame (1 / 60f);
		Input.touches = new Touch[0];
		return (Player.transform.eulerAngles.y - yaw + 540) % 360 - 180;
	}

	[Fact]
	public void DragTurnsAtRotateSpeedExceptWhileHidden ()
	{
		Level (5);
		// A 100-pixel drag turns 2.5 degrees, right positive and left negative, to two decimal
		// places.
		Assert.Equal (2.5f, Drag (1000, 1100, 600), 2);
		Assert.Equal (-2.5f, Drag (1000, 900, 600), 2);
		Enter ("HideSpot");
		Gui.HideButtonClick ();
		Assert.Equal (0, Drag (1000, 1100, 600));
	}

	[Fact]
	public void TouchesInTheJoystickAndButtonAreasDoNotTurn ()
	{
		Level (8);
		// Drags near the bottom-left corner belong to the joystick; at x = 600 that area ends
		// between y = 539 and y = 541.
		Assert.Equal (0, Drag (100, 600, 100));
		Assert.Equal (0, Drag (600, 100, 539));
		Assert.NotEqual (0, Drag (600, 100, 541));
		// Near the bottom-right the button area ends somewhere between y = 100 and y = 300, and a
		// drag between the two areas at the bottom still turns.
		Assert.Equal (0, Drag (1600, 1900, 100));
		Assert.NotEqual (0, Drag (1600, 1900, 300));
		Assert.NotEqual (0, Drag (1000, 1500, 100));
		Game.gameState = Enums.GameStats.pause;
		// A paused game ignores drags.
		Assert.Equal (0, Drag (1000, 1100, 600));
	}

	[Fact]
	public void WalkingRunningAndHidingPlayTheirSounds ()
	{
		Level (5);
		// A sideways axis alone counts as walking: the footstep sound plays but not the running
		// one.
		CrossPlatformInputManager.SetAxis ("Horizontal", -1);
		Engine.Run (0.1f);
		Assert.True (Player.footStep.isPlaying);
		Assert.False (Player.running.isPlaying);
		CrossPlatformInputManager.SetButton ("Run", true);
		Engine.Run (0.1f);
		Assert.True (Player.running.isPlaying);
		Enter ("HideSpot");
		Gui.HideButtonClick ();
		Engine.Frame (1 / 60f);
		Assert.True (Player.heartBeat.isPlaying);
		Gui.UnHideButtonClick ();
		Engine.Frame (1 / 60f);
		Assert.False (Player.heartBeat.isPlaying);
	}

	[Fact]
	public void LevelUpEndsTheLevelCancelsTheBookAndShowsTheAd ()
	{
		// The book must be active to be entered and taken, so its five-second timer is running
		// when LevelUp fires.
		Level (3);
		Gui.Book.SetActive (true);
		Enter ("Book");
		Gui.TakeItemClick ();
		Enter ("LevelUp");
		Assert.True (Gui.wellDonePannel.activeSelf && Gui.rateUsPannel.activeSelf);
		Assert.False (Gui.joysticControll.GetComponent<Canvas> ().enabled);
		Assert.Equal (Enums.GameStats.GameOver, Game.gameState);
		Assert.False (Game.Enemy.activeSelf || Gui.hidebtn.activeSelf || Gui.bookPannel.activeSelf);
		Assert.False (Player.GetComponent<CharacterController> ().enabled);
		Assert.DoesNotContain ("Opened", Output (() => Engine.Run (0.9f)));
		// The interstitial opens between 0.9 and 1.1 s after level-up.
		Assert.Contains ("HandleInterstitialOpened", Output (() => Engine.Run (0.2f)));
		Engine.Run (6);
		// Six more seconds pass without the level-three target appearing, so the book's pending
		// timer was cancelled by the level-up.
		Assert.False (Gui.Level3Target.activeSelf);
	}

	[Fact]
	public void EnemyAlertFreezesThePlayerUntilOk ()
	{
		Level (1);
		Enter ("EnemyAlert");
		Assert.False (Player.GetComponent<CharacterController> ().enabled || Gui.joysticControll.GetComponent<Canvas> ().enabled);
		Assert.True (Gui.EnemyIndicateAlert.activeSelf);
		Gui.EnemyAlertOkClick ();
		// Pressing OK also removes the alert trigger, so it can't fire again.
		Assert.Null (Find ("EnemyAlert"));
		Assert.False (Gui.EnemyIndicateAlert.activeSelf);
		Assert.True (Player.GetComponent<CharacterController> ().enabled && Gui.joysticControll.GetComponent<Canvas> ().enabled);
	}

	[Fact]
	public void HidingMovesTheCameraToTheSpotAndBack ()
	{
		Level (5);
		var spot = Find ("HideSpot").transform.position;
		Enter ("HideSpot");
		Gui.HideButtonClick ();
		// 1.1 s gives the camera time to finish its move to the hide spot.
		Engine.Run (1.1f);
		var camera = Player.playerCam.transform;
		Assert.Equal (spot, camera.position);
		Assert.Null (camera.parent);
		Assert.False (Gui.joysticControll.GetComponent<Canvas> ().enabled);
		Assert.Same (Gui.HidebtnTexture[0], Gui.hidebtn.GetComponent<Image> ().sprite);
		Gui.UnHideButtonClick ();
		Engine.Run (1.1f);
		// On unhide the camera returns to one unit above the player and is parented to it again.
		Assert.Equal (Position + Vector3.up, camera.position);
		Assert.Same (Player.transform, camera.parent);
		Assert.True (Gui.joysticControll.GetComponent<Canvas> ().enabled);
		Assert.Same (Gui.HidebtnTexture[1], Gui.hidebtn.GetComponent<Image> ().sprite);
		// A tap runs one handler: the button holds only the next one.
		Assert.Single ((IList)typeof (Button.ButtonClickedEvent).GetField ("calls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Gui.hidebtn.GetComponent<Button> ().onClick));
		MoveTo (spot + Vector3.forward * 5);
		// Walking 5 units from the spot hides the button.
		Assert.False (Gui.hidebtn.activeSelf);
		Player.isPlayerCaught = true;
		Gui.HideButtonClick ();
		// A caught player can't hide, even by clicking the button directly.
		Assert.False (Player.isPlayerHide);
	}

	[Fact]
	public void LevelThreeHidesWithItsOwnPair ()
	{
		Level (3);
		Enter ("HideSpot");
		Gui.Level3HideButtonCLick ();
		Assert.Equal (Gui.Level3AlertString[1], Gui.level3alerttxt.text);
		Assert.True (Player.isPlayerHide && Gui.Level3UnHideBtn.activeSelf);
		Assert.False (Gui.Level3HideBtn.activeSelf);
		Gui.Level3UnHideClick ();
		Assert.True (Gui.Level3HideBtn.activeSelf && Gui.hidebtn.activeSelf && Gui.Book.activeSelf);
		// Unhiding also leaves Game.isDemo false.
		Assert.False (Gui.Level3UnHideBtn.activeSelf || Gui.level3alertpannel.activeSelf || Game.isDemo || Player.isPlayerHide);
	}

	[Fact]
	public void TheDemoOffersHidingOnLevelsFiveToTwelveOnly ()
	{
		// In the demo only levels five to twelve offer the hide button; three and four don't.
		foreach (var (level, offered) in new[] { (3, false), (4, false), (5, true), (12, true) }) {
			Level (level);
			Enter ("HideSpot");
			Assert.Equal (offered, Gui.hidebtn.activeSelf);
		}
		Level (4);
		Game.isDemo = false;
		Enter ("HideSpot");
		// Outside the demo, level four offers hiding too.
		Assert.True (Gui.hidebtn.activeSelf);
	}

	[Fact]
	public void TheDoorButtonOpensAndShutsAndEndsLevelFourAfterTheAlert ()
	{
		Level (4);
		Enter ("Door");
		Assert.True (Gui.doorbtn.activeSelf);
		var door = Find ("Door").GetComponent<Door> ();
		Gui.DoorButtonClick ();
		Assert.True (door.isOpen);
		Gui.DoorButtonClick ();
		// The first two clicks only open and shut the door; they don't end the level.
		Assert.False (door.isOpen || Gui.wellDonePannel.activeSelf);
		Enter ("CloseDoor");
		Assert.False (Gui.doorbtn.activeSelf);
		Assert.True (Game.alertOpenNow);
		Assert.StartsWith ("Turn Around", Gui.bookPannel.GetComponent<Text> ().text);
		Enter ("Door");
		Gui.DoorButtonClick ();
		// After the CloseDoor alert the same button ends level four, with the message at index 3.
		Assert.True (Gui.wellDonePannel.activeSelf);
		Assert.Equal (Gui.wellDoneMsgString[3], Gui.wellDoneMsgtxt.text);
	}

	[Fact]
	public void TheDoorButtonNeedsTheDoorsKey ()
	{
		// Clears saved keys so a key saved by an earlier test can't already unlock the door.
		PlayerPrefs.DeleteAll ();
		Level (5);
		Enter ("Door");
		Assert.False (Gui.doorbtn.activeSelf);
		Inventory.key[4] = true;
		Engine.Frame (1 / 60f);
		// Level five's door checks Inventory.key[4]; while the player stays in the trigger, the
		// button appears on the next frame once that flag is set.
		Assert.True (Gui.doorbtn.activeSelf);
	}

	[Fact]
	public void ThePieEndsTheLevelThreeAndAHalfSecondsLater ()
	{
		Level (2);
		Enter ("Pie");
		Assert.True (Gui.takeItembtn.activeSelf);
		Gui.TakeItemClick ();
		Assert.Null (Find ("Pie"));
		Assert.False (Gui.takeItembtn.activeSelf);
		Assert.True (Gui.pieimg.activeSelf);
		Engine.Run (3.4f);
		Assert.False (Gui.wellDonePannel.activeSelf || Gui.pieimg.activeSelf);
		Engine.Run (0.2f);
		// The level ends between 3.4 and 3.6 s after taking the pie; the pie image is already gone
		// at 3.4 s.
		Assert.True (Gui.wellDonePannel.activeSelf);
		Assert.Equal (Enums.GameStats.GameOver, Game.gameState);
		Assert.False (Game.Enemy.activeSelf);
		Assert.Contains ("HandleInterstitialOpened", Output (() => Engine.Run (1)));
	}

	[Fact]
	public void FacingAnItemWithinTwoUnitsOffersIt ()
	{
		Level (2);
		MoveTo (Find ("Pie").transform.position - Vector3.forward * 3.4f);
		Assert.True (Gui.takeItembtn.activeSelf);
		// The take button shows here while Player.currentItem stays null.
		Assert.Null (Player.currentItem);
	}

	[Fact]
	public void TheBookShowsForFiveSecondsThenTheTarget ()
	{
		Level (3);
		Enter ("HideSpot");
		Gui.Level3HideButtonCLick ();
		// Hiding and unhiding first makes the book active (Level3UnHideClick sets Book on), so it
		// can be entered.
		Gui.Level3UnHideClick ();
		Enter ("Book");
		Gui.TakeItemClick ();
		Assert.Null (Find ("Book"));
		Assert.True (Gui.Bookimg.activeSelf);
		Engine.Run (5.1f);
		Assert.False (Gui.Bookimg.activeSelf || Gui.Level3Target.activeSelf);
		Engine.Run (0.5f);
		// The book image is gone by 5.1 s; the target and the joystick canvas come back within the
		// next half second.
		Assert.True (Gui.Level3Target.activeSelf && Gui.joysticControll.GetComponent<Canvas> ().enabled);
	}

	[Fact]
	public void AKeyIsKeptAndSavedThenTheLevelEnds ()
	{
		PlayerPrefs.DeleteAll ();
		Level (10);
		Enter ("Key10");
		var key = Find ("Key10");
		Gui.TakeItemClick ();
		Assert.True (key.GetComponent<Animation> ().isPlaying);
		Assert.False (Gui.bookPannel.activeSelf);
		Assert.True (Inventory.key[10]);
		// The key is both flagged in memory and saved, so GameData returns it.
		Assert.Equal (10, GameData.GetKey (10));
		Engine.Run (1.05f);
		Assert.False (key.activeSelf);
		Engine.Run (2.5f);
		// The key object is hidden by 1.05 s and the level ends by 3.55 s.
		Assert.True (Gui.wellDonePannel.activeSelf);
	}

	static void Dig (int taps)
	{
		for (var i = 0; i < taps; i++) Gui.DigTheGrave ();
	}

	[Fact]
	public void TheGraveOpensOnTheSixthTap ()
	{
		Level (6);
		Enter ("DigTheGravePoint");
		Assert.True (Gui.Spadeimg.activeSelf);
		Dig (5);
		// Each tap adds 25: five taps give 125 and the grave stays shut.
		Assert.Equal (125, Game.DigAmount);
		Assert.True (Player.spade.activeSelf && Player.spade.GetComponent<Animation> ().isPlaying);
		Assert.Null (Find ("Pupets"));
		Dig (1);
		Assert.False (Gui.Spadeimg.activeSelf || Player.spade.activeSelf);
		Assert.True (Gui.takeItembtn.activeSelf);
		Assert.Null (Find ("DigTheGravePoint"));
		Assert.False (Game.Grave.GetComponent<MeshRenderer> ().enabled);
		Assert.Equal (90, Game.Grave.transform.GetChild (0).eulerAngles.z, 3);
		// The sixth tap swings the grave's first child to 90 degrees in z, hides the grave mesh
		// and puts the puppets at the grave.
		Assert.Equal (Game.Grave.transform.position, Find ("Pupets").transform.position);
	}

	[Fact]
	public void LeavingTheGraveHidesTheSpade ()
	{
		Level (6);
		Enter ("DigTheGravePoint");
		Dig (1);
		MoveTo (Position - Vector3.forward * 5);
		Assert.False (Gui.Spadeimg.activeSelf || Player.spade.activeSelf);
	}

	[Fact]
	public void ReleasingThePuppetsEndsTheLevel ()
	{
		Level (6);
		Enter ("DigTheGravePoint");
		Dig (6);
		// Two frames let the player pick up the uncovered puppets as its current item.
		Engine.Run (2 / 60f);
		var puppets = Find ("Pupets");
		Assert.Same (puppets, Player.currentItem);
		var pieces = puppets.transform.Cast<Transform> ().ToList ();
		var before = pieces.Select (t => t.position).ToList ();
		Gui.TakeItemClick ();
		Engine.Frame (1 / 60f);
		Assert.All (pieces, (t, i) => Assert.NotEqual (before[i], t.position));
		Assert.Same (puppets.transform, Game.PuppetsParticals.transform.parent);
		Assert.True (Game.PuppetsParticals.activeInHierarchy);
		Assert.Equal ("Talk", AudioSource.playedAtPoint.Last ().clip.name);
		Assert.StartsWith ("Spirit:", Gui.bookPannel.GetComponent<Text> ().text);
		// The torch is switched on here only to check that the release sequence turns it off.
		Player.handTorch.SetActive (true);
		Engine.Run (4);
		Assert.False (puppets.activeSelf || Gui.bookPannel.activeSelf || Player.handTorch.activeSelf);
		Engine.Run (3.6f);
		// The puppets, text and torch are gone by 4 s; the level ends within 7.6 s of the release.
		Assert.True (Gui.wellDonePannel.activeSelf && Gui.rateUsPannel.activeSelf);
	}

	[Fact]
	public void TheTorchLightsTheDarkRoom ()
	{
		Level (7);
		Enter ("Torch");
		Assert.StartsWith ("it is too dark", Gui.bookPannel.GetComponent<Text> ().text);
		Assert.True (Game.Torch.activeSelf);
		Assert.False (Game.DarkRoomTarget.activeSelf);
		Enter ("TorchOn");
		Assert.True (Gui.TorchBtn.activeSelf);
		Gui.TorchOnOff ();
		Assert.True (Player.handTorch.activeSelf);
		Enter ("TorchOff");
		// Leaving through TorchOff hides both the button and the hand torch.
		Assert.False (Gui.TorchBtn.activeSelf || Player.handTorch.activeSelf);
	}

	[Fact]
	public void LeavingTheJoystickHintHidesIt ()
	{
		Level (1);
		var hint = Find ("JoystickHend");
		MoveTo (Position + Vector3.forward * 5);
		Assert.False (Gui.JoystickHend.activeSelf || hint.activeSelf);
	}
}
