using UnityEngine;
using System.Collections;

public class CheckpointWallhit : MonoBehaviour {

	public bool triggered = false;
	private GameObject player;
	private float speed;
	private float random;
	private float randomTime;
	private float playerspeed;
	private float gravity;
	public float DeathTime = 2f;
	private float scaling = 50f;

	public GameObject parent;

	// Use this for initialization
	void Start () {

		//Get The Player And Random Numbers To Make Each Checkpoint-Rock Unique
		player = parent.GetComponent<ExplosionTrigger>().GetPlayer();

		// The integer overload of Range excludes the upper bound, so this gives whole values from
		// 15 to 44.
		random = UnityEngine.Random.Range (15, 45);
		randomTime = UnityEngine.Random.Range (1f, 2.5f);
	}
	
	// Update is called once per frame
    //Checkpoint crack is moved towards the player when triggered.
	void Update () {

		if (triggered == true)
        {

            //Adds Gravity During Time
            if (gravity < 70)
            {
                // Gravity grows by 100 per second until it passes 70, so it tops out a little
                // above 70.
                gravity = gravity + 100 * Time.deltaTime;
            }

            //Get The Player And Its Speed
            player = parent.GetComponent<ExplosionTrigger>().GetPlayer();
			playerspeed = parent.GetComponent<ExplosionTrigger>().GetPlayerSpeed();

            //Applies The Time
            StartCoroutine (DeathTimer(randomTime));

            //Moves The Checkpoint Cracks Towards The Car
			speed = -1f / (Vector3.Distance(transform.position,player.transform.position)/random);
			transform.position = Vector3.MoveTowards (transform.position, player.transform.position, speed * Time.deltaTime * (playerspeed +30))- Vector3.up * gravity * Time.deltaTime;

            //Rotates And Scales Every Piece Of Checkpoint-Cracks Towards The Car
			transform.LookAt (player.transform);
			transform.Rotate (0f, 60f*randomTime, 0f);
			// Scaling stops once x drops to 0.1, but a single large frame step can still push it
			// below that.
			if (transform.localScale.x > 0.1f) {
				transform.localScale -= new Vector3 (scaling,scaling,scaling) * Time.deltaTime;
			}
		}
	}

	public void setTrigger(bool setted) {
		triggered = setted;
	}

	private IEnumerator DeathTimer(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		Destroy(this.gameObject);
	}
}
