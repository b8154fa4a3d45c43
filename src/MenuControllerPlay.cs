using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD for one tracked player: boost, scores, speed, race timer, countdown, pause overlay,
/// highscore entry, speed warp and white fade.
/// </summary>
public class MenuControllerPlay : MenuControllerBase
{
	public Menu pauseMenu;					// Pause menu that is displayed when pausing the game
	public Menu[] endMenu;					// All Menu objects that relate to end stage
	public Image fade;						// Background dimming image
	public Image boostMeterFill;			// Image with varying fill amount that displays the amount of boost left
	public Text totalScoreText;				// Text for displaying players accumulated score total
	public Text tempScoreText;				// Text for displaying the player's temporary score
	public Image minimapImage;				// Image of the player
	public Text speedMeterText;				// Speedmeter that displays the player's current speed

	public float fadeSpeed;					// Speed of fading in/out
	public Text timer;						// Timer on screen

	[Header("Game end loop")]
	public Menu highscoreEnter;				// Highscore enter screen
	public Menu highscoreDisplay;			// Highscore display screen
	public TextEditField textField;			// Text fields for entering highscore information
	public Text nameInput;					// Name to be shown in the highscore screen

	[Header("Game start loop")]
	public GameObject countdownObj;			// Reference to the starting countdown gameObject

	[Header("Speed warp effect")]
	public Material boostEffectMaterial;	// Speed warp screen effect material
	/// <summary>
	/// x is the speed at which the warp effect starts, y the speed at which it reaches full
	/// strength.
	/// </summary>
	public Vector2 boostEffectMinMaxValues;

	private float boostEffectLastValue;		// Latest value of the speed warp effect, used for change detection

	private Canvas canvas;					// Reference to Canvas component
	private int targetPlayer;				// Player to track onscreen
	private PlayerController playerController;
	private ThirdPersonController player;
	private int currentTotalScore;			// Last displayed score
	private int currentTempScore;			// Last displayed score
	private Color fadeColor = new Color(0f,0f,0f,0f);	// Color of the background dimmer
	private float currentBoostFill = 1f;	// Amount of boost left in percentage
	private int currentSpeed;				// Last displayed speed

	private bool confirmPressed;			// Confirmation key pressed

	private float _currentTime;				// Currently displayed time
	private bool _timerActive;				// Timer running

	[Header("White fade")]
	public Image whiteFade;
	public float whiteFadeOffset;
	private bool whiteFadeActive;
	private Transform whiteFadeTarget;
	private float whiteFadeMaxDistance;


	#region Initialization functions channeled through GameController

	// Activate GUI to be used in game
	public void Activate (int targetIndex)
	{
		canvas = GetComponent<Canvas>();
		playerController = GameController.instance.GetPlayerController();

		// With the canvas one unit in front of the camera, scene geometry is less likely to draw
		// over the HUD.
		canvas.planeDistance = 1f;		// Reset plane distance for cases where it was set in the editor to a wrong setting

		targetPlayer = targetIndex;
		player = playerController.GetPlayerMovement(targetIndex);
					
		// Needs player set first, because the countdown pauses that character.
		StartCoroutine(GameStartUI());	// Update UI when starting new game
	}

	protected override void Start ()
	{
		base.Start();

		SpeedWarpInit();
	}

	#endregion

	/// <summary>
	/// Driven by unscaled time, so the pause menu still works while time is stopped.
	/// </summary>
	protected override void TimeScaleIndependentUpdate ()
	{
		base.TimeScaleIndependentUpdate();

		UpdateTime();

		// Stays null until Activate runs, so HUD values are not read before a player exists.
		if(player)			// Gameplay active
		{
			UpdateBoostMeter();
			UpdateTempScore();
			UpdateTotalScore();
			UpdateSpeedMeter();
			SpeedWarp();
			UpdateTimer();

			WhiteFadeControl();
		}
		 
		#region Gameplay pausing

		// Only the transition is handled in each direction, so the menu is added or closed once
		// and not every frame.
		if(GameController.instance.isPaused == true && currentMenu != pauseMenu)	// Game is paused, but not showing the UI
		{
			AddMenu(pauseMenu);

			SetFade(0.8f);
			menuControlsActive = true;
			
		}
		else if(GameController.instance.isPaused == false && currentMenu == pauseMenu)	// Game is not paused, but showing pause menu
		{
			CloseMenu(null);
			SetFade(0f);
			menuControlsActive = false;
		}

		#endregion
	}

	void OnDestroy ()
	{
		SpeedWarpReset();

		WhiteFadeReset();
	}

	private void UpdateTime ()
	{
		// Only advances after "Go!" and stops at the end screen, so the recorded race time leaves
		// out the countdown, pauses and highscore entry.
		if(_timerActive && !GameController.instance.isPaused)
		{
			_currentTime += _deltaTime;
		}
	}

	private void UpdateBoostMeter ()
	{
		// Ratio 0-1 for the fill image, e.g. 25 boost of a max of 100 gives 0.25.
		float amount = player.GetBoost()/player.maxBoostAmount;	// Get current amount of boost left

		// Writes to the UI only when the value changed, to avoid rebuilding the image every frame.
		if(amount != currentBoostFill)		// If boost amount has changed
		{
			currentBoostFill = amount;
			boostMeterFill.fillAmount = amount;
		}
	}

	private void UpdateTempScore ()
	{
		tempScoreText.text = player.GetTempHolderPoints().ToString();
	}

	private void UpdateTotalScore ()
	{
		totalScoreText.text = player.GetPoints().ToString();
	}

	private void UpdateSpeedMeter ()
	{
		int playerSpeed = player.GetSpeed();		// Get current player speed

		if(playerSpeed != currentSpeed)
		{
			currentSpeed = playerSpeed;
			speedMeterText.text = playerSpeed.ToString() + " km/h";
		}
	}

	/// <summary>
	/// Alpha of the black dimmer, 0 clear to 1 opaque, e.g. 0.8 behind menus.
	/// </summary>
	public void SetFade (float amount)
	{
		if(fadeColor.a != amount)
		{
			fadeColor.a = amount;
			fade.color = fadeColor;
		}
	}

	#region End effect / type-in

	// Function for use by highscore input field
	public void ConfirmPressed ()
	{
		confirmPressed = true;
	}

	/// <summary>
	/// Holds the player for three one-second counts, then frees movement and starts the timer
	/// together with "Go!".
	/// </summary>
	public IEnumerator GameStartUI ()
	{
		_timerActive = false;

		countdownObj.SetActive(true);
		Text countdown = countdownObj.GetComponent<Text>();

		player.Paused = true;		// Pause character movement

		// First count
		countdown.text = "3";
		yield return new WaitForSeconds(1f);

		// Second count
		countdown.text = "2";
		yield return new WaitForSeconds(1f);

		// Third count
		countdown.text = "1";
		yield return new WaitForSeconds(1f);

		// Final
		player.Paused = false;
		countdown.text = "Go!";
		_timerActive = true;

		// Remove UI after short pause
		yield return new WaitForSeconds(1.5f);
		countdownObj.SetActive(false);
	}

	/// <summary>
	/// Blocks pausing while the highscore screens run, so the pause menu cannot stack on them. Uses
	/// the final points and the timer value frozen at the start.
	/// </summary>
	public IEnumerator GameEndUI ()
	{
		_timerActive = false;

		GameController.instance.canPause = false;
		menuMasterControlsActive = true;
		AddMenu(highscoreEnter);
		textField.active = true;
		SetFade(0.8f);

		int scorePos = 0;


		player.Paused = true;		// Pause character movement
		yield return StartCoroutine(WaitForInput());		// Wait for enter  input

		textField.active = false;
		
		scorePos = GameController.instance.SetHighscore(nameInput.text, player.GetPoints(), _currentTime);

		SwitchMenu(highscoreDisplay);
		highscoreDisplay.GetComponent<ScoreLoader>().UpdateScoreboard(scorePos);		// Update scoreboard and display highscore place


		
		// Short delay so the confirm press that closed name entry does not skip the scoreboard at
		// once.
		yield return new WaitForSeconds(1f);

		yield return StartCoroutine(WaitForInput());		// Wait for enter input

		GameController.instance.canPause = true;

		// Waits one frame before leaving the scene.
		yield return null;
		GameController.instance.ChangeLevel("menu_main");
	}

	// Wait for confirmation keypress
	IEnumerator WaitForInput ()
	{
		// Clears the flag on use so one press confirms only one wait.
		while(true)
		{
			if(confirmPressed)
			{
				confirmPressed = false;
				break;
			}

			yield return null;
		}
	}



	#endregion

	#region Speed warp effect

	// Set initial values for the speed warp effect ( to avoid popping )
	private void SpeedWarpInit ()
	{
		boostEffectMaterial.SetFloat("_AlphaScale", 0f);
	}

	// Update speed warp effect amount based on player speed from min-max speeds
	private void SpeedWarp ()
	{
		// InverseLerp clamps to 0-1, e.g. min 20, max 60, speed 40 gives 0.5. Below min gives 0.
		float value = Mathf.InverseLerp(boostEffectMinMaxValues.x, boostEffectMinMaxValues.y, playerController.GetPlayerMovement(targetPlayer).GetSpeed());		// Get speed warp amount according to the tracked player's speed

		if(value != boostEffectLastValue)
		{
			boostEffectLastValue = value;
			boostEffectMaterial.SetFloat("_AlphaScale", value);
		}		
	}

	// Disabel speed warp screen effect
	private void SpeedWarpReset ()
	{
		// The material is a shared asset, so its alpha is put back on destroy or the warp would
		// stay visible.
		boostEffectMaterial.SetFloat("_AlphaScale", 0f);

	}

	#endregion

	#region Timer

	private void UpdateTimer ()
	{
		timer.text = GameController.FormatTime(_currentTime);
	}

	#endregion

	#region White fade

	/// <summary>
	/// The distance at activation counts as fully transparent. Fading ends when the player is
	/// within whiteFadeOffset of the target.
	/// </summary>
	public void ActivateWhiteFade ()
	{
		whiteFadeActive = true;
		whiteFadeTarget = GameObject.FindWithTag("WhiteFadeTarget").transform;
		whiteFadeMaxDistance =  Vector3.Distance(player.mesh.transform.position, whiteFadeTarget.position);
	}

	// Use distance from target objct as a 0-1 amount for fading out
	private void WhiteFadeControl ()
	{
		if(whiteFadeActive)
		{
			float distance = Vector3.Distance(player.mesh.transform.position, whiteFadeTarget.position);

			// Closer means whiter, e.g. offset 5, max 105, distance 55 gives 0.5.
			float amount = 1f - Mathf.InverseLerp(whiteFadeOffset, whiteFadeMaxDistance, distance);

			Color color = whiteFade.color;
			color = new Color(color.r, color.g, color.b, amount);
			whiteFade.color = color;

			// When target has been reached, disable fade
			if(Mathf.Approximately(amount, 1f))
			{
				whiteFadeActive = false;
			}
		}
	}

	private void WhiteFadeReset ()
	{
		whiteFade.color = new Color(whiteFade.color.r, whiteFade.color.g, whiteFade.color.b, 0f);
	}

	#endregion

	
}
