using UnityEngine;

public class Item : MonoBehaviour {

    public enum ItemType
    {
        none,
        Pie,
        Book,
        spade,
        cowbar,
        key,
        Torch,
        puppets
    }

    public ItemType typeItem;
    /// <summary>
    /// With several items in a scene, this holds only the one whose Start ran last.
    /// </summary>
    public static Item manage;
    // Use this for initialization
    void Start () {
        manage = this;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
