using UnityEngine;

/// <summary>
/// Follows the player from behind and above, looking at its mesh.
/// </summary>
public class CameraController : MonoBehaviour
{
	public float distance = 12f;
	public float height = 5f;

	private Transform player;
	private Transform mesh;

	public Camera InitializeCameraSystem (Transform player, Transform mesh)
	{
		this.player = player;
		this.mesh = mesh;
		Follow();

		return GetComponent<Camera>();
	}

	void LateUpdate ()
	{
		if(player)
		{
			Follow();
		}
	}

	private void Follow ()
	{
		transform.position = player.position - player.forward * distance + Vector3.up * height;
		transform.LookAt(mesh);
	}
}
