/*
 * Skin selector backed by GameController's skins and saved skin index; whenever a skin is shown it
 * stores that model's child HatCreator transform as hatPos, which the hat preview follows.
 */
using UnityEngine;

public class SelectPreviewSkin : SelectPreview 
{
	public Transform hatPos;

	void Awake() 
	{
		onPreviewSelect += UpdateHatTarget;
	}

	void UpdateHatTarget(GameObject target)
	{
		hatPos = target.GetComponentInChildren<HatCreator>().transform;
	}

	protected override void LoadSavedModels()
	{
        _modelPrefabs = GameController.instance.skins;
    }

	protected override void SelectSavedSelection()
	{
		_currentModel = GameController.instance.selectedSkin;
	}

	public override void Save()
	{
        GameController.instance.SaveSkinSelection(_currentModel);
    }
}
