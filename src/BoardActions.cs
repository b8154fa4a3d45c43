using UnityEngine;

/// <summary>
/// Shows or hides the board's trail and gives it its normal or its boost look.
/// </summary>
public class BoardActions : MonoBehaviour
{
	public TrailRenderer trail;
	public Material normalTrailMaterial;
	public Material boostTrailMaterial;

	public void SetTrailActive (bool active)
	{
		trail.enabled = active;
	}

	public void SetNormalTrail ()
	{
		trail.material = normalTrailMaterial;
	}

	public void SetBoostTrail ()
	{
		trail.material = boostTrailMaterial;
	}
}
