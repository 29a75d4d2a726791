// Stand-in for Unity's UI, events and scene manager (not rebuilt), and for the Standard Assets
// on-screen joystick's input, which the host sets as the joystick and the Run button would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent
		{
			readonly List<UnityAction> calls = new List<UnityAction> ();
			public void AddListener (UnityAction call) => calls.Add (call);
			public void RemoveAllListeners () => calls.Clear ();
			// A click: every listener, in the order added.
			public void Invoke () { foreach (var call in calls.ToList ()) call (); }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene (string sceneName) => Engine.nextScene = sceneName;
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<string> buttons = new HashSet<string> ();
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);
		public static bool GetButton (string name) => buttons.Contains (name);
		public static void SetAxis (string name, float value) => axes[name] = value;
		public static void SetButton (string name, bool down) { if (down) buttons.Add (name); else buttons.Remove (name); }
	}
}
