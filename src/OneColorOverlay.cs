using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
public class OneColorOverlay : ImageEffectBase {
	public Color color; // Inspector set color
	/// <summary>
	/// The colour is pushed every frame so inspector edits show at once, in edit mode too.
	/// </summary>
	void OnRenderImage (RenderTexture source, RenderTexture destination ) {
		material.SetColor( "_Color", color); // Update color based on inspector
		// copy source to destination while applying image effect in material
		Graphics.Blit(source, destination, material);
	}
}
