using UnityEngine;

/// <summary>
/// Sits on the scene's "Controller" object, where PauseMenu looks it up.
/// </summary>
public class ButtonRedirector : MonoBehaviour
{
}
