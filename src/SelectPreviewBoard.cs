/*
 * Board selector: its choices are GameController's boards, and its starting and saved index is
 * GameController's board selection.
 */
using UnityEngine;

public class SelectPreviewBoard : SelectPreview 
{
	protected override void LoadSavedModels()
	{
        _modelPrefabs = GameController.instance.boards;
    }

	protected override void SelectSavedSelection()
	{
		_currentModel = GameController.instance.selectedBoard;
	}

	public override void Save()
	{
        GameController.instance.SaveBoardSelection(_currentModel);
    }
}
