using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//lets the player drift on a specific track for an amount of time and tracks it with a timer
public class DriftTracker : MonoBehaviour {

	bool drifting;
	bool trigger = true;
	Collider player;
	float timer;
	public float MaxDriftTime;
	public Transform ToTransform;
	ThirdPersonController script;
	TutorialController TutContScript;

	private void Start()
	{
		TutContScript = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
		Debug.Log("this script started");
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the player's first entry starts the timer loop; later entries and other colliders
		// are ignored.
		if (player || !other.GetComponent<ThirdPersonController>()) return;
        //gets playercontroller script and starts drift timer when player triggers
		player = other;
		script = player.GetComponent<ThirdPersonController>();
		Debug.Log("player triggered");
		StartCoroutine(DriftTimer());
		TutContScript.ShowWindow2();
		TutContScript.PauseGame();
	}

    //loop that checks if the player is drifting after a specific amount of time and text updates timer
	public IEnumerator DriftTimer()
	{

		while (true)
		{
			if (trigger)
			{

				drifting = script.Drifting;

				if (drifting)
				{
					// One drift step counts as 0.1 s, matching the 0.1 s wait below. The label
					// assumes a 10 s target whatever MaxDriftTime is set to.
					timer = timer + 0.1f;
					TutContScript.SetText(timer.ToString("0.0") + "s / 10.0s");
				}

				// Once the target is reached, trigger stays false for good, so the loop only
				// idles.
				if (timer >= MaxDriftTime)
				{
					trigger = false;
					StartCoroutine(SpawnTimer());
					TutContScript.SetText("Great!");
                    StopCoroutine(DriftTimer());
				}

			}
			yield return new WaitForSeconds(0.1f);
		}
	}

    //after the player travesed a certain amount of time, the player is teleported to the next stage
	public IEnumerator SpawnTimer()
	{
		yield return new WaitForSeconds(2f);

		// Speed and drift are cleared before the teleport so the car does not carry momentum into
		// the next stage.
		script.SetSpeed(0f);
		script.SetSpeedX(0f);
		script.SetDrifting(false);

		TutContScript.SetText(null);

		//reset player position to initial one
		player.transform.rotation = ToTransform.rotation;
		player.transform.position = ToTransform.position;
	}
}
