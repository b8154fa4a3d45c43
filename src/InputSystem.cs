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

/// <summary>
/// Reads every CustomInput once a frame and answers the game's questions about them by input name
/// and set. The first instance is kept across scene loads; later copies destroy themselves.
/// </summary>
public class InputSystem : MonoBehaviour
{
    public static InputSystem instance = null;

    public CustomInput[] inputs;

    //the frame whose state the inputs hold
    private int updatedFrame = -1;

    void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        UpdateInputs();
    }

    /// <summary>
    /// Brings the inputs up to date once a frame, on the first read, so whoever reads them sees
    /// this frame's state, even before this Update runs.
    /// </summary>
    private void UpdateInputs()
    {
        if (updatedFrame == Time.frameCount) {
            return;
        }
        updatedFrame = Time.frameCount;
        foreach (CustomInput input in inputs) {
            UpdateInput(input);
        }
    }

    private void UpdateInput(CustomInput input)
    {
        float value = 0f;
        bool positive = AnyKey(input.GetPositiveKeys());
        bool negative = AnyKey(input.GetNegativeKeys());

        switch (input.mode) {
            case CustomInputMode.KeyboardUpDown:
                value = (positive ? 1f : 0f) - (negative ? 1f : 0f);
                break;
            case CustomInputMode.KeyboardUp:
                value = positive ? 1f : 0f;
                break;
            case CustomInputMode.KeyboardDown:
                value = negative ? -1f : 0f;
                break;
            case CustomInputMode.ControllerAxis:
                value = Input.GetAxis(AxisName(input));
                break;
            case CustomInputMode.DynamicInput:
                // Keys win; the controller axis is read while no key of this input is held.
                if (positive || negative) {
                    value = (positive ? 1f : 0f) - (negative ? 1f : 0f);
                }
                else {
                    value = Input.GetAxis(AxisName(input));
                }
                break;
        }

        if (Mathf.Abs(value) < input.deadzone) {
            value = 0f;
        }
        if (input.inverse) {
            value = -value;
        }
        value *= input.weight;

        bool wasPressed = input.isPressed;
        input.value = value;
        input.trueDir = value > 0f ? 1 : value < 0f ? -1 : 0;
        input.isPressed = value != 0f;
        input.isDown = input.isPressed && !wasPressed;
        input.isUp = !input.isPressed && wasPressed;
    }

    private bool AnyKey(KeyCode[] keys)
    {
        foreach (KeyCode key in keys) {
            if (key != KeyCode.None && Input.GetKey(key)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Controller axes are named after the controller and the axis, e.g. "xbox_horizontal".
    /// </summary>
    private static string AxisName(CustomInput input)
    {
        return input.cont + "_" + input.contAxis;
    }

    private CustomInput Find(string name, int set)
    {
        UpdateInputs();
        foreach (CustomInput input in inputs) {
            if (input.inputName == name && input.inputSet == set) {
                return input;
            }
        }
        return null;
    }

    public bool GetButton(string name, int set)
    {
        CustomInput input = Find(name, set);
        return input != null && input.isPressed;
    }
    public bool GetButtonDown(string name, int set)
    {
        CustomInput input = Find(name, set);
        return input != null && input.isDown;
    }
    public bool GetButtonUp(string name, int set)
    {
        CustomInput input = Find(name, set);
        return input != null && input.isUp;
    }
    public float GetAxis(string name, int set)
    {
        CustomInput input = Find(name, set);
        return input != null ? input.value : 0f;
    }
    public int GetAxisDirection(string name, int set)
    {
        CustomInput input = Find(name, set);
        return input != null ? input.trueDir : 0;
    }

    //Menus read the inputs of every set, so keyboard and controller both drive them
    private int GetMenuDirection(string name)
    {
        UpdateInputs();
        foreach (CustomInput input in inputs) {
            if (input.inputName == name && input.trueDir != 0) {
                return input.trueDir;
            }
        }
        return 0;
    }
    private bool GetMenuDown(string name)
    {
        UpdateInputs();
        foreach (CustomInput input in inputs) {
            if (input.inputName == name && input.isDown) {
                return true;
            }
        }
        return false;
    }
    public int GetMenuVertical()
    {
        return GetMenuDirection("MenuVertical");
    }
    public int GetMenuHorizontal()
    {
        return GetMenuDirection("MenuHorizontal");
    }
    public bool GetMenuSubmit()
    {
        return GetMenuDown("Submit");
    }
    public bool GetMenuBack()
    {
        return GetMenuDown("Back");
    }
}
