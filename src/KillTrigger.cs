using UnityEngine;

public class KillTrigger : MonoBehaviour {

	private bool triggered = false;
	private PlayerActions playerActions;

	//Kills The Player
	void OnTriggerEnter(Collider other){

		// Any collider entering must carry PlayerActions, or this throws.
		playerActions = other.GetComponent<PlayerActions> ();
		playerActions.PlayerDeath ();
	}

	//Sets Triggered Bool At False When Player Exits The Trigger
	void OnTriggerExit(Collider other)
	{
		triggered = false;
	}

	public void SetTrigger(bool triggervalue) {
		triggered = triggervalue;
	}
}
