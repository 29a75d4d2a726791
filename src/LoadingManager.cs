/*
 * Keeps the first instance alive across scene loads through a static flag, hides the ad banner on
 * each Awake, shows the loading message for the saved CurrentLevel, then loads scene index 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LoadingManager : MonoBehaviour {
    public  Text loadingMsgTxt;
    public List<string> Msg;
    static bool isCreate = false;
    void Awake() {
        if (!isCreate)
        {
            DontDestroyOnLoad(this);
            isCreate = true;

        }
        GoogleMobileAdsDemoScript.instance.HideB();
    }
    // Use this for initialization
    void Start () {
        loadingMsgTxt.text = Msg[PlayerPrefs.GetInt("CurrentLevel")-1];
        Application.LoadLevel(2);
    }
	
	// Update is called once per frame
	void Update () {
	}
}
