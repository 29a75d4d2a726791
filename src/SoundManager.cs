/*
 * Plays named clips: PlaySound looks a name up in soundList and plays the first match at the
 * player camera's position.
 */
using System.Collections.Generic;
using UnityEngine;


public class SoundManager : MonoBehaviour
{

	public static SoundManager manage;
	public List<SoundGroup> soundList = new List<SoundGroup> ();

	void Awake()
	{
		manage = this;
	}


	public void PlaySound(string _soundName)
	{

		int i = FindSound (_soundName);
		// An unmatched name returns Count, so it plays nothing.
		if (i < soundList.Count)
			AudioSource.PlayClipAtPoint (soundList [i].audioClip, PlayerControl.manage.playerCam.transform.position);
	}

	int FindSound(string _soundName)
	{
		int i = 0;
		for(; i < soundList.Count; i++)
		{
			if (soundList [i].soundName == _soundName)
				return i;
		}
		return i;
	}




	[System.Serializable]
	public class SoundGroup
	{

		public AudioClip audioClip;
		public string soundName;

	}

}
