/*
 * Runs the player's jump, fall, death and resurrect state machine, the death panel and score text,
 * and interstitial ads. OnEnable subscribes onStateChange to PlayerController.onStateChange, and
 * every transition passes checkForValidState before its effects run and currentState is updated.
 * LateUpdate turns a jump into a fall on the next frame and caps upward speed. hitDeathTrigger
 * counts deaths, may show an ad, shows the death panel and pauses time; Resurrect reverses this.
 * ShowAd, CloseAd and the OnAdLoaded handler share adIsOn and adFailed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class PlayerListener : MonoBehaviour {

	public GoogleMobileAds.Api.InterstitialAd interstitial;
	public bool adFailed;
	/// <summary>
	/// True while an ad is showing, which blocks ShowAd; CloseAd clears it.
	/// </summary>
	private bool adIsOn;
	public Rigidbody2D rigid;
	public GameObject playerObj;

	public GameObject spawnPoint;
	private Animator playerAnimator;
	public GameObject obsSpawner;

	//defualt state of the player
	private PlayerController.playerStates currentState = PlayerController.playerStates.death;
	PlayerController.playerStates lastState = PlayerController.playerStates.death;

	public Text hSAD;
	public Text sAD;
	public Text score;
	public GameObject dPanel;
	public GameObject coinHolder;
	public OnClearObs clT;

	//jump force
	public float jumpForce = 500;
	/// <summary>
	/// Time of the last jump, used by LateUpdate to return the animator to idle.
	/// </summary>
	float jumpTime;
	int currentDeaths;
	public float maxVL = 20;

	void OnEnable(){
		hSAD.text = "High Score: " + PlayerPrefs.GetInt ("highScore");
		PlayerController.onStateChange += onStateChange;
		rigid = playerObj.GetComponent<Rigidbody2D> ();
		// The x velocity is zeroed as well whenever the upward speed is clamped.
		if (rigid.velocity.y > maxVL) {
			rigid.velocity = new Vector2(0 , maxVL);
		}
	}

	void OnDisable(){
		PlayerController.onStateChange -= onStateChange;
	}


	public void exitButton(){
		Time.timeScale = 1;
		Application.LoadLevel (0);
	}

	// Use this for initialization
	void Start () {

		// Resetting the counter here makes the first death read 0, so an ad comes on the 1st, 5th,
		// 9th death and so on.
		PlayerPrefs.SetInt ("numDeath", 0);

		// currentState starts as death, and death to fall is allowed, so the player starts
		// falling. This runs before playerAnimator is set, which works only because the fall case
		// does not use the animator.
		onStateChange (PlayerController.playerStates.fall);
		playerAnimator = GetComponent<Animator> ();
		Time.timeScale = 1;

		interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		// Loading takes time: a failed show is tried again once the new ad has loaded.
		interstitial.OnAdLoaded += (sender, args) => { if (adFailed) ShowAd (); };

		requestNew ();
	}

	#pragma warning disable 0414
	void LateUpdate () {
		onStateCycle ();

		if (rigid.velocity.y > maxVL) {
			rigid.velocity = new Vector2 (0,maxVL);
		}

		//go back to idle
		if(Time.time >= jumpTime + 0.501f){
			// Once 0.501 s have passed since jumpTime, this replays idle every frame, so the jump
			// animation lasts about half a second.
			playerAnimator.Play ("New State");
		}
	}

	void onStateCycle(){
		switch (currentState) {
		//wait till jump 
		case PlayerController.playerStates.fall:
			break;
		//switch to falling
		case PlayerController.playerStates.jump:
			// A jump is a state for one frame only: its force is applied on entry, and then it
			// becomes a fall.
			onStateChange(PlayerController.playerStates.fall);
			break;
		//wait till resurrect
		case PlayerController.playerStates.death:
			break;
		}
	}

	void hitDeathTrigger()
	{
		currentDeaths = PlayerPrefs.GetInt ("numDeath");
		PlayerPrefs.SetInt ("numDeath", currentDeaths + 1);

		// Tests the count before the increment, so reads of 0, 4 and 8 each trigger an ad.
		if (currentDeaths % 4 == 0) {
			ShowAd ();
			// If no ad was loaded, a new one is requested and shown once it loads.
			if (adFailed) {
				requestNew ();
				ShowAd ();
			}
		}
		// Clears adIsOn right away so that a later ShowAd is not blocked.
		CloseAd ();
		Debug.Log ("Death");
		dPanel.SetActive (true);
		coinHolder.SetActive (true);
		score.text = "Score: 0";
		hSAD.text = "High Score: " + PlayerPrefs.GetInt ("highScore");
		sAD.text = "Score: " + clT.score;
		// A timeScale of 0 halts physics and Time.time until Resurrect or exitButton sets it back
		// to 1.
		Time.timeScale = 0;

	}

	public void Resurrect(){
		requestNew ();
		clT.resetScore ();
		ObstacleSpawner.numSpawn = -1;
		obsSpawner.SendMessage ("SpawnObstacle");
		Debug.Log ("resurrect in Listener script called");
		dPanel.SetActive (false);
		coinHolder.SetActive (false);
		playerObj.transform.position = spawnPoint.transform.position;
		Time.timeScale = 1;
		// hitDeathTrigger never changes currentState, so this is usually fall to jump, which
		// passes the check and pushes the player up.
		onStateChange (PlayerController.playerStates.jump);
	}


	public void onStateChange(PlayerController.playerStates newState) {

		Debug.Log ("onStateChange being called");

		// Rejected transitions are dropped silently, and currentState stays as it was.
		if (!checkForValidState (newState)) {
						return;
				}

		switch (newState) {

		//call resurrector state
		case PlayerController.playerStates.resurrect:
			//change position
			transform.position = spawnPoint.transform.position;
			//turn back the spawn of obstacles
			ObstacleSpawner.numSpawn = -1;
			obsSpawner.SendMessage ("SpawnObstacle");
			dPanel.SetActive(false);
			break;
			//call death state
		case PlayerController.playerStates.death:
			Debug.Log("onStatechange to death");
			break;
			//call falling state
		case PlayerController.playerStates.fall:
			Debug.Log ("fallllllling");
			break;
			//call jumping state
		case PlayerController.playerStates.jump:
			Debug.Log ("jumpState entered");
			playerAnimator.Play("New State 0");
			jumpTime = Time.time;
			rigid.AddForce(new Vector2(0,jumpForce));
			break;
		}
		//assigning new value for state
		
	lastState = currentState;
		currentState = newState;
		Debug.Log("current state is" + currentState.ToString());
	}

	/// <summary>
	/// From fall or jump, the allowed targets are fall, jump and death. From death, they are
	/// resurrect, jump and fall. From resurrect, only fall is allowed. Any other current state
	/// returns false.
	/// </summary>
	bool checkForValidState(PlayerController.playerStates newState){
		bool returnVal = false;
		switch (currentState) {
		case PlayerController.playerStates.fall:
			if(newState == PlayerController.playerStates.jump 
			   || newState == PlayerController.playerStates.death 
			   || newState == PlayerController.playerStates.fall){
				returnVal = true;
			}else{
				returnVal =  false;
			}
			break;
		case PlayerController.playerStates.jump:
			if(newState == PlayerController.playerStates.fall 
			   || newState == PlayerController.playerStates.jump 
			   || newState == PlayerController.playerStates.death){
				returnVal = true;
			}else{
				returnVal =  false;
			}
			break;
		case PlayerController.playerStates.death:
			if(newState == PlayerController.playerStates.resurrect 
			   || newState == PlayerController.playerStates.jump 
			   || newState == PlayerController.playerStates.fall){
				returnVal = true;
			}else{
				returnVal =  false;
			}
			break;
		case PlayerController.playerStates.resurrect:
			if(newState == PlayerController.playerStates.fall){
				returnVal = true;
			}else{
				returnVal =  false;
			}
			break;
		}
		Debug.Log (returnVal + "returnVal from checkValidState");
		return returnVal;
	}

	public void Update(){

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();	
		}
		}

	public void requestNew(){
		GoogleMobileAds.Api.AdRequest ad = new GoogleMobileAds.Api.AdRequest.Builder().Build ();
		interstitial.LoadAd (ad);
	}

	public void CloseAd(){
		adIsOn = false;
	}

	/// <summary>
	/// If no ad has loaded, adFailed is set so that the OnAdLoaded handler shows the ad once it
	/// arrives.
	/// </summary>
	public void ShowAd(){
		if (!adIsOn) {
			if (interstitial.IsLoaded ()) {
				adIsOn = true;
				adFailed = false;
				interstitial.Show ();
			} else {
				adFailed = true;
			}
		}
	}
}
