using UnityEngine;

public class ElectricAnimation : MonoBehaviour
{
	ThirdPersonController script;
	bool BoostIncreasing;
	Animator ThisAnimator;




	// Use this for initialization
	void Start ()
	{
		// Start needs an object tagged Player0 that has a ThirdPersonController.
		script = GameObject.FindGameObjectWithTag ("Player0").GetComponent<ThirdPersonController>();
		ThisAnimator = transform.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The animator bool follows the boost state every frame.
		BoostIncreasing = script.IsBoostIncreasing ();
		ThisAnimator.SetBool ("BoostIncreasing", BoostIncreasing);
	}
}
