using UnityEngine;

public class JumpTrigger : MonoBehaviour {

	public float JumpSpeed = 100f;
	private bool triggered = false;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
    {
		if (!other.GetComponent<ThirdPersonController>()) return;
		//Adds Jump Speed To Up-Direction
		if (other.GetComponent<ThirdPersonController>().GetSpeed() > 40&& triggered == false) {
			Debug.Log ("Jumped");
			other.GetComponent<ThirdPersonController> ().SetSpeedY (JumpSpeed);
			triggered = true;
		}
	}

	/// <summary>
	/// Any collider exiting clears the flag, not just the one that jumped.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		//Makes Sure That You Cant Just Attach On The Object
		triggered = false;
	}

	public void SetTrigger(bool triggervalue) {
		triggered = triggervalue;
	}
}
