using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>InputSystem's rules, on keys and axes fed as the start feeds them.</summary>
public class InputTests
{
    static InputSystem Inputs(params CustomInput[] inputs)
    {
        Play.Start();
        Engine.Reset();
        InputSystem system = new GameObject("InputSystem").AddComponent<InputSystem>();
        system.inputs = inputs;
        return system;
    }

    static void Frame(string keys = "", float axis = 0f)
    {
        List<KeyCode> held = new List<KeyCode>();
        foreach (string key in keys.Split(" ", StringSplitOptions.RemoveEmptyEntries)) held.Add(Enum.Parse<KeyCode>(key));
        Engine.SetInput(held, new Dictionary<string, float> { { "xbox_horizontal", axis } }, "");
        Engine.Frame();
    }

    static CustomInput Keys(string name, int set, CustomInputMode mode, KeyCode positive, KeyCode negative = KeyCode.None)
    {
        return new CustomInput { inputName = name, inputSet = set, mode = mode, weight = 1f, keyPositive = positive, keyNegative = negative };
    }

    static CustomInput Stick(string name, int set, CustomInputMode mode, KeyCode positive = KeyCode.None, KeyCode negative = KeyCode.None)
    {
        return new CustomInput { inputName = name, inputSet = set, mode = mode, weight = 1f, cont = Controller.xbox, contAxis = ControllerAxis.horizontal, deadzone = 0.2f, keyPositive = positive, keyNegative = negative };
    }

    [Fact]
    public void KeysMakeAxesAndButtonsOfTheirOwnSet()
    {
        InputSystem input = Inputs(
            Keys("Steer", 0, CustomInputMode.KeyboardUpDown, KeyCode.D, KeyCode.A),
            Keys("Boost", 0, CustomInputMode.KeyboardUp, KeyCode.Space),
            Keys("Boost", 1, CustomInputMode.KeyboardDown, KeyCode.None, KeyCode.JoystickButton0));

        Frame("D");
        Assert.Equal(1f, input.GetAxis("Steer", 0));
        Assert.Equal(1, input.GetAxisDirection("Steer", 0));
        Frame("A");
        Assert.Equal(-1f, input.GetAxis("Steer", 0));
        Frame("A D");
        Assert.Equal(0f, input.GetAxis("Steer", 0));
        Assert.Equal(0, input.GetAxisDirection("Steer", 0));
        Assert.Equal(0f, input.GetAxis("Steer", 1));
        Assert.False(input.GetButton("Missing", 0));

        Frame("Space");
        Assert.True(input.GetButtonDown("Boost", 0));
        Assert.True(input.GetButton("Boost", 0));
        Assert.False(input.GetButton("Boost", 1));
        Frame("Space");
        Assert.False(input.GetButtonDown("Boost", 0));
        Assert.True(input.GetButton("Boost", 0));
        Frame("JoystickButton0");
        Assert.True(input.GetButtonUp("Boost", 0));
        Assert.True(input.GetButtonDown("Boost", 1));
        Assert.Equal(-1f, input.GetAxis("Boost", 1));
        Frame();
        Assert.False(input.GetButtonUp("Boost", 0));
        Assert.True(input.GetButtonUp("Boost", 1));
    }

    [Fact]
    public void AxesKeepTheirDeadzoneInverseWeightAndKeysWinInDynamicInput()
    {
        CustomInput stick = Stick("Steer", 1, CustomInputMode.ControllerAxis);
        CustomInput dynamic = Stick("Look", 1, CustomInputMode.DynamicInput, KeyCode.JoystickButton12, KeyCode.JoystickButton11);
        dynamic.inverse = true;
        dynamic.weight = 2f;
        InputSystem input = Inputs(stick, dynamic);

        Frame("", 0.1f);
        Assert.Equal(0f, input.GetAxis("Steer", 1));
        Assert.False(input.GetButton("Steer", 1));
        Frame("", 0.5f);
        Assert.Equal(0.5f, input.GetAxis("Steer", 1));
        Assert.True(input.GetButtonDown("Steer", 1));
        Assert.Equal(-1f, input.GetAxis("Look", 1));
        Frame("JoystickButton11", 0.5f);
        Assert.Equal(2f, input.GetAxis("Look", 1));
        Assert.Equal(1, input.GetAxisDirection("Look", 1));
    }

    [Fact]
    public void MenusReadEverySet()
    {
        InputSystem input = Inputs(
            Keys("MenuVertical", 0, CustomInputMode.KeyboardUpDown, KeyCode.UpArrow, KeyCode.DownArrow),
            Stick("MenuHorizontal", 1, CustomInputMode.ControllerAxis),
            Keys("Submit", 0, CustomInputMode.KeyboardUp, KeyCode.Return),
            Keys("Submit", 1, CustomInputMode.KeyboardUp, KeyCode.JoystickButton0),
            Keys("Back", 1, CustomInputMode.KeyboardUp, KeyCode.JoystickButton1));

        Frame("DownArrow", -0.9f);
        Assert.Equal(-1, input.GetMenuVertical());
        Assert.Equal(-1, input.GetMenuHorizontal());
        Assert.False(input.GetMenuSubmit());
        Frame("JoystickButton0");
        Assert.Equal(0, input.GetMenuVertical());
        Assert.True(input.GetMenuSubmit());
        Frame("JoystickButton0 Return");
        Assert.True(input.GetMenuSubmit());
        Frame("JoystickButton0 Return JoystickButton1");
        Assert.False(input.GetMenuSubmit());
        Assert.True(input.GetMenuBack());
    }

    [Fact]
    public void OnlyTheFirstInputSystemStays()
    {
        InputSystem first = Inputs();
        InputSystem second = new GameObject("Copy").AddComponent<InputSystem>();
        Engine.Frame();
        Assert.Same(first, InputSystem.instance);
        Assert.True(second == null);
    }
}
