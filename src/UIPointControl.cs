using UnityEngine;
using UnityEngine.UI;


public class UIPointControl : MonoBehaviour {

	GameObject player;
	float points;
	Text scoreText;

	// Use this for initialization
	void Start () {

		player = GameObject.Find("Player");
		scoreText = GetComponent<Text>();

	}
	
	// Update is called once per frame
	void Update () {

		points = player.GetComponent<ThirdPersonController> ().GetPoints();

		// Points are multiplied by ten only for display, so the stored value stays ten times
		// smaller than the shown score.
		scoreText.text = "Score: " + (points*10f).ToString();
	}
}
