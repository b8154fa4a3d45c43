using UnityEngine;

/// <summary>
/// A board's stats, shown by StatDisplay and handed to the rider by BoardCreator.
/// </summary>
public class BoardValues : MonoBehaviour
{
	public float speed = 1f;
	public float turning = 1f;
	public float tricks = 1f;
}
