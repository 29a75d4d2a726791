using UnityEngine;

/// <summary>
/// Saved progress. A taken key is saved under its own index, so GetKey(i) returns i once key i was
/// taken and 0 before.
/// </summary>
public static class GameData
{
	public static void SaveKey (int index)
	{
		PlayerPrefs.SetInt ("Key" + index, index);
	}

	public static int GetKey (int index)
	{
		return PlayerPrefs.GetInt ("Key" + index);
	}
}
