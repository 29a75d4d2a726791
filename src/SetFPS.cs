using UnityEngine;

public class SetFPS : MonoBehaviour
{

	public int targetFPS = 300;

	// Use this for initialization
	void Start ()
	{
		// A request only; vSync and the display's refresh rate can cap it.
		Application.targetFrameRate = targetFPS;

	}

	// Update is called once per frame
	void Update ()
	{

	}
}
