/*
 * Moves a first-person character and ties its triggers to the level's GUI and progress. Each
 * frame, only while it is grounded, Update builds a walk or run velocity from cross-platform
 * input, turns on horizontal swipes, and updates footstep, run and heartbeat audio. It then
 * applies gravity and moves the CharacterController. Trigger callbacks on tagged colliders show or
 * hide GUI buttons and store the door, item and hide area the player is in. TakeItem and OpenDoor
 * act on those stored objects. Finishing a level sets GameOver, shows the well-done panel and then
 * an interstitial through GoogleMobileAdsDemoScript.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


public class PlayerControl : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start. SoundManager.PlaySound reads playerCam through it, so sounds must not be
	/// played before this Start has run.
	/// </summary>
	[HideInInspector]
	public static PlayerControl manage;
	[Header ("Player Walk Speed")]
	public float speed = 15;
	[Header ("Player Run Speed")]
	public float runSpeed = 50;
	[Header ("Enemy Stop At This Point")]
	public Transform EnemyStopPoint;
    [Header ("Gravity value")]
	public float gravity = 10;
	[Header ("Player Rotation Speed")]
	public float rotateSpeed = 150;
	[Header ("Tourch Object")]
	public GameObject playerTorch;
	/// <summary>
	/// Kept between frames. Its horizontal part is rebuilt only on grounded frames, and y loses
	/// gravity every frame, so in the air the last ground velocity carries on.
	/// </summary>
	Vector3 moveDirection = Vector3.zero;
	string inputString = string.Empty;


	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 touchPosition;
	/// <summary>
	/// Stored on every touch phase except Moved. Swipe direction is measured from it, so while the
	/// finger moves, it is compared with where the touch last stood still.
	/// </summary>
	private Vector2 LastTouchposition;
	private Vector2 currentPos;
	private float dragDistance;
	private bool activeInput;
	[HideInInspector]
	public bool isPlayerHide = false;
	[HideInInspector]
	public bool isPlayerCaught = false;
	[Header ("Player Camera")]
	public GameObject playerCam;
	[HideInInspector]
	public GameObject currentHideArea;
    [Header ("Walk Sound")]
	public AudioSource footStep; 
	[Header ("HeartBeat")]
	public AudioSource heartBeat;
	[Header ("running")]
	public AudioSource running;
	bool isWalking;
	bool isRunning;

	GameObject currentDoor;
	[HideInInspector]
	public GameObject currentItem;
	public GameObject spade;

	public GameObject handTorch;

	private CharacterController controller;





	/// <summary>
	///   Right button area...
	/// </summary>
	private Rect RightDisableArea;


	/// <summary>
	///  left button area...
	/// </summary>
	private Rect leftDisableArea;

	void Start ()
	{		
		manage = this;
		controller = GetComponent<CharacterController> ();		
		dragDistance = Screen.height * 20 / 100; 
		// Screen rects measure from the bottom-left corner. Screen.height/Screen.height is 1, and
		// the integer divisions truncate. For 1920x1080 this gives a right rect at about (1511.8,
		// 1) sized 480x216 and a left rect at (0, 0) sized 640x540. Swipes beginning inside either
		// rect never turn the player.
		RightDisableArea = new Rect(Screen.width/1.27f,Screen.height/Screen.height,Screen.width/4,Screen.height/5);
		leftDisableArea = new Rect(0,0,Screen.width/3,Screen.height/2);

	}



	void Update ()
	{

		if (controller.isGrounded) {

			// Run ignores the joystick direction and moves straight forward at runSpeed, 50 by
			// default.
			if (CrossPlatformInputManager.GetButton ("Run")) {
				isWalking = false;
				isRunning = true;
				moveDirection = transform.TransformDirection (Vector3.forward) * runSpeed;
			} else {

				// A 0.1 dead zone on either axis only sets the walking flag for footstep audio.
				// The movement below still uses the raw axis values.
				if (CrossPlatformInputManager.GetAxis ("Horizontal") > 0.1f || CrossPlatformInputManager.GetAxis ("Horizontal") < -0.1f || CrossPlatformInputManager.GetAxis ("Vertical") > 0.1f || CrossPlatformInputManager.GetAxis ("Vertical") < -0.1f) {
					isWalking = true;
					isRunning = false;
				} else{
					isWalking = false;
					isRunning = false;
				}

				moveDirection = new Vector3 (CrossPlatformInputManager.GetAxis ("Horizontal"), 0, CrossPlatformInputManager.GetAxis ("Vertical")); //If we have joystick
				moveDirection = transform.TransformDirection (moveDirection);
				// For example, a full forward axis of 1 gives 15 units per second along the
				// player's forward direction.
				moveDirection *= speed;
			}
			// Movement audio runs only during Gameplay. In GameOver just the heartbeat is stopped,
			// and any other state leaves the audio as it is.
			if (GameManager.manage.gameState == Enums.GameStats.Gameplay) {              
			   SoundCheck ();

			} else if (GameManager.manage.gameState == Enums.GameStats.GameOver) {
				heartBeat.Stop ();
			}


			RaycastHit hit;
			// This ray reaches 2 units forward and only shows the take button. The item that
			// TakeItem acts on is stored by OnTriggerStay, not here.
			if (Physics.Raycast (transform.position, transform.forward, out hit, 2f)) {
				if (hit.collider.tag == "item") {
					GuiManager.manage.takeItembtn.SetActive (true);
				}
			}

			if (Input.touchCount > 0 && GameManager.manage.gameState == Enums.GameStats.Gameplay && !isPlayerHide)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					if (!leftDisableArea.Contains (Input.GetTouch (0).position)) {
						if (!RightDisableArea.Contains (Input.GetTouch (0).position)) {								
							// Only the sign of the x delta is used. Rotation is a fixed
							// rotateSpeed*deltaTime, for example 150 degrees per second, or 2.5
							// degrees in a 60 fps frame, for as long as the finger stays to one
							// side.
							touchPosition = (Input.GetTouch (0).position - LastTouchposition);
						
							if (touchPosition.x < 0) {
								inputString = "Left";
								transform.Rotate (Vector3.down * rotateSpeed * Time.deltaTime, Space.World);
							} else if (touchPosition.x > 0) {
								inputString = "Right";
								transform.Rotate (Vector3.up * rotateSpeed * Time.deltaTime, Space.World);
							} 
						} else {
							inputString = "Detect other quadrants...!!";
						}
					}else {
					inputString = "Detect other quadrants...!!";
				}
			}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended) {	
					LastTouchposition=Input.GetTouch(0).position;
					touchPosition = new Vector3 (0, 0, 0);
				}
				else 
				{
					touchPosition = new Vector3 (0, 0, 0);
					LastTouchposition=Input.GetTouch(0).position;	
				}
		}


		}


	      // On grounded frames y is rebuilt above before gravity is subtracted. In the air it
	      // keeps falling by gravity*deltaTime, a loss of 10 per second with the defaults.
	      moveDirection.y -= gravity * Time.deltaTime;
		  controller.Move (moveDirection * Time.deltaTime);




	}

	/// <summary>
	/// Called only by name through Invoke, so renaming this method silently stops the ad.
	/// </summary>
	void ShowAds ()
	{
		GoogleMobileAdsDemoScript.instance.ShowInterstitial ();
	}

	
	/// <summary>
	///  SoundCheck...
	/// </summary>
	void SoundCheck ()
	{
	  
		// A clip that is already playing is left alone, so it plays out even after the player
		// stops. Pause only applies when the source is not playing.
		if (!footStep.isPlaying) {
			if (isWalking) {
				
				footStep.Play ();
			} else {
				footStep.Pause ();
			
			}
		}    
		if (!running.isPlaying) {
			if (isRunning) {
				running.Play ();

			} else {
				running.Pause ();

			}
		} 

		if (isPlayerHide && GameManager.manage.gameState != Enums.GameStats.GameOver) {

			if (!heartBeat.isPlaying) {
				heartBeat.Play ();
			}
		} else {
			heartBeat.Stop ();
		}
	
	
	}





	private void OnTriggerEnter (Collider col)
	{
		// The LevelUp branch locks controls, ends the game and hides the enemy and the hide
		// button. It also stops this component's coroutines, so a pending WaitForMe or
		// AfterBookTaken does not run afterwards.
		if (col.gameObject.tag == "LevelUp") {
			GuiManager.manage.wellDonePannel.SetActive (true);
			GuiManager.manage.joysticControll.GetComponent<Canvas> ().enabled = false;
			GameManager.manage.gameState = Enums.GameStats.GameOver;
			GameManager.manage.Enemy.gameObject.SetActive (false);
			GuiManager.manage.hidebtn.SetActive (false);
			manage.GetComponent<CharacterController>().enabled = false;

			if (GuiManager.manage.bookPannel.activeInHierarchy) {
				GuiManager.manage.bookPannel.SetActive (false);
			}

			StopAllCoroutines ();
            if (GameManager.manage.levelNumber == 3)
            {
                GuiManager.manage.rateUsPannel.SetActive(true);
            }
          
			// The interstitial is shown one second after the well-done panel appears.
			Invoke ("ShowAds",1f);
		}
		if (col.gameObject.tag == "Enemyalert") {
			GuiManager.manage.joysticControll.GetComponent<Canvas> ().enabled = false;
			manage.GetComponent<CharacterController> ().enabled = false;
			GuiManager.manage.EnemyIndicateAlert.SetActive (true);
		}
		if (col.gameObject.tag == "CloseDoor") {
			GuiManager.manage.bookPannel.GetComponentInChildren<Text> ().text = "Turn Around and Close the door before he come";
			GameManager.manage.alertOpenNow = true;
		}
		if (col.gameObject.tag == "Hide") {
			// The hide button appears when the game is not a demo, or on levels 5 to 12.
			// currentHideArea is stored in every case.
			if (GameManager.manage.isDemo == false || GameManager.manage.levelNumber == 5 || GameManager.manage.levelNumber == 6 || GameManager.manage.levelNumber == 7 || GameManager.manage.levelNumber == 8 || GameManager.manage.levelNumber == 9 || GameManager.manage.levelNumber == 10 || GameManager.manage.levelNumber == 11 || GameManager.manage.levelNumber == 12) {
				GuiManager.manage.hidebtn.SetActive (true);
			}

			currentHideArea = col.gameObject;
		}

		if (col.gameObject.tag == "DigTheGrave") {
			GuiManager.manage.Spadeimg.SetActive (true);
		}

		if (col.gameObject.tag == "Torch") {
			GuiManager.manage.bookPannel.GetComponentInChildren<Text> ().text = "it is too dark in Chamber..!! Go and Fimd a tourch..";
			GameManager.manage.Torch.SetActive (true);
			GameManager.manage.DarkRoomTarget.SetActive (false);
		}
		if (col.gameObject.tag == "ON") {
			GuiManager.manage.TorchBtn.SetActive (true);
		}
        if (col.gameObject.tag == "OFF")
        {
            GuiManager.manage.TorchBtn.SetActive(false);
            handTorch.SetActive(false);
        }


		
	}

    void OnTriggerStay(Collider col)
    {
		
		// Door enables only when Inventory.key at that Door's Index is true. OnTriggerExit hides
		// the button but does not clear currentDoor.
		if (col.gameObject.tag == "Door" && Inventory.key[col.GetComponent<Door> ().Index]) {
			GuiManager.manage.doorbtn.SetActive (true);
			currentDoor = col.gameObject;
		} 
		if (col.gameObject.tag == "item") {
			GuiManager.manage.takeItembtn.SetActive (true);
			currentItem = col.gameObject;
			// Copies this item's type into Item.manage, which TakeItem branches on. TakeItem
			// therefore acts on the last item trigger the player stayed in.
			Item.manage.typeItem = currentItem.GetComponent<Item> ().typeItem;		

			
		}
       

    }

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.tag == "Door") { 
			GuiManager.manage.doorbtn.SetActive (false);

		}
		if (col.gameObject.tag == "item") {
			GuiManager.manage.takeItembtn.SetActive (false);
		}
		if (col.gameObject.tag == "Hide") {
			GuiManager.manage.hidebtn.SetActive (false);
		}

        
        if(col.gameObject.tag == "DigTheGrave"){
			GuiManager.manage.Spadeimg.SetActive (false);
			manage.spade.SetActive (false);				
			
		}

		if(col.gameObject.tag == "JoystickHend"){
			GuiManager.manage.JoystickHend.SetActive (false);
			// Disabling the trigger object itself means this hint is hidden only once.
			col.gameObject.SetActive (false);				
			
		}

      
			

	}


	/// <summary>
	///  When player taken item..
	/// </summary>
    public void TakeItem()
    {

		// Each branch hides the take button. Most finish through DisableItem after 1 second, which
		// then runs WaitForMe to end the level. Book runs AfterBookTaken instead, and puppets ends
		// through Disablepuppets after 4 seconds.
		if (Item.manage.typeItem == Item.ItemType.Pie) {
			currentItem.SetActive (false);
			GuiManager.manage.takeItembtn.SetActive (false);
			GuiManager.manage.pieimg.SetActive (true);
			Invoke ("DisableItem",1f);
		}
			
		else if (Item.manage.typeItem == Item.ItemType.Book) {
			currentItem.SetActive (false);
			GuiManager.manage.takeItembtn.SetActive (false);
			GuiManager.manage.Bookimg.SetActive (true);
			StartCoroutine ("AfterBookTaken");			
		}

		else if (Item.manage.typeItem == Item.ItemType.spade) {			
			currentItem.GetComponent<Animation>().Play();		
			GuiManager.manage.takeItembtn.SetActive (false);			
			GuiManager.manage.bookPannel.SetActive (false);
			Invoke ("DisableItem",1f);
		}
		else if (Item.manage.typeItem == Item.ItemType.key) {
			currentItem.GetComponent<Animation>().Play();		
			GuiManager.manage.takeItembtn.SetActive (false);			
			GuiManager.manage.bookPannel.SetActive (false);
			// Marking Inventory.key opens the matching doors in OnTriggerStay, and
			// GameData.SaveKey keeps that index.
			Inventory.key [currentItem.GetComponent<Keys>().index] = true;
			GameData.SaveKey (currentItem.GetComponent<Keys> ().index);
			Invoke ("DisableItem",1f);
		}

		else if (Item.manage.typeItem == Item.ItemType.Torch) {			
			currentItem.GetComponent<Animation>().Play();		
			GuiManager.manage.takeItembtn.SetActive (false);			
			GuiManager.manage.bookPannel.SetActive (false);
			Invoke ("DisableItem",1f);
		}

		else if (Item.manage.typeItem == Item.ItemType.puppets) {
			foreach (Transform child in currentItem.transform)
			{
				
				// Each direct child gets a new Rigidbody and a (5,5,5) push at its own position,
				// so the figure breaks apart.
				child.gameObject.AddComponent<Rigidbody>().AddForceAtPosition(new Vector3 (5,5,5),child.position);
				
			}
		
			// Parenting the particles to the item means Disablepuppets deactivates them along with
			// it.
			GameManager.manage.PuppetsParticals.transform.parent = currentItem.gameObject.transform;
			GameManager.manage.PuppetsParticals.SetActive (true);
		
			SoundManager.manage.PlaySound ("Talk");
			GuiManager.manage.takeItembtn.SetActive (false);
			GuiManager.manage.bookPannel.GetComponentInChildren<Text> ().text = "Spirit: Thank you for releasing me but your quest is not over yet. you should look into the basement..!!!";
			Invoke ("Disablepuppets",4f);

		}
    }

    public void DisableItem()
    {
		currentItem.SetActive (false);
		StartCoroutine ("WaitForMe");
    }
	public void Disablepuppets()
	{
		currentItem.SetActive (false);
		GuiManager.manage.bookPannel.SetActive (false);
		handTorch.SetActive (false);
		StartCoroutine ("WaitForMe");
	}

    public void OpenDoor()
    {

		currentDoor.GetComponent<Door>().ChangeDoorState();
		// ChangeDoorState runs on every call. Only on level 4, after the CloseDoor trigger set
		// alertOpenNow, does closing the door also win the level.
		if (GameManager.manage.levelNumber == 4 && GameManager.manage.alertOpenNow) {
			// Level numbers start at 1, so level 4 reads index 3.
			GuiManager.manage.wellDoneMsgtxt.text = GuiManager.manage.wellDoneMsgString [GameManager.manage.levelNumber - 1];
			GuiManager.manage.joysticControll.GetComponent<Canvas> ().enabled = false;
			GuiManager.manage.wellDonePannel.SetActive (true);
			GuiManager.manage.bookPannel.SetActive (false);
		}
    }
    
    /// <summary>
    /// Timeline from the call: at 2 s it hides the pie on level 2, at 2.5 s it ends the level, and
    /// at 3.5 s it shows the rate-us panel on level 6 and an interstitial. With DisableItem's 1
    /// second Invoke, the ad comes 4.5 s after taking an item.
    /// </summary>
    IEnumerator WaitForMe()
    {
        yield return new WaitForSeconds(2f);
		if (GameManager.manage.levelNumber == 2) {			
			GuiManager.manage.pieimg.SetActive (false);
		}
		yield return new WaitForSeconds(.5f);
		GuiManager.manage.joysticControll.GetComponent<Canvas> ().enabled = false;
		GuiManager.manage.wellDonePannel.SetActive (true);
		GameManager.manage.Enemy.gameObject.SetActive (false);
		GameManager.manage.gameState = Enums.GameStats.GameOver;         
		yield return new WaitForSeconds(1f);
		if (GameManager.manage.levelNumber == 6)
			GuiManager.manage.rateUsPannel.SetActive (true);

		GoogleMobileAdsDemoScript.instance.ShowInterstitial ();
    }
	/// <summary>
	/// The book image stays for 5 s. Half a second later the level 3 target appears and the
	/// joystick canvas is enabled again.
	/// </summary>
	IEnumerator AfterBookTaken()
	{
		yield return new WaitForSeconds(5f);
		GuiManager.manage.Bookimg.SetActive (false);
		yield return new WaitForSeconds(.5f);
		GuiManager.manage.Level3Target.SetActive (true);
		GuiManager.manage.joysticControll.GetComponent<Canvas> ().enabled = true;


	}
	/// <summary>
	/// Plays a footstep every 2 s for as long as the position changed since the last check. The
	/// first pass always plays unless the player stands exactly at the origin.
	/// </summary>
	IEnumerator StepSound(){
		Vector3 lastPos = Vector3.zero;
		while (lastPos != transform.position) {
			lastPos = transform.position;
			SoundManager.manage.PlaySound ("FootStep");
			yield return new WaitForSeconds(2f);
		}
		yield return null;
	}




}
