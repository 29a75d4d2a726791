/*
 * Drives the in-game HUD. Start hides the joystick canvas and fills the loading and well-done
 * texts for the current level, and button handlers forward clicks to PlayerControl and GameManager
 * through their static manage references. Hiding detaches the player camera and moves it to the
 * current hide area, and unhiding moves it back and reparents it. Pause, resume and scene loads
 * set Time.timeScale and GameManager.gameState, and OnGUI paints a full-screen blood overlay after
 * a capture.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class GuiManager : MonoBehaviour
{

    /// <summary>
    /// Set in Start so other scripts can reach the HUD, so it stays null until this Start has run.
    /// </summary>
    public static GuiManager manage;

    [Header("Game Menu and Alerts")]
    public GameObject MainMenuPannel, playerCaughtPannel, wellDonePannel;
    public GameObject pausePannel, loadingPannel, rateUsPannel,level3alertpannel, bookPannel;
    public GameObject joysticControll;
    public GameObject hidebtn,takeItembtn,doorbtn,pieimg, JoystickHend, EnemyIndicateAlert, Spadeimg, TorchBtn,Level3HideBtn,Level3UnHideBtn, Book,Bookimg,Level3Target;
    public Text loadingTextMsg, wellDoneMsgtxt,level3alerttxt;
    public string[] wellDoneMsgString,Level3AlertString;
    public Sprite[] HidebtnTexture;
    public Texture[] playerBlood;

    void Start()
    {
        manage = this;

        joysticControll.GetComponent<Canvas>().enabled = false; 
      
        // Levels are counted from 1, so level 1 reads index 0; Msg and wellDoneMsgString need at
        // least levelNumber entries.
        loadingTextMsg.text = FindObjectOfType<LoadingManager>().Msg[GameManager.manage.levelNumber - 1];
        wellDoneMsgtxt.text = wellDoneMsgString[GameManager.manage.levelNumber - 1];
    }


    void OnGUI()
    {
        // OnGUI can run several times per frame, so the overlay is drawn again on every pass while
        // the game is over and the player is caught.
        if (GameManager.manage.gameState == Enums.GameStats.GameOver)
        {
            if (PlayerControl.manage.isPlayerCaught)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), playerBlood[0]);
            }
        }
    }

    public void DoorButtonClick()
    {
        PlayerControl.manage.OpenDoor();
    }
   
    public void Level3HideButtonCLick()
    {
            PlayerControl.manage.isPlayerHide = true;
            level3alerttxt.text = Level3AlertString[1];
            Level3HideBtn.SetActive(false);
            Level3UnHideBtn.SetActive(true);

            // The Level3 variant uses two separate buttons instead of swapping one listener.
            // Disabling the joystick canvas and unparenting the camera keeps it at the hide spot
            // while the player's transform stays put.
            joysticControll.GetComponent<Canvas>().enabled = false; 
            PlayerControl.manage.playerCam.transform.parent = null;
            StartCoroutine(GameManager.manage.MoveToPosition(PlayerControl.manage.playerCam.transform, PlayerControl.manage.currentHideArea.transform.position, 1.0f));
    }
    public void Level3UnHideClick()
    {
        PlayerControl.manage.isPlayerHide = false;
        Level3HideBtn.SetActive(true);
        Level3UnHideBtn.SetActive(false);

        // The camera returns to 1 unit above the player's origin, and is reparented right after
        // the coroutine starts rather than when it finishes.
        StartCoroutine(GameManager.manage.MoveToPosition(PlayerControl.manage.playerCam.transform, new Vector3(PlayerControl.manage.transform.position.x, PlayerControl.manage.transform.position.y + 1f, PlayerControl.manage.transform.position.z), 1.0f));
        PlayerControl.manage.playerCam.transform.parent = PlayerControl.manage.transform;
        level3alertpannel.SetActive(false);
        joysticControll.GetComponent<Canvas>().enabled = true;
        hidebtn.SetActive(true);
        Book.SetActive(true);
        // Clearing isDemo here means leaving the level 3 hide spot also turns off demo mode.
        GameManager.manage.isDemo = false;
    }
   
    public void HideButtonClick()
    {
        // A caught player cannot hide, so the click does nothing once isPlayerCaught is set.
        if (!PlayerControl.manage.isPlayerCaught)
        {
            PlayerControl.manage.isPlayerHide = true;
            PlayerControl.manage.playerCam.transform.parent = null;
            joysticControll.GetComponent<Canvas>().enabled = false; 
            hidebtn.GetComponent<Image>().sprite = HidebtnTexture[0];
            StartCoroutine(GameManager.manage.MoveToPosition(PlayerControl.manage.playerCam.transform, PlayerControl.manage.currentHideArea.transform.position, 1.0f));
            // Removing all listeners before adding the other handler turns the one button into a
            // toggle, with no handlers stacking up over repeated clicks.
            hidebtn.GetComponent<Button>().onClick.RemoveAllListeners();
            hidebtn.GetComponent<Button>().onClick.AddListener(() => {
                UnHideButtonClick();
            });

        }


    }
    public void UnHideButtonClick()
    {
        PlayerControl.manage.isPlayerHide = false;    
        StartCoroutine(GameManager.manage.MoveToPosition(PlayerControl.manage.playerCam.transform, new Vector3(PlayerControl.manage.transform.position.x, PlayerControl.manage.transform.position.y + 1f, PlayerControl.manage.transform.position.z), 1.0f));
        hidebtn.GetComponent<Button>().onClick.RemoveAllListeners();
        hidebtn.GetComponent<Button>().onClick.AddListener(() => {
            HideButtonClick();
        });
        PlayerControl.manage.playerCam.transform.parent = PlayerControl.manage.transform;
        joysticControll.GetComponent<Canvas>().enabled = true; 
        hidebtn.GetComponent<Image>().sprite = HidebtnTexture[1];
    }

    public void TakeItemClick()
    {
        PlayerControl.manage.TakeItem();
    }

    public void PauseClick()
    {
        if (GameManager.manage.gameState != Enums.GameStats.GameOver)
        {
            // A timeScale of 0 stops time-scaled updates and movement until ResumeClick sets it
            // back to 1.
            Time.timeScale = 0;
            pausePannel.SetActive(true);
            GameManager.manage.gameState = Enums.GameStats.pause;
        }
    }
    public void ResumeClick()
    {
        Time.timeScale = 1;
        pausePannel.SetActive(false);
        // Resume always goes to the Start state, whatever state preceded the pause.
        GameManager.manage.gameState = Enums.GameStats.Start;
    }

    public void HomeClick()
    {
        SceneManager.LoadScene("Splash");
    }
    public void RePlayClick()
    {
        SceneManager.LoadScene("Demo");
    }

    public void LoadingContinueClick()
    {
        loadingPannel.SetActive(false);
        joysticControll.GetComponent<Canvas>().enabled = true; 
        // PlayerPos runs before LevelManager, after the loading panel is dismissed and the
        // joystick is shown.
        GameManager.manage.PlayerPos();
        GameManager.manage.LevelManager();
    }


  
    public void DigTheGrave()
    {
        // Each click adds 25 while DigAmount is at most 100. From 0 the values go 25, 50, 75, 100,
        // 125, so the sixth click is the first to reach the else branch.
        if (GameManager.manage.DigAmount <= 100)
        {
            GameManager.manage.DigAmount = GameManager.manage.DigAmount + 25;
            PlayerControl.manage.spade.SetActive(true);
            PlayerControl.manage.spade.GetComponent<Animation>().Play();
        }
        else
        {
            Debug.Log("DigTheGrave");
            Spadeimg.SetActive(false);
            PlayerControl.manage.spade.SetActive(false);
            takeItembtn.SetActive(true);
            // GameObject.Find returns only active objects, so this step needs DigTheGravePoint to
            // still be active.
            GameObject.Find("DigTheGravePoint").SetActive(false);
            GameManager.manage.Grave.GetComponent<MeshRenderer>().enabled = false;
            var t = GameManager.manage.Grave.transform.GetChild(0);
            t.localPosition = new Vector3(5.5f, 7.7f, 24.5f);
            t.rotation = Quaternion.Euler(0, 0, 90);
            Instantiate(Resources.Load("Pupets"), GameManager.manage.Grave.transform.position, GameManager.manage.Grave.transform.rotation);
        }
    }
    public void TorchOnOff()
    {
        PlayerControl.manage.handTorch.SetActive(true);
    }
    public void EnemyAlertOkClick()
    {
        // FindWithTag returns one active object with the tag, and the alert has to be active for
        // the call to succeed.
        GameObject.FindWithTag("Enemyalert").SetActive(false);
        joysticControll.GetComponent<Canvas>().enabled = true;
        PlayerControl.manage.GetComponent<CharacterController>().enabled = true;
        EnemyIndicateAlert.SetActive(false);

    }
}
