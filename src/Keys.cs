/*
 * Numbers a key pickup: Scenes gives Key4 index 4, as it gives level 5's Door.
 */
using UnityEngine;

public class Keys : MonoBehaviour
{
	[Header ("Inventory slot of this key")]
	public int index;
}
