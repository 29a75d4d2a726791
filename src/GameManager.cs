using System.Collections;
using UnityEngine;

/// <summary>
/// Level state. Each level has a start point and a root of its own objects, both read at
/// levelNumber - 1, as GuiManager's message lists are.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager manage;
	[HideInInspector]
	public int levelNumber;
	[HideInInspector]
	public Enums.GameStats gameState = Enums.GameStats.Start;
	[HideInInspector]
	public bool isDemo = true;
	[HideInInspector]
	public bool alertOpenNow;
	[HideInInspector]
	public int DigAmount;
	public GameObject Enemy, Grave, Torch, DarkRoomTarget, PuppetsParticals;
	[Header ("Player start point of each level")]
	public Transform[] PlayerStartPoints;
	[Header ("Objects of each level")]
	public GameObject[] Levels;

	void Awake ()
	{
		manage = this;
		// Set by the level menu; LoadingManager reads the same key.
		levelNumber = PlayerPrefs.GetInt ("CurrentLevel");
	}

	public void PlayerPos ()
	{
		PlayerControl.manage.transform.position = PlayerStartPoints [levelNumber - 1].position;
		PlayerControl.manage.transform.rotation = PlayerStartPoints [levelNumber - 1].rotation;
	}

	public void LevelManager ()
	{
		Levels [levelNumber - 1].SetActive (true);
		gameState = Enums.GameStats.Gameplay;
	}

	/// <summary>
	/// Carries the transform to the position over the given seconds of scaled time.
	/// </summary>
	public IEnumerator MoveToPosition (Transform transform, Vector3 position, float timeToMove)
	{
		var start = transform.position;
		var t = 0f;
		while (t < 1) {
			t += Time.deltaTime / timeToMove;
			transform.position = Vector3.Lerp (start, position, t);
			yield return null;
		}
	}
}
