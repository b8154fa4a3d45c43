/*
 * Preview selector whose choices come from the inspector's models array; no selection is restored
 * or saved.
 */
using UnityEngine;

public class SelectPreviewFromList : SelectPreview 
{
	public GameObject[] models;

	protected override void LoadSavedModels()
	{
        _modelPrefabs = models;
    }
}
