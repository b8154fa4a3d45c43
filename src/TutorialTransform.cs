/*
 * Two seconds after a car enters, stops its speed and teleports it to TransformTo, showing
 * "Great!" until the move; player doubles as a flag that marks a teleport as pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialTransform : MonoBehaviour {

	public Transform TransformTo;
	public Transform TransformBack;
	Collider player;
	ThirdPersonController script;
	TutorialController TutContScript;

	private void OnTriggerEnter(Collider collision)
	{
		// Other colliders, and entries while the teleport timer runs, are ignored.
		if (player || !collision.transform.GetComponent<ThirdPersonController>()) return;
		TutContScript = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
		script = collision.transform.GetComponent<ThirdPersonController>();
		player = collision;

		StartCoroutine(SpawnTimer());
		TutContScript.SetText("Great!");
	}

	public IEnumerator SpawnTimer()
	{
		// The wait keeps "Great!" on screen before the text is cleared.
		yield return new WaitForSeconds(2f);
		script.SetSpeed(0f);
		script.SetSpeedX(0f);
		player.transform.position = TransformTo.position;
		TutContScript.SetText(null);
		// Clearing player lets the next entry start a new teleport.
		player = null;
		
	}

}
