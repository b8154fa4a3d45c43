using UnityEngine;

public class Rotator : MonoBehaviour 
{
	public Vector3 speed;

	Transform _transform;

	// Use this for initialization
	void Start () 
	{
		_transform = GetComponent<Transform> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Speed is in degrees per second for each axis.
		_transform.Rotate (speed * Time.deltaTime);
	}
}
