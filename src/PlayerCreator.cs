/*
 * Builds the player by instantiating the selected skin prefab as a child of this object, then
 * having the board and hat creators inside that skin build a board and a hat.
 */
using UnityEngine;

public class PlayerCreator : MonoBehaviour
{
	public void CreatePlayer (out GameObject board, out GameObject skin)
	{
		skin = InstantiateObject(GameController.instance.skins, GameController.instance.selectedSkin);		// Cteate skin

		board = skin.GetComponentInChildren<BoardCreator>().CreateBoard();		// Create board
		skin.GetComponentInChildren<HatCreator>().CreateHat();
	}

	private GameObject InstantiateObject (GameObject[] objects, int selection)
	{
		int prefabAmount = objects.Length;

		if(prefabAmount == 0)
		{
			Debug.LogError("No skins in gamecontroller!");
			return null;
		}

		// A selection past the end, such as 5 with three skins, falls back to index 0.
		if(selection >= prefabAmount)
		{
			Debug.LogWarning("Selected skin does not exist. Returning to default skin.");
			selection = 0;
		}

		GameObject skin = Instantiate(objects[selection]);

		skin.transform.SetParent(transform, false);

		return skin;
	}
}
