using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;


[System.Serializable]
public class Controller : MonoBehaviour {

		public  bool started;

		//background camera follow
		public float camSpeed;

		//logo
		public GameObject logo;

		//tap to play text
		public GameObject tapToPlayText;

		//player gameobject
		public GameObject player;

		//array of all platforms
		public GameObject[] platform;

		//keeps track of next to spawn from 'platform'
		public int nextPlatform;

		//array of death platforms
		public GameObject[] deathPlatform;

		//keeps track of next to spawn from 'deathPlatform'
		public int nextDeathPlatform;
	
		//incremental spawn
		public GameObject platformSpawn;

		//distance between cubes 
		public float platformMoveDistance;

		//diff between intital camera and player
		public Vector3 camDiff;

		//if camera tracking player or not
		public bool tracking;

		//smoothing factor for camera follow
		public float lerpInfluence;

		//queued move: 1 is right, 2 is left
		public int nextMove; 

		public bool jumping;

		//checks if the game has ended
		public bool gameOver;

		//how long the cube lasts
		public float timeToDie;

		//how long the cube lasts at the start
		public float startTimeToDie;
	
		//how much shorter the cube lasts after each jump
		public float timeToDieDrop;

		//the shortest period a cube will be fine for
		public float minTimeToDie;

		//variable used for tracking the platform that the previous platform is over for dropping
		public GameObject fallingPlatForm;

		//used to know when to spawn a bad platform
		public int waitForBad;

		//is the next platform meant to be bad
		public bool badSpawn;

		//small range of next bad block
		public int badRangeSmall;

		//big range of next bad block
		public int badRangeBig;

		//players score
		public int score;

		//players high score
		public int bestScore;

		//score UI element
		public TextMeshProUGUI scoreUI;

		//best score UI element
		public TextMeshProUGUI bestScoreUI;

		//UI pops up after each run with your score
		public GameObject resultsUI;

		//UI pops up if you have also beat your high score
		public GameObject bestUI;

		//UI best number on game over
		public GameObject bestNumberUI;

		//UI shows previous best score if you havent beaten
		public GameObject notBestUI;

		//UI elements for displaying your score and best score on the top 
		public GameObject notBestTopUI;

		//UI elements for displaying your score and best score on the bottom
		public GameObject notBestBottomUI;

		//container of all the platforms, so we can loop through them all to change colour
		public GameObject platformParent;

		//container of all the death platforms, so we can loop through them all to change colour
		public GameObject platformParentDeath;

		//min and max values for when a gem will spawn next plus a countdown
		public int collectibleMin;
		public int collectibleMax;

		//how many platforms pass till we spawn a gem
		public int collectibleCountdown;

		//gem prefab which will be spawned on platforms
		public GameObject gem;

		//how long we have for the powerup
		public int powerup;

		//the combined colour of the current plinths
		public int plinthColour;

		//counts platforms passed for timed colour change
		public int spawned;

		//used to spawn the next platform as a colour change platform
		public bool colourChangePlatform;

		//how many more times to do the auto skip
		public int delay;

		//spawn location for the power up trail
		public GameObject trailSpawn;

		//trail that spawns
		public GameObject trails;

		//last trail spawned so we know what to deparent if new trail created before time is up
		public GameObject lastTrail;

		//sfx used due to jumping
		public AudioSource jumpSFX;

		//sfx used due to falling/death
		public AudioSource failSFX;

		//background bgm played during the game
		public AudioSource BGM;

		//checks if muted or not
		public int mute;

		//tap to play UI element
		public GameObject tutorial;

		//VFX explosion spawned on death
		public GameObject impactVFX;

		//explosion when the player lands on platform
		public GameObject landVFX;

		public float moveFudge; 

		//checks if the jump has been correct
		public bool correct;

		//what platform the player is currently on
		public int playerIsOn;

		//location of first ever platform - needed due to the 'previous platform' is different sometimes
		public GameObject startPlatform;


		public Controller ()  {
			spawned = 1;
		}

		public virtual void Awake ()  {
			//check for existing player prefs
			if (!PlayerPrefs.HasKey ("previoussave")) {
				// The previoussave key marks that defaults were written, so a saved best score is
				// never reset to 0 here.
				print ("No save found - creating defaults");
				
				//sets a default score of 0 as no score will be present for the best
				PlayerPrefs.SetInt ("bestScore", 0);

				//will start it as unmuted
				PlayerPrefs.SetInt ("mute", 0);

				//sets a default save so you can tell that one exists infuture
				PlayerPrefs.SetString ("previoussave", "Save Exists");

				//save these prefs in case anything happens
				PlayerPrefs.Save ();
			}

			//setsup your saved high score into the variable and also adjusts the UI text
			bestScore = PlayerPrefs.GetInt ("bestScore");
			bestScoreUI.text = "BEST: " + bestScore;

			//gets your last saved muted state
			mute = PlayerPrefs.GetInt ("mute");

			//starts a random time for the first gem to spawn plus variable used to know when the game should attempt another time
			// The first gem comes after 15 to 69 spawns, because the int Random.Range excludes 70.
			collectibleCountdown = Random.Range (15, 70);

			//if mute was 0, unmute game everything else, else mute it
			if (mute == 0) {
				AudioListener.pause = false;
			} else {
				AudioListener.pause = true;
			}
		}

		public virtual void Start ()  {
		}

		public virtual void Update ()  {
			//if this is the first press on the game:
			if ((Input.GetMouseButtonDown (0) && (!started && (!gameOver && (powerup == 0))))) //click on screen
			{
				//if click on bottom 2/3rd of the screen
				if (!(Input.mousePosition.y >= ((Screen.height / 6) * 4)))
				{
					// Taps at or above four sixths of the screen height are ignored here;
					// mousePosition.y counts from the bottom. With integer division a
					// 1920-pixel-high screen gives 320 * 4 = 1280, so only y below 1280 starts the
					// game.
					tutorial.active = true;
					BGM.Play ();
					started = true;
					StartGame ();
					// Returning stops the tap that starts the game from also counting as a jump in
					// the blocks below.
					return;
				}
			}

			if (Input.GetMouseButtonDown (0)) //click on screen
			{
				//if the player clicks the screen in any place on the left half of the screen
				if (Input.mousePosition.x < (Screen.width / 2)) {
					//if click on bottom 2/3rd of the screen
					if (!(Input.mousePosition.y >= ((Screen.height / 6) * 4)) && (!gameOver && (powerup == 0)))
					{
						// Input is ignored while gameOver is set or while powerup is above zero,
						// so auto-jumps cannot be interrupted by taps.
						tutorial.active = false;

						//if not already mid-jump
						if (!jumping) {
							jumping = true;
							//then we are left and jump left
							StartCoroutine (JumpLeft ());
						}
						else 
						{
							//jump move queueing
							nextMove = 2;
						}
						// Returning stops the right-side block below from running for the same
						// tap.
						return;
					}
				}
			}

			if (Input.GetMouseButtonDown (0)) //click on screen
			{
				//if the player clicks the screen in any place on the right half of the screen
				if (!(Input.mousePosition.x < (Screen.width / 2))) {
					//if click on bottom 2/3rd of the screen
					if (!(Input.mousePosition.y >= ((Screen.height / 6) * 4)) && (!gameOver && (powerup == 0)))
					{
						tutorial.active = false;

						//if not already mid-jump
						if (!jumping) {
							jumping = true;
							StartCoroutine (JumpRight ());
						}
						else
						{
							//jump move queueing
							nextMove = 1;
						}
					}
				}
			}
		}

		public virtual void LateUpdate ()  {
			//if the camera is tracking the player, lerp towards the player
			if (tracking) {
				// Lerp moves a fixed fraction of the remaining gap each frame; with lerpInfluence
				// 5 at 60 fps that is about 5 * 0.0167 = 0.083 of the distance. Tracking is only
				// switched on once CamMove finishes zooming.
				Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, player.transform.position + camDiff, lerpInfluence * Time.deltaTime);
			}
		}

		/// <summary>
		/// A right jump is correct only when the next platform lies more than 2 units further along
		/// x than the current one. Both jump coroutines share this flow, and a change to one must
		/// be mirrored in the other.
		/// </summary>
		public virtual IEnumerator JumpRight () {
			//depending on what side of the screen is clicked, see what platform the player will be moving to
			int nextIndex = playerIsOn + 1;
			int currentIndex = playerIsOn;

			//don't overflow the array size when we are at the last platform
			if ((nextIndex > 30)) {
				nextIndex = 0;
			}
		
			//the 'next platform' being jumped on
			GameObject nextPlatform = platform [nextIndex];
			
			//if it is the first platform not the start platform is previous platform
			if ((currentIndex >= 0)) {
				if (!(nextPlatform.transform.position.x <= (platform [currentIndex].transform.position.x + 2))) {
					correct = true;
				}
				else {
					correct = false;
				}
			}
			else {
				if (!(nextPlatform.transform.position.x <= (startPlatform.transform.position.x + 2))) {
					correct = true;
				}
				else {
					correct = false;
				}
			}

			//audio for jump
			jumpSFX.Play ();

			//all platforms are marked safe again
			ResetPlatform ();

			//rotate the player so they face the next platform
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", 90f, "time", 0.1f, "easetype", iTween.EaseType.linear));
			((Animator)player.GetComponent (typeof(Animator))).Play ("Jump", 0, 0.4f);

			//move the player to the next platform
			var startingPos = player.transform.position;
			// The tween takes 0.1 s, matching the wait below, so the landing check runs once the
			// move has finished.
			iTween.MoveTo (player.gameObject, iTween.Hash ("x", startingPos.x + platformMoveDistance, "time", 0.1f, "easetype", iTween.EaseType.linear));
		
			//spawn another platform so it will move in from right
			SpawnPlatform ();

			//wait for the player to move and then calculate what has happened during the jump
			yield return new WaitForSeconds (0.1f);

			//next cube drops out and destroyed
			StartCoroutine (DropPlatform ());
		
			//if the player was on the correct platform
			if (correct) {
				//player lands on platform
				// The player is snapped onto the platform centre on x and then on z, removing any
				// drift left by the tween.
				player.transform.position = new Vector3 (nextPlatform.transform.position.x, player.transform.position.y, player.transform.position.z);
				player.transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, nextPlatform.transform.position.z);
			
				//player is on platform
				((Player)player.GetComponent (typeof(Player))).onPlatform = true;

				//land particle VFX
				var newlandVFX = (GameObject)Instantiate (landVFX, null, false);
				newlandVFX.transform.position = player.transform.position;
			
				//what the next platform is
				int nextPlatformTest = playerIsOn;
				if ((nextPlatformTest > 30)) {
					nextPlatformTest = 0;
				}
			
				//if there is a gem on the next platform
				if (((Platform)platform [nextPlatformTest].GetComponent (typeof(Platform))).hasGem) {
					((Platform)platform [nextPlatformTest].GetComponent (typeof(Platform))).hasGem = false;
					// Child 1 is the gem, instantiated under the platform after child 0, the
					// colour-change text object.
					Destroy (platform [nextPlatformTest].transform.GetChild (1).gameObject);
					PowerUp ();
				}
			
				//if there is no powerup queued then we can accept a queued move command
				if ((powerup <= 0)) {
					if (nextMove == 0) {
						//if no move queued, stop jump
						jumping = false;
					} else {
						//otherwise do the next jump
						if (nextMove == 1) {
							nextMove = 0;
							//jump right
							StartCoroutine ("JumpRight");
						} else {
							if (nextMove == 2) {
								nextMove = 0;
								//jump left
								StartCoroutine ("JumpLeft");
							}
						}
					}
				} else {
					//reduce powerup countdown
					powerup--;
					nextMove = 0;
					//auto jump
					StartCoroutine (AutoMove ());
				}
			
				//add to score and change the score UI element
				score++;
				// The colour changes at 30, 60, 90 and so on.
				if ((score % 30) == 0) {
					ChangeColour ();
				}
				scoreUI.text = score.ToString (); 
			} else {
				//if it has gone wrong then game over		
				if (!gameOver) {
					gameOver = true;
					// isDeath picks the hazard sequence over the plain fall.
					if (((Player)player.GetComponent (typeof(Player))).isDeath) {
						StartCoroutine (GameOverSpike ());
					} else {
						StartCoroutine (GameOver ());
					}
				}
			}
		}

		/// <summary>
		/// AutoMove picks the same direction that would count as correct in the jump coroutines,
		/// using the x + 2 test.
		/// </summary>
		public virtual IEnumerator AutoMove () {
			//we wait a moment so the player can watch the cube drop
			yield return new WaitForSeconds (0.1f);

			//depending on where the next platform is, see what platform the player will be moving to
			int nextIndex = playerIsOn + 1;
			int currentIndex = playerIsOn;

			//don't overflow array size when at platform array size
			if ((nextIndex > 30)) {
				nextIndex = 0;
			}

			//the 'next platform' being jumped on
			GameObject nextPlatform = platform [nextIndex];

			//if the power up was just used up then the auto moving ends after this jump
			if (powerup == 0) {
			    delay = 1;	
			}

			//if the next platform is over the previous platform
			if ((nextPlatform.transform.position.x <= (platform [currentIndex].transform.position.x + 2))) {
				//move left
				StartCoroutine ("JumpLeft");
			}
			else {
				//move right
				StartCoroutine ("JumpRight");
			}
		}

		/// <summary>
		/// A gem gives 15 automatic jumps; each landing during the power-up takes one off.
		/// </summary>
		public virtual void PowerUp () {
			//powerup is 15 - each move is a turn
			powerup = 15;
		
			//spawns the trail at the right place
			var newtrail = (GameObject)Instantiate (trails, trailSpawn.transform, false);
			// The newest trail is kept so that it can be detached from the player when the
			// power-up ends.
			lastTrail = newtrail;
			newtrail.transform.position = trailSpawn.transform.position;
		}

		/// <summary>
		/// The left-jump twin of JumpRight: here the jump is correct only when the next platform is
		/// not more than 2 units further along x, meaning it lies along z.
		/// </summary>
		public virtual IEnumerator JumpLeft () {
			//depending on what side of the screen is clicked, see what platform the player will be moving to
			int nextIndex = playerIsOn + 1;
			int currentIndex = playerIsOn;

			//don't overflow the array size when we are at the last platform
			if ((nextIndex > 30)) {
				nextIndex = 0;
			}

			//the 'next platform' being jumped on
			GameObject nextPlatform = platform [nextIndex];

			//if it is the first platform not the start platform is previous platform
			if ((currentIndex >= 0)) {
				if (!(nextPlatform.transform.position.x <= (platform [currentIndex].transform.position.x + 2))) {
					correct = false;
				}
				else {
					correct = true;
				}
			}
			else {
				if (!(nextPlatform.transform.position.x <= (startPlatform.transform.position.x + 2))) {
					correct = false;
				}
				else {
					correct = true;
				}
			}

			//audio for jump
			jumpSFX.Play ();

			//all platforms are marked safe again
			ResetPlatform ();

			//rotate the player so they face the next platform
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", 0f, "time", 0.1f, "easetype", iTween.EaseType.linear));
			((Animator)player.GetComponent (typeof(Animator))).Play ("Jump", 0, 0.4f);

			//move the player to the next platform
			var startingPos = player.transform.position;
			// Left jumps move along z, while right jumps move along x.
			iTween.MoveTo (player.gameObject, iTween.Hash ("z", startingPos.z + platformMoveDistance, "time", 0.1f, "easetype", iTween.EaseType.linear));
		
			//spawn another platform
			SpawnPlatform ();

			//wait for the player to move and then calculate what has happened during the jump
			yield return new WaitForSeconds (0.1f);

			//next cube drops out and destroyed
			StartCoroutine (DropPlatform ());

			//if the player was on the correct platform
			if (correct) {
				//player lands on platform
				player.transform.position = new Vector3 (nextPlatform.transform.position.x, player.transform.position.y, player.transform.position.z);
				player.transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, nextPlatform.transform.position.z);
			
				//player is on platform
				((Player)player.GetComponent (typeof(Player))).onPlatform = true;

				//land particle VFX
				var newlandVFX = (GameObject)Instantiate (landVFX, null, false);
				newlandVFX.transform.position = player.transform.position;
			
				//what the next platform is
				int nextPlatformTest = playerIsOn;
				if ((nextPlatformTest > 30)) {
					nextPlatformTest = 0;
				}
			
				//if there is a gem on the next platform
				if (((Platform)platform [nextPlatformTest].GetComponent (typeof(Platform))).hasGem) {
					((Platform)platform [nextPlatformTest].GetComponent (typeof(Platform))).hasGem = false;
					Destroy (platform [nextPlatformTest].transform.GetChild (1).gameObject);
					PowerUp ();
				}
			
				//if there is no powerup queued then we can accept a queued move command
				if ((powerup <= 0)) {
					if (nextMove == 0) {
						//if no move queued, stop jump
						jumping = false;
					} else {
						//otherwise do the next jump
						if (nextMove == 1) {
							nextMove = 0;
							//jump right
							StartCoroutine ("JumpRight");
						} else {
							if (nextMove == 2) {
								nextMove = 0;
								//jump left
								StartCoroutine ("JumpLeft");
							}
						}
					}
				} else {
					//reduce powerup countdown
					powerup--;
					nextMove = 0;
					//auto jump
					StartCoroutine (AutoMove ());
				}
			
				//add to score and change the score UI element
				score++;
				if ((score % 30) == 0) {
					ChangeColour ();
				}
				scoreUI.text = score.ToString (); 
			} else {
				//if it has gone wrong then game over		
				if (!gameOver) {
					gameOver = true;
					if (((Player)player.GetComponent (typeof(Player))).isDeath) {
						StartCoroutine (GameOverSpike ());
					} else {
						StartCoroutine (GameOver ());
					}
				}
			}
		}

		//mark all the platforms as safe again
		public virtual void ResetPlatform ()  {
			foreach (Transform platform in platformParent.transform) {
				((Platform)platform.GetComponent (typeof(Platform))).safe = true;
			}
		}


	
		public virtual void OnTriggerEnter2D (Collider2D other) {
		}

		public virtual void OnCollisionEnter2D (Collision2D coll) {
		}

		/// <summary>
		/// Each jump shortens the sinking time by timeToDieDrop, down to minTimeToDie. For example,
		/// with a start of 3, a drop of 0.1 and a minimum of 1, the twentieth jump reaches the
		/// floor of 1 s.
		/// </summary>
		public virtual IEnumerator DropPlatform () {
			//dropping platform 'behind' the player we already know if they got on it or not for jumping so can be dropped now

			startTimeToDie = startTimeToDie - timeToDieDrop;
			if (startTimeToDie < minTimeToDie) {
				startTimeToDie = minTimeToDie;
			}
			timeToDie = startTimeToDie;
		
			//count down the auto move delay
			if (delay > 0) {
				delay--;	
			}
		
			//when the power up has run out
			if ((delay == 0)) {
				delay = -1;
				//reset time for platform
				timeToDie = 2;
			
				//normal game speed
				Time.timeScale = 1;
			
				//detach the trail from the player
				lastTrail.transform.parent = null;
			}
		
			//start platform or not
			if ((playerIsOn >= 0)) {
				fallingPlatForm = platform [playerIsOn];
			} else {
				fallingPlatForm = startPlatform;
			}
		
			//we have jumped so next platform becomes current 
			playerIsOn++;
		
			//don't overflow the array
			if ((playerIsOn > 30)) {
				playerIsOn = 0;
			}
		
			var droppingPlatform = fallingPlatForm;
			// The platform first sinks 1.5 units over timeToDie, giving the warning period before
			// it falls away.
			iTween.MoveTo (droppingPlatform, iTween.Hash ("y", droppingPlatform.transform.position.y - 1.5f, "time", timeToDie, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds (timeToDie);
		
			//if platform they were just on was not safe, then game over
			if (!(((Platform)droppingPlatform.GetComponent (typeof(Platform))).safe) && !gameOver) {
				gameOver = true;
				StartCoroutine (GameOverFall ());
			}
		
			//then drop out and destroy it
			iTween.MoveTo (droppingPlatform, iTween.Hash ("y", droppingPlatform.transform.position.y - 15, "time", 0.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds (0.5f);
		
			//turn it off and put it on top of the stack ready to spawn
			if ((droppingPlatform.tag == "Platform")) {
				droppingPlatform.transform.GetChild (0).gameObject.active = false;
				// Moving the platform to the end of the parent keeps the child order in step with
				// reuse. The colour text is cleared first, so a reused platform does not show it.
				droppingPlatform.transform.SetSiblingIndex (31);
			}
		}

		public virtual void StartGame () {
			scoreUI.gameObject.active = true;

			//animate the player to stop breathing
			((Animator)player.GetComponent (typeof(Animator))).Play ("Jump", 0, 0);
		
			//turn off tap to play UI
			tapToPlayText.active = false;
			logo.active = false;

			//move the camera up the screen so it looks like its going up
			iTween.MoveTo (Camera.main.gameObject, iTween.Hash ("y", 14, "time", 0.7f, "easetype", iTween.EaseType.linear));
			// The camera rises and zooms out together; CamMove then starts tracking once the zoom
			// ends.
			StartCoroutine (CamMove ());

			//rotate the player to face across the screen
			PlayerTurn ();
		
			//spawn the first platforms
			StartCoroutine (StartSpawn ());
		}

		public virtual void PlayerTurn () {
			//rotate the player to face across the screen
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", 90f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		}

		public virtual IEnumerator CamMove () {
			// The camera zooms out until orthographicSize reaches 20; the speed depends on
			// camSpeed and frame time.
			while ((Camera.main.orthographicSize < 20)) {
				Camera.main.orthographicSize += camSpeed * Time.deltaTime;
				yield return null;
			}
		
			// The offset is taken only after the zoom ends, so tracking keeps the final framing.
			camDiff = Camera.main.transform.position - player.transform.position;
			tracking = true;
		}

		public virtual IEnumerator StartSpawn () {
			//moves starting platform 1 more cube across so that the player can start jumping
			platformSpawn.transform.position = new Vector3 (((platformSpawn.transform.position.x + platformMoveDistance)), platformSpawn.transform.position.y, platformSpawn.transform.position.z);
			GameObject newPlatform = platform [nextPlatform];
			newPlatform.transform.position = platformSpawn.transform.position;
			((Platform)newPlatform.GetComponent (typeof(Platform))).MoveIn ();
			nextPlatform++;
		
			//don't overflow the array size
			if ((nextPlatform > 30)) {
				nextPlatform = 0;
			}
		
			//spawns the next few cubes after the start one
			int i = 0;
			// Six more platforms are spawned 0.1 s apart, so seven lie ahead of the player at the
			// start; each later jump spawns one more.
			while ((i < 6)) {
				yield return new WaitForSeconds (0.1f);
				SpawnPlatform ();
				i++;
			}
		}

		public virtual void SpawnPlatform () {
			//count down to the next gem and count spawned platforms
			collectibleCountdown--;
			// spawned starts at 1, set in the constructor, so the first colour-change platform is
			// the 29th spawned. After the reset to 0 it comes every 30th.
			spawned++;
		
			//on the 30th spawned cube the platform should change colours
			if ((spawned == 30)) {
				colourChangePlatform = true;
				spawned = 0;
			}
		
			//bad counter to randomly know when to spawn a bad plinth
			waitForBad--;
			if ((waitForBad == 0)) {
				badSpawn = true;
				// Random.Range with ints excludes the upper bound, so the gap is badRangeSmall to
				// badRangeBig - 1 platforms.
				waitForBad = Random.Range (badRangeSmall, badRangeBig);
			}
			// This gives 0 or 1, a coin flip between the x and z directions.
			int rand = Random.Range (0, 2);
		
			//depending on random number generator, check what way the platform will spawn from
			if ((rand == 0)) {
				//spawn it from the right
				platformSpawn.transform.position = new Vector3 ((platformSpawn.transform.position.x + platformMoveDistance), platformSpawn.transform.position.y, platformSpawn.transform.position.z);
			} else {
				//spawn from back so that it comes towards screen
				platformSpawn.transform.position = new Vector3 (platformSpawn.transform.position.x, platformSpawn.transform.position.y, (platformSpawn.transform.position.z + platformMoveDistance));
			}
		
			//spawn a new plinth
			GameObject newPlatform = platform [nextPlatform];
			((Platform)newPlatform.GetComponent (typeof(Platform))).safe = true;
			newPlatform.transform.position = platformSpawn.transform.position;
			((Platform)newPlatform.GetComponent (typeof(Platform))).MoveIn ();
			nextPlatform++;
		
			if ((nextPlatform > 30)) {
				nextPlatform = 0;
			}
		
			//if this is a spawn for a colour change platform, turn on the text
			if (colourChangePlatform) {
				newPlatform.transform.GetChild (0).gameObject.active = true;
				colourChangePlatform = false;
			}
		
			//spawning a gem platform
			if ((collectibleCountdown == 0)) {
				// The next gem comes between collectibleMin and collectibleMax - 1 spawns later;
				// the first one comes after 15 to 69 spawns.
				collectibleCountdown = Random.Range (collectibleMin, collectibleMax);
				Instantiate (gem, newPlatform.transform, false);
				((Platform)newPlatform.GetComponent (typeof(Platform))).hasGem = true;
			}
		
			//spawning a bad plinth
			if (badSpawn) {
				badSpawn = false;
			
				//if the direction is from the right or back
				if ((rand == 0)) {
					//spawn it from the right
					GameObject newDeathPlatform = deathPlatform [nextDeathPlatform];

					nextDeathPlatform++;
					// The hazard pool has 8 slots and wraps at 8, unlike the 31-slot platform
					// pool.
					if ((nextDeathPlatform >= 8)) {
						nextDeathPlatform = 0;
					}
					newDeathPlatform.transform.position = platformSpawn.transform.position;
					newDeathPlatform.transform.position = new Vector3 ((newDeathPlatform.transform.position.x - platformMoveDistance), newDeathPlatform.transform.position.y, newDeathPlatform.transform.position.z);
					newDeathPlatform.transform.position = new Vector3 (newDeathPlatform.transform.position.x, newDeathPlatform.transform.position.y, (newDeathPlatform.transform.position.z + platformMoveDistance));
					((Platform)newDeathPlatform.GetComponent (typeof(Platform))).MoveIn ();
				}
			
				//spawn back so it comes from back
					else {
					GameObject newDeathPlatform = deathPlatform [nextDeathPlatform];
					nextDeathPlatform++;
					if ((nextDeathPlatform >= 8)) {
						nextDeathPlatform = 0;
					}
					newDeathPlatform.transform.position = platformSpawn.transform.position;
					newDeathPlatform.transform.position = new Vector3 ((newDeathPlatform.transform.position.x + platformMoveDistance), newDeathPlatform.transform.position.y, newDeathPlatform.transform.position.z);
					newDeathPlatform.transform.position = new Vector3 (newDeathPlatform.transform.position.x, newDeathPlatform.transform.position.y, (newDeathPlatform.transform.position.z - platformMoveDistance));
					((Platform)newDeathPlatform.GetComponent (typeof(Platform))).MoveIn ();
				}
			}
		}



		public virtual IEnumerator GameOver () {
			//stop music and play fail sound
			BGM.Stop ();
			failSFX.Play ();

			//player falls over
			((Animator)player.GetComponent (typeof(Animator))).Play ("Falling", 0, 0);
			iTween.MoveTo (player.gameObject, iTween.Hash ("y", player.transform.position.y - 30, "time", 1.5f, "easetype", iTween.EaseType.easeInSine));

			//tilt player down and stop it being tracked so that we can see the fall (untill the player would be off the screen)
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", -200, "time", 1, "easetype", iTween.EaseType.easeInSine));
			iTween.RotateTo (player.gameObject, iTween.Hash ("x", -50, "time", 1, "easetype", iTween.EaseType.easeInSine));
			tracking = false;
			// Results appears after 1 s, while the 1.5 s fall tween is still playing.
			yield return new WaitForSeconds (1);
			Results ();
		}

		public virtual IEnumerator GameOverSpike () {
			//create explosion vfx for spikes
			var newVFX = (GameObject)Instantiate (impactVFX, null, false);
			newVFX.transform.position = player.transform.position;

			//stop music and play fail sound
			BGM.Stop ();
			failSFX.Play ();
		
			//player goes forward (death by plinth)
			iTween.MoveTo (player.gameObject, iTween.Hash ("position", new Vector3 (player.transform.position.x, player.transform.position.y + 5, player.transform.position.z - 5), "time", 0.4f, "easetype", iTween.EaseType.easeOutSine));

			//player spins instead of falls
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", -400, "time", 1, "easetype", iTween.EaseType.easeInSine));
			iTween.RotateTo (player.gameObject, iTween.Hash ("x", -150, "time", 1, "easetype", iTween.EaseType.easeInSine));
			// Stopping tracking lets the player leave the view instead of the camera following
			// them down.
			tracking = false;

			//animation time
			yield return new WaitForSeconds (0.4f);
		
			//then fall
			iTween.MoveTo (player.gameObject, iTween.Hash ("position", new Vector3 (player.transform.position.x, player.transform.position.y - 50, player.transform.position.z - 3), "time", 2, "easetype", iTween.EaseType.easeInOutSine));
			yield return new WaitForSeconds (1);
			Results ();
		}

		public virtual IEnumerator GameOverFall () {
			//platform the player is standing on
			var currentPlatform = ((Player)player.GetComponent (typeof(Player))).currentlyOn;
		
			//stop music and play fail sound
			BGM.Stop ();
			failSFX.Play ();

			//falling animation
			((Animator)player.GetComponent (typeof(Animator))).Play ("Falling", 0, 0);

			//falling and tilt
			iTween.MoveTo (player.gameObject, iTween.Hash ("y", player.transform.position.y - 30, "time", 1.5f, "easetype", iTween.EaseType.easeInSine));
			iTween.MoveTo (currentPlatform.gameObject, iTween.Hash ("y", currentPlatform.transform.position.y - 30, "time", 1.5f, "easetype", iTween.EaseType.easeInSine));
			iTween.RotateTo (player.gameObject, iTween.Hash ("y", -200, "time", 1, "easetype", iTween.EaseType.easeInSine));
			iTween.RotateTo (player.gameObject, iTween.Hash ("x", -50, "time", 1, "easetype", iTween.EaseType.easeInSine));
			tracking = false;

			//animation time
			yield return new WaitForSeconds (1);

			//results
			Results ();
		}

		public virtual void Results () {
			//results are shown
			resultsUI.active = true;
		
			//if user got high score then we show it, otherwise we show the results
			if (score > bestScore) {
				bestScore = score;
				bestUI.active = true;
			
				//go tnew score as best score on display
				((Text)bestNumberUI.GetComponent (typeof(Text))).text = score.ToString ();
				PlayerPrefs.SetInt ("bestScore", bestScore);
				// Only a new best is written, and it is saved at once.
				PlayerPrefs.Save ();
			} else {
				notBestUI.active = true;
			
				//show the score
				((Text)notBestTopUI.GetComponent (typeof(Text))).text = score.ToString ();
				((Text)notBestBottomUI.GetComponent (typeof(Text))).text = "BEST: " + bestScore;
			}
		}

		public virtual void Restart () {
			//reload the playing scene to play again
			Application.LoadLevel (Application.loadedLevel);
		}

		public virtual void ChangeColour () {
			//add another colour
			plinthColour++;
			//don't overflow the array
			if ((plinthColour > 4)) {
				plinthColour = 0;
			}
		
			//all plinths use the new colour
			//camera background changes too
			((CamColour)Camera.main.gameObject.GetComponent (typeof(CamColour))).ChangeColour ();
		
			//change colour for all the regular plinths
			foreach (Transform platform in platformParent.transform) {
				((PlinthColour)platform.GetComponent (typeof(PlinthColour))).SetColour ();
			}
		
			//death plinths
			foreach (Transform platform in platformParentDeath.transform) {
				((PlinthColour)platform.GetComponent (typeof(PlinthColour))).SetColour ();
			}
		}

		public virtual void AudioToggle () {
			//if audio is muted then unmute it otherwise mute it
			if (AudioListener.pause) {
				AudioListener.pause = false;
				mute = 0;
				PlayerPrefs.SetInt ("mute", 0);
				PlayerPrefs.Save ();
			} else {
				AudioListener.pause = true;
				mute = 1;
				PlayerPrefs.SetInt ("mute", 1);
				PlayerPrefs.Save ();
			}
		}
}
