using UnityEngine;

public class Inventory : MonoBehaviour {

    /// <summary>
    /// Static, so its 13 flags (indices 0 to 12) are shared by all instances and kept across scene
    /// loads.
    /// </summary>
    public static bool[] key = new bool[13];

    // Use this for initialization
    void Start () {
        for (var i = 0; i < key.Length; i++)
        {
            // Slots 4 and 10 are set only when GameData reports 4 or 10 for them; every other slot
            // is always set.
            if (i == 4 || i == 10)
                if (GameData.GetKey(i) == 4 || GameData.GetKey(i) == 10)
                    key[i] = true;
                else
                    key[i] = false;
            else
                key[i] = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
