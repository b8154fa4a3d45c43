/*
 * Hat selector backed by GameController's hats and saved hat index; each frame it copies the skin
 * preview's hat anchor position and rotation so the hat follows the skin shown.
 */
using UnityEngine;

public class SelectPreviewHat : SelectPreview 
{
	public SelectPreviewSkin obj;

	void Update()
	{
		if(obj.hatPos)
		{
			transform.position = obj.hatPos.position;
			transform.rotation = obj.hatPos.rotation;
		}
	}

	protected override void LoadSavedModels()
	{
        _modelPrefabs = GameController.instance.hats;
    }

	protected override void SelectSavedSelection()
	{
		_currentModel = GameController.instance.selectedHat;
	}

	public override void Save()
	{
        GameController.instance.SaveHatSelection(_currentModel);
    }
}
