using System.Collections;
using System.Collections.Generic;
using UnityEngine;

////if player collides with different trigger, tutorial stage is changed
//tutorial trick trigger is more complex since you need to handle two different stages, ie successful/failed line
public class TutorialTrickTransform : MonoBehaviour {

	float PlayerPoints;
	public int RequiredPoints = 10;
	public Transform TransformTo;
	public Transform TransformBack;
	Collider player;
	ThirdPersonController script;
	GameObject asd;
	TutorialController TutContScript;
	
	private void OnTriggerEnter(Collider collision)
	{
		if (!collision.transform.GetComponent<ThirdPersonController>()) return;
		TutContScript = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
		script = collision.transform.GetComponent<ThirdPersonController>();
		player = collision;
	
		PlayerPoints = collision.transform.GetComponent<ThirdPersonController>().GetPoints();
		// Points are compared against RequiredPoints as stored, meaning one tenth of the displayed
		// score.
		if (PlayerPoints >= RequiredPoints)
		{
			TutContScript.SetText("Great!");
			StartCoroutine(SpawnTimer(true));
		}
		else
		{
			TutContScript.SetText("Try again!");
			StartCoroutine(SpawnTimer(false));
		}

	}
	
    //if you reach the required points, you are sent to the next window and to stage, otherwise back
	public IEnumerator SpawnTimer(bool ToOrBack)					

	{

		yield return new WaitForSeconds(2f);

		// Both outcomes stop the car before moving it. Success goes to TransformTo and failure
		// back to TransformBack.
		if (ToOrBack)
		{
			script.SetSpeed(0f);
			script.SetSpeedX(0f);
			player.transform.position = TransformTo.position;
			TutContScript.SetText("Tutorial finished!");
		}
		if (!ToOrBack)
		{
			script.SetSpeed(0f);
			script.SetSpeedX(0f);
			player.transform.position = TransformBack.position;
			TutContScript.SetText(null);
		}
		

	}

}
