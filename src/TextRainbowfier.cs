/*
 * Cycles a UI Text's color around the hue wheel by sweeping one RGB channel at a time between 0
 * and 1. When Update hits a bound, ChangeColorComponent moves to the next channel and reverses
 * direction, so red goes to magenta, blue, cyan, green, yellow, then red.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component for rainbowfying text
/// </summary>
public class TextRainbowfier : MonoBehaviour {

    Text text;
    float currentValue;

    /// <summary>
    /// Speed in colorchange per second
    /// </summary>
    public float changeSpeed = 1;

    Color color = Color.red;

    enum ColorToChange
    {
        r,
        g,
        b
    }

    ColorToChange colorToChange = ColorToChange.b;
    int changeDir = 1;

    void Start()
    {
        // Update writes to this Text every frame, so a Text must be on the same GameObject.
        text = GetComponent<Text>();
    }

    void Update()
    {
        // At changeSpeed 1 each sweep takes one second, so a full cycle takes six.
        currentValue += changeDir * changeSpeed * Time.deltaTime;

        if(changeDir == 1 && currentValue >= 1)
        {
            // Clamping means the next channel starts at the value it already holds: after blue
            // reaches 1, red falls from 1.
            currentValue = 1;
            ChangeColorComponent();
        }
        else if (changeDir == -1 && currentValue <= 0)
        {
            currentValue = 0;
            ChangeColorComponent();
        }

        switch (colorToChange)
        {
            case ColorToChange.r:
                color.r = currentValue;
                break;
            case ColorToChange.g:
                color.g = currentValue;
                break;
            case ColorToChange.b:
                color.b = currentValue;
                break;
        }

        text.color = color;
    }

    void ChangeColorComponent()
    {
        switch (colorToChange)
        {
            case ColorToChange.r:
                colorToChange = ColorToChange.g;
                break;
            case ColorToChange.g:
                colorToChange = ColorToChange.b;
                break;
            case ColorToChange.b:
                colorToChange = ColorToChange.r;
                break;
        }

        changeDir = -changeDir;
    }
}
