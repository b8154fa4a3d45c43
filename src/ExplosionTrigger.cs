using UnityEngine;
using System.Collections;

public class ExplosionTrigger : MonoBehaviour {
	private GameObject player;

	private float deathTime;
	private bool triggered;

	private float playerSpeed;

	// Use this for initialization
	void Start () {
		deathTime = 3f;
	}

	// Update is called once per frame
	void Update () {
		if (triggered) {
			// The rock moves backwards at the car's speed from the moment of entry plus 30, and is
			// not updated later.
			transform.Translate (0f,0f, -(playerSpeed+30) * Time.deltaTime);
		}

	}

	//If the car hits the checkpoint, explode animation is played and the checkpoint starts moving.
	void OnTriggerEnter(Collider other) {


		player = other.gameObject;
		playerSpeed = player.GetComponent<ThirdPersonController> ().GetSpeed ();
		triggered = true;

		// The parent is destroyed after three seconds, which also removes any child pieces that
		// are still alive.
		StartCoroutine (DeathTimer(deathTime));
		foreach (Transform a in transform) {
			// Every child must carry a CheckpointWallhit, or this throws.
			a.gameObject.GetComponent<CheckpointWallhit>().setTrigger(true);
		}

	}

	//Destroys the checkpoint after the time is up.
	private IEnumerator DeathTimer(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		Destroy(this.gameObject);
	}

	public float GetPlayerSpeed() {
		return playerSpeed;
	}

	public GameObject GetPlayer() {
		return player;
	}
}
