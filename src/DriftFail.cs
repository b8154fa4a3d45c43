using UnityEngine;

public class DriftFail : MonoBehaviour {

	public Transform transformTo;

	private void OnTriggerEnter(Collider other)
	{
		//reset player position to initial one
		other.transform.rotation = transformTo.rotation;
		other.transform.position = transformTo.position;
	}
}
