/*
 * Covers the screens and services around gameplay: the loading screen and Continue, pause and
 * resume, the scene loads behind Replay and Home, the caught-player blood overlay, saved keys, the
 * ad object, sounds, the minimap camera, enemy particles and the splash frame rate. Each test
 * opens a scene through Play, acts through GuiManager handlers or the stubbed engine, and reads
 * private ad fields by reflection where the script exposes none.
 */
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Play;

// Screens, loading, saved keys, ads and helpers.
public class ScreenTests
{
	/// <summary>
	/// Searched on each access, so after a reload it returns whichever LoadingManager the search
	/// finds first.
	/// </summary>
	static LoadingManager Loading => Object.FindObjectOfType<LoadingManager> ();

	[Fact]
	public void ContinueStartsTheLevelAtItsStartPoint ()
	{
		Load (4);
		Assert.False (Gui.joysticControll.GetComponent<Canvas> ().enabled);
		Assert.Equal (Loading.Msg[3], Gui.loadingTextMsg.text);
		// Level four uses index 3 of both message arrays, and both are set while the loading
		// screen is still up.
		Assert.Equal (Gui.wellDoneMsgString[3], Gui.wellDoneMsgtxt.text);
		Gui.LoadingContinueClick ();
		Assert.False (Gui.loadingPannel.activeSelf);
		Assert.True (Gui.joysticControll.GetComponent<Canvas> ().enabled && Game.Levels[3].activeSelf);
		Assert.Equal (new Vector3 (300, 0, 0), Player.transform.position);
		Assert.Equal (Enums.GameStats.Gameplay, Game.gameState);
	}

	[Fact]
	public void PauseStopsTimeUntilResume ()
	{
		Level (8);
		CrossPlatformInputManager.SetAxis ("Vertical", 1);
		Gui.PauseClick ();
		var held = Player.transform.position;
		// Pausing while the axis is held stops the player for a whole second.
		Engine.Run (1);
		Assert.Equal (held, Player.transform.position);
		Assert.True (Gui.pausePannel.activeSelf);
		Assert.Equal (Enums.GameStats.pause, Game.gameState);
		Gui.ResumeClick ();
		Engine.Run (0.1f);
		Assert.NotEqual (held, Player.transform.position);
		Assert.False (Gui.pausePannel.activeSelf);
		// Resume puts the game into Start, not back into Gameplay.
		Assert.Equal (Enums.GameStats.Start, Game.gameState);
	}

	[Fact]
	public void APauseHoldsPendingTimersAndIsRefusedAfterGameOver ()
	{
		Level (2);
		Enter ("Pie");
		Gui.TakeItemClick ();
		Gui.PauseClick ();
		Engine.Run (5);
		Assert.True (Gui.pieimg.activeSelf && !Gui.wellDonePannel.activeSelf);
		Gui.ResumeClick ();
		Engine.Run (3.4f);
		// The paused five seconds don't count: after resume the pie's 3.5 s delay still runs in
		// full.
		Assert.False (Gui.wellDonePannel.activeSelf);
		Engine.Run (0.2f);
		Assert.True (Gui.wellDonePannel.activeSelf);
		Gui.PauseClick ();
		// Once the game is over, pause is refused: time keeps running and no panel opens.
		Assert.Equal (1, Time.timeScale);
		Assert.False (Gui.pausePannel.activeSelf);
	}

	[Fact]
	public void HomeLoadsSplashAndReplayLoadsDemo ()
	{
		Level (8);
		var player = Find ("Player");
		Gui.RePlayClick ();
		Engine.Frame (1 / 60f);
		// Replay reloads the scene, so a new Player object replaces the old one.
		Assert.NotSame (player, Find ("Player"));
		Assert.NotNull (Find ("Player"));
		Gui.HomeClick ();
		Engine.Frame (1 / 60f);
		Assert.Null (Find ("Player"));
		Assert.NotNull (Find ("FPS"));
	}

	[Fact]
	public void ACaughtPlayerSeesBloodAfterGameOver ()
	{
		Level (8);
		Player.isPlayerCaught = true;
		Engine.Frame (1 / 60f);
		// Being caught draws nothing until the state is GameOver; then one full-screen blood
		// texture is drawn.
		Assert.Empty (GUI.drawn);
		Game.gameState = Enums.GameStats.GameOver;
		Engine.Frame (1 / 60f);
		Assert.Equal ((new Rect (0, 0, Screen.width, Screen.height), Gui.playerBlood[0]), GUI.drawn.Single ());
	}

	[Fact]
	public void TheLoadingScreenShowsItsMessageAndLoadsDemo ()
	{
		Level (1);
		var kept = Loading;
		PlayerPrefs.SetInt ("CurrentLevel", 5);
		SceneManager.LoadScene ("Loading");
		Engine.Frame (1 / 60f);
		// The newest LoadingManager, from the reloaded scene, is the last of that name in the
		// engine's list.
		var loading = Engine.objects.Last (g => g.name == "LoadingManager").GetComponent<LoadingManager> ();
		Assert.False (Ads ("bannerView").shown);
		Engine.Frame (1 / 60f);
		Assert.Equal (loading.Msg[4], loading.loadingMsgTxt.text);
		Assert.NotNull (Find ("Player"));
		Assert.Same (kept, Loading);
		Engine.Frame (1 / 60f);
		// CurrentLevel 5 selects message index 4, shown first by the new loader, then on the
		// gameplay screen by the kept one.
		Assert.Equal (kept.Msg[4], Gui.loadingTextMsg.text);
	}

	[Fact]
	public void KeysFourAndTenAreHeldOnlyOnceSaved ()
	{
		PlayerPrefs.DeleteAll ();
		Level (4);
		Assert.False (Inventory.key[4] || Inventory.key[10]);
		// Keys 0, 5 and 12 are held without saving; 4 and 10 only once saved.
		Assert.True (Inventory.key[0] && Inventory.key[5] && Inventory.key[12]);
		Enter ("Key4");
		Gui.TakeItemClick ();
		Inventory.key[4] = false;
		Gui.RePlayClick ();
		Engine.Run (2 / 60f);
		// Key 4 is cleared in memory, yet after a replay it is held again, read back from what was
		// saved.
		Assert.True (Inventory.key[4]);
		Assert.False (Inventory.key[10]);
	}

	/// <summary>
	/// Reads a private field of the ad script's shared instance by reflection.
	/// </summary>
	static Ad Ads (string field) => (Ad)typeof (GoogleMobileAdsDemoScript).GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (GoogleMobileAdsDemoScript.instance);

	[Fact]
	public void TheBannerAndTheInterstitialShowAndHide ()
	{
		Level (8);
		var banner = (BannerView)Ads ("bannerView");
		Assert.Equal ((AdSize.SmartBanner, AdPosition.Bottom), (banner.size, banner.position));
		var ads = GoogleMobileAdsDemoScript.instance;
		Assert.Contains ("HandleAdLoaded", Output (ads.ShowB));
		Assert.True (banner.shown);
		ads.HideB ();
		Assert.False (banner.shown);
		ads.ShowB ();
		Assert.True (banner.shown);
		var interstitial = Ads ("interstitial");
		Assert.True (interstitial.IsLoaded ());
		MobileAds.noFill = true;
		Assert.Contains ("HandleInterstitialOpened", Output (ads.ShowInterstitial));
		Assert.True (interstitial.shown);
		// With noFill set, closing the interstitial fails to load another, so the next show
		// reports it is not ready.
		Assert.Contains ("HandleInterstitialFailedToLoad event received with message: No fill", Output (interstitial.Close));
		Assert.Contains ("Interstitial is not ready yet", Output (ads.ShowInterstitial));
		MobileAds.noFill = false;
		// noFill is cleared and Start run again, since the ad object and MobileAds state outlive
		// this test.
		ads.Start ();
	}

	[Fact]
	public void ASecondAdObjectDestroysItself ()
	{
		Level (8);
		var first = GoogleMobileAdsDemoScript.instance;
		Gui.HomeClick ();
		Engine.Run (2 / 60f);
		Assert.Same (first, GoogleMobileAdsDemoScript.instance);
		// Home loads a scene holding another ad object; the first instance stays and only one
		// object with the script remains.
		Assert.Single (Engine.objects, g => g.GetComponent<GoogleMobileAdsDemoScript> () != null);
	}

	[Fact]
	public void PlaySoundPlaysTheNamedClipAtTheCamera ()
	{
		Level (8);
		SoundManager.manage.PlaySound ("FootStep");
		var (clip, position) = AudioSource.playedAtPoint.Last ();
		Assert.Same (SoundManager.manage.soundList[0].audioClip, clip);
		Assert.Equal (Player.playerCam.transform.position, position);
	}

	[Fact]
	public void TheMiniMapFollowsThePlayerAtItsOwnHeight ()
	{
		Level (8);
		Player.transform.position = new Vector3 (1, 0, 2);
		Engine.Frame (1 / 60f);
		// Here, with the player at (1, 0, 2), the camera sits 22 along x and -53 along z from it,
		// at a height of 50.
		Assert.Equal (new Vector3 (23, 50, -51), Find ("MiniMapCamera").transform.position);
	}

	[Fact]
	public void TheEnemyEmitsFiveParticlesASecondAlongItsYaw ()
	{
		Level (8);
		Game.Enemy.transform.rotation = Quaternion.Euler (0, 90, 0);
		Game.Enemy.GetComponent<PathIndicator> ().modRotation = 10;
		var particles = Game.Enemy.GetComponent<ParticleSystem> ();
		var count = particles.particleCount;
		Engine.Run (1);
		Assert.Equal (count + 5, particles.particleCount);
		// Start rotation is the enemy's yaw plus modRotation, 90 + 10 = 100 degrees, set in
		// radians.
		Assert.Equal (100 * Mathf.Deg2Rad, particles.main.startRotation, 3);
		Time.timeScale = 0;
		Engine.Run (1);
		// With timeScale at 0 no more particles are emitted.
		Assert.Equal (count + 5, particles.particleCount);
	}

	[Fact]
	public void SplashSetsTheFrameRate ()
	{
		Application.targetFrameRate = 0;
		Load (8);
		Assert.Equal (300, Application.targetFrameRate);
	}
}
