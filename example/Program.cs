// The start: does the engine's part. Sets the level from its argument (default 2), as the level
// menu would, opens it through Splash and Loading, clicks Continue, then walks ahead with the
// joystick, taking what the take button offers, until the level ends, printing what happens.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

var level = args.Length > 0 ? int.Parse (args[0]) : 2;
Scenes.Open (level);
var gui = GuiManager.manage;
var game = GameManager.manage;
Console.WriteLine ($"Loading screen: \"{gui.loadingTextMsg.text}\"; Continue");
gui.loadingPannel.GetComponent<Button> ().onClick.Invoke ();
Console.WriteLine ($"Level {game.levelNumber}: {game.gameState}, player at {PlayerControl.manage.transform.position}");

CrossPlatformInputManager.SetAxis ("Vertical", 1);
for (var frame = 0; frame < 1200 && !gui.wellDonePannel.activeSelf; frame++) {
	Engine.Frame (1 / 60f);
	if (!gui.takeItembtn.activeSelf || PlayerControl.manage.currentItem == null) continue;
	CrossPlatformInputManager.SetAxis ("Vertical", 0);
	Console.WriteLine ($"Take button shown at {PlayerControl.manage.transform.position}: taking {PlayerControl.manage.currentItem.name}");
	gui.takeItembtn.GetComponent<Button> ().onClick.Invoke ();
	Console.WriteLine ($"Pie image shown: {gui.pieimg.activeSelf}");
}
Console.WriteLine ($"Well-done panel: {gui.wellDonePannel.activeSelf} (\"{gui.wellDoneMsgtxt.text}\"), state {game.gameState}, enemy shown: {game.Enemy.activeSelf}");
Console.WriteLine ("The interstitial is due one second later:");
Engine.Run (1.5f);
Console.WriteLine ($"Rate-us panel: {gui.rateUsPannel.activeSelf}");
