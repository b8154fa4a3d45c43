/*
 * Scrolls the shared material's main texture along v at speed per second, moving every renderer
 * that shares it.
 */
using UnityEngine;

public class TextureScroller : MonoBehaviour {

	public float speed;
	Vector2 offset = Vector2.zero;

	Material grid;

	void Start ()
	{
		grid = GetComponent<MeshRenderer> ().sharedMaterial;
	}

	void Update () {
		offset.y -= speed * Time.deltaTime;

		grid.SetTextureOffset ("_MainTex", offset);
	}
}
