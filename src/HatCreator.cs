using UnityEngine;

/// <summary>
/// The hat anchor of a skin.
/// </summary>
public class HatCreator : MonoBehaviour
{
	public GameObject CreateHat ()
	{
		return BoardCreator.CreateSelected(GameController.instance.hats, GameController.instance.selectedHat, transform);
	}
}
