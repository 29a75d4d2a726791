using UnityEngine;

public class Door : MonoBehaviour
{
	[Header ("Key that opens this door")]
	public int Index;
	public bool isOpen;

	/// <summary>
	/// Opens a shut door and shuts an open one, swinging it a quarter turn.
	/// </summary>
	public void ChangeDoorState ()
	{
		isOpen = !isOpen;
		transform.Rotate (Vector3.up * (isOpen ? 90 : -90), Space.World);
	}
}
