/*
 * Follows one player from 1000 units above and renders into that player's texture; Update does
 * nothing until Activate has set the player.
 */
using UnityEngine;

public class Minimap : MonoBehaviour {

    public RenderTexture[] minimapTex;
    private Transform transform;
    private Camera camera;
    private Transform player;

	private PlayerController playerController;

	public void Activate(int targetIndex)
	{
		playerController = GameController.instance.GetPlayerController();

		transform = GetComponent<Transform>();
		camera = GetComponent<Camera>();
		player = playerController.GetPlayer(targetIndex).transform;

		// The same index picks the player and its texture, so minimapTex needs an entry for each
		// player index.
		camera.targetTexture = minimapTex[targetIndex];
	}


	// Update is called once per frame
	void Update () {
		if (player)
		{
			transform.position = new Vector3(player.position.x, player.position.y + 1000, player.position.z);
		}
	}
}
