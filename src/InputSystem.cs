using UnityEngine;

public enum Controller
{
    none,
    xbox,
    ps4
};
public enum ControllerAxis
{
    none,
    vertical,
    horizontal
};
public enum CustomInputMode
{
    noInput,
    DynamicInput,
    KeyboardUpDown,
    KeyboardUp,
    KeyboardDown,
    ControllerAxis,
};

/// <summary>
/// Holds the settings and per-frame state for one logical input. inputSet selects which player's
/// set this belongs to.
/// </summary>
[System.Serializable]
public class CustomInput
{
    public string inputName = "input";
    public int inputSet;
    public CustomInputMode mode;
    public Controller cont;
    public ControllerAxis contAxis;

    //value current state
    public float value;
    //get axis if value is positive(1), negative(-1) or 0
    public int trueDir;

    public float weight;
    public bool inverse;

    public float deadzone = 0.001f;

    public KeyCode keyPositive;
    public KeyCode keyNegative;
    public KeyCode keyPositiveAlt;
    public KeyCode keyNegativeAlt;

    [HideInInspector]
    public bool isPressed;
    [HideInInspector]
    public bool isDown;
    [HideInInspector]
    public bool isUp;

    public KeyCode[] GetAllKeys()
    {
        // Positive keys come before negative keys, and the primary key of each comes before its
        // alternate.
        return (new KeyCode[] { keyPositive, keyPositiveAlt, keyNegative, keyNegativeAlt });
    }
    public KeyCode[] GetPositiveKeys()
    {
        return (new KeyCode[] { keyPositive, keyPositiveAlt });
    }
    public KeyCode[] GetNegativeKeys()
    {
        return (new KeyCode[] { keyNegative, keyNegativeAlt });
    }
}
