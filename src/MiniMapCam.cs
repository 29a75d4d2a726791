using UnityEngine;

/// <summary>
/// Follows the player on X and Z while keeping the camera's own height.
/// </summary>
public class MiniMapCam : MonoBehaviour {

    GameObject Player;
    // Use this for initialization
    void Awake()
    {
        // Requires an object named Player when Awake runs.
        Player = GameObject.Find("Player");
    }
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Player at (0, 0, 0) puts the camera at (22, own y, -53).
        this.transform.position = new Vector3(Player.transform.position.x+22, this.transform.position.y, Player.transform.position.z-53);
    }
}
