using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayerActions : MonoBehaviour
{
	// Components
	private Transform transform;
	private PlayerController playerManager;
	private ThirdPersonController playerMovement;
	/// <summary>
	/// Has to be assigned from outside, because ActivateWhiteFade forwards to it.
	/// </summary>
	[HideInInspector]public MenuControllerPlay playerUI;

	[Header("General")]
	public GameObject playerHolder;	// Holder object for board and skin
	public GameObject meshGo;		// Mesh holder
	public GameObject[] effectGo;	// Effects that appear as a result of the actions

	[Header("Death effect")]
	public GameObject deathGo;
	public ParticleSystem[] deathPartSys;
	private SunShafts sunShafts;

	[Header("Checkpoint")]
	public float checkpointExitSpeed;
	[HideInInspector]public int currentCheckpointID;
	public Transform currentCheckpoint;

	[Header("Trail effect")]
	public Material handTrailMaterial;
	public float trailFadeSpeed;
	public Color trailOriginColor;
	private bool trailsActive;						// Is the trail supposed to be active or fading out

	[Header("Death trigger")]
	private bool canDie = true;						// Has the character been dead for long enough
	private float dtTimer = 0;						// Time passed without the death trigger timer being reset
	/// <summary>
	/// Death follows when ResetDeathTriggerTimer is not called for this many seconds.
	/// </summary>
	private float dtTimerMax = 0.5f;				// Maximum time with no reset before death trigger is activated

	

	// Color variables
	private Color trailColor = Color.white;			// Currently set trail color


	void Start ()
	{
		SaveReferences();

		TrailInit();
	}
	

	void Update ()
	{
		ToggleControl();

		DeathTriggerSystem();
	}

	void OnDestroy ()
	{
		TrailReset();
	}


	private void SaveReferences ()
	{
		playerManager = GameController.instance.GetPlayerController();

		transform = GetComponent<Transform>();

		playerMovement = GetComponent<ThirdPersonController>();

		sunShafts = Camera.main.GetComponent<SunShafts>();
	}

	#region Checkpoint system

	public void PlayerDeath()
	{
		StartCoroutine(DeathEffect());

		// Audio effects
		transform.GetComponent<AudioController>().DeathSound();		// Play death sound
		transform.GetComponent<ThirdPersonController>().SetSpeed(0f);
	}

	/// <summary>
	/// canDie is cleared first so the idle timer cannot set off a second death while dying or
	/// respawning.
	/// </summary>
	IEnumerator DeathEffect ()
	{
		canDie = false;
		// Dying hides the mesh and turns off the movement script for 1.5 s before moving to the
		// checkpoint.
		playerMovement.PauseBoost(false);

		deathGo.SetActive(true);
		sunShafts.enabled = true;

		foreach (ParticleSystem part in deathPartSys) 
		{
			part.Play ();
		}

		playerMovement.enabled = false;

		meshGo.SetActive(false);

		yield return new WaitForSeconds(1.5f);

		deathGo.SetActive(false);
		sunShafts.enabled = false;

		PlayerReset();
	}

	public void PlayerReset ()
	{
		StartCoroutine(ResetEffect());
	}

	/// <summary>
	/// Puts the body and meshX at the checkpoint's rotation. After one second it gives forward
	/// speed, turns movement back on and allows death again.
	/// </summary>
	IEnumerator ResetEffect ()
	{
		// Move character and reset rotations
		transform.position = currentCheckpoint.position;
		transform.rotation = currentCheckpoint.rotation;
		GetComponent<ThirdPersonController>().meshX.transform.rotation = currentCheckpoint.rotation;

		yield return new WaitForSeconds(1f);

		GetComponent<ThirdPersonController>().SetSpeed(new Vector3(0f, 0f, checkpointExitSpeed));

		playerMovement.enabled = true;

		meshGo.SetActive(true);

		canDie = true;
	}

	#endregion

	#region Death Trigger

	// Check if player has not moved for a set amount of seconds
	private void DeathTriggerSystem ()
	{
		// While canDie is false the timer is not reset, so any time left over counts after
		// respawn.
		if(canDie)	// If player has been dead for some time
		{
			dtTimer += Time.deltaTime;

			if(dtTimer >= dtTimerMax)
			{
				dtTimer = 0;

				PlayerDeath();
			}

		}
	}

	public void ResetDeathTriggerTimer ()
	{
		dtTimer = 0;
	}

	#endregion

	#region Trail

	private void TrailInit ()
	{
		trailColor = trailOriginColor;
		handTrailMaterial.SetColor("_TintColor", trailOriginColor);
	}

	/// <summary>
	/// The material is a shared asset, so it gets back its starting color when this object is
	/// destroyed.
	/// </summary>
	private void TrailReset ()
	{
		handTrailMaterial.SetColor("_TintColor", trailOriginColor);
	}

	// Update trail material shader state
	private void ToggleControl ()
	{
		// Check if active trail
		if(playerMovement.GetGrounded() == false && trailsActive == false)
		{
			trailsActive = true;
		}
		else if(playerMovement.GetGrounded() == true && trailsActive == true)
		{
			trailsActive = false;
		}

		// Update color
		float tempColor = 0f;
		if(trailsActive)
			tempColor = Mathf.Clamp01(trailColor.a + trailFadeSpeed * Time.deltaTime);
		else
			tempColor = Mathf.Clamp01(trailColor.a - trailFadeSpeed * Time.deltaTime);

		if(tempColor != trailColor.a)
		{
			trailColor.a = tempColor;
			handTrailMaterial.SetColor("_TintColor", trailColor);
		}
	}

	#endregion

	#region White fade

	public void ActivateWhiteFade ()
	{
		playerUI.ActivateWhiteFade();
	}

	#endregion
}
