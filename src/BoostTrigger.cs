using UnityEngine;

public class BoostTrigger : MonoBehaviour {

	//speed of the boost
	public float boostSpeed = 200f;

	private ThirdPersonController player;

	//If the player hits the boost, the speed boost is added to his speed and boost bool is set to true.
	void OnTriggerEnter(Collider other) {

		other.GetComponent<AudioController> ().DashSound ();

		player = other.GetComponent<ThirdPersonController> ();
		// The boost adds to forward speed and sets the boost flag on every entry, with no
		// cooldown.
		player.AddSpeedZ(boostSpeed);

		player.setBoostBool (true);
	}
}
