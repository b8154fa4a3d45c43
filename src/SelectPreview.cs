using UnityEngine;

public abstract class SelectPreview : MonoBehaviour 
{
    public delegate void OnPreviewSelect(GameObject value);
    /// <summary>
    /// Starts with an empty handler so invoking it never meets a null event.
    /// </summary>
    public event OnPreviewSelect onPreviewSelect = (GameObject a) => { };

    //All models/prefabs that user can select. Model on index 0 is default model.
	protected GameObject[] _modelPrefabs = new GameObject[0];	
	
	//Reference to spawned models.
	[SerializeField]
	protected GameObject[] _models = new GameObject[0];

	//Currently showing model
	protected int _currentModel;

	// Use this for initialization
	protected virtual void Start () 
	{
		// Prefabs are loaded before instantiating; subclasses fill _modelPrefabs in
		// LoadSavedModels.
		LoadSavedModels();
		CreateObjects();
	}

	public void Initialize()
	{
		// Initialize must run after Start, since it indexes the spawned models.
		SelectSavedSelection();
		SelectPreviewModel(_currentModel);
	}

	//Save current states.
	public virtual void Save() {}

	//Load saved state.
	protected virtual void LoadSavedModels(){}

	protected virtual void SelectSavedSelection() { }

	//Create objects from prefab list
	void CreateObjects()
	{
		_models = new GameObject[_modelPrefabs.Length];
		for(int i = 0; i < _modelPrefabs.Length; i++)
		{
			GameObject temp = GameObject.Instantiate(_modelPrefabs[i]);
			_models[i] = temp;
			temp.transform.SetParent(transform, false);
			temp.transform.localPosition = Vector3.zero;
			// Every copy starts hidden; only the selected one is shown.
			temp.SetActive(false);
		}
	}

	//Dont show a model
	public void DeselectPreviewModel()
	{
		if(_models.Length > 0)
			_models[_currentModel].SetActive(false);
	}

	//Start showing a model
	public void SelectPreviewModel(int index)
	{
		// A negative index is not caught here.
		if (index < _models.Length) 
		{
            //Disable current model
            _models[_currentModel].SetActive(false);
            _currentModel = index;
            //Enable new model
            _models[_currentModel].SetActive(true);
            onPreviewSelect(_models[_currentModel]);
		}
		else
		{
			DeselectPreviewModel();
			Debug.LogWarning("Preview models list has only " + _models.Length + " items. Item at index " + index + " can't be diplayed.");
		}
		// Saves even when the index was out of range.
		Save();
	}

	//Start showing a model relative to currently shown model
	public void SelectPreviewModel(bool next)
	{
		int selection = _currentModel;
		if(_models.Length > 0)
		{
			if (next)
			{
				if (selection < _models.Length - 1)
				{
					selection++;
				}
				else
				{
					// Wraps around: with 3 models, next from 2 goes to 0 and previous from 0 goes
					// to 2.
					selection = 0;
				}
			}
			else
			{
				if (selection > 0)
				{
					selection--;
				}
				else
				{
					selection = _models.Length - 1;
				}
			}
		}

		SelectPreviewModel(selection);
		// The inner call has already saved, so this saves a second time.
		Save();
	}
}
