using UnityEngine;

//script for spinning red lines with a specific angle in the trick tutorial
public class Angle : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
