using UnityEngine;

public class BoardCreator : MonoBehaviour
{
	/// <summary>
	/// Creates the selected board under this object and hands its values to the rider.
	/// </summary>
	public GameObject CreateBoard ()
	{
		GameObject board = CreateSelected(GameController.instance.boards, GameController.instance.selectedBoard, transform);

		BoardValues values = board.GetComponent<BoardValues>();
		GetComponentInParent<ThirdPersonController>().SetBoardVariables(values.turning, values.speed, values.tricks);

		return board;
	}

	/// <summary>
	/// Out-of-range selections fall back to index 0, as PlayerCreator does for skins.
	/// </summary>
	public static GameObject CreateSelected (GameObject[] prefabs, int selection, Transform parent)
	{
		if(selection >= prefabs.Length)
		{
			selection = 0;
		}

		GameObject created = Instantiate(prefabs[selection]);
		created.transform.SetParent(parent, false);

		return created;
	}
}
