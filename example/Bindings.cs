// The InputSystem's inspector values: set 0 is the keyboard, set 1 a controller.
using UnityEngine;

namespace Example
{
    static class Bindings
    {
        static CustomInput Keys(string name, int set, KeyCode positive, KeyCode negative = KeyCode.None, KeyCode positiveAlt = KeyCode.None, KeyCode negativeAlt = KeyCode.None)
        {
            CustomInputMode mode = negative == KeyCode.None ? CustomInputMode.KeyboardUp : CustomInputMode.KeyboardUpDown;
            return new CustomInput { inputName = name, inputSet = set, mode = mode, weight = 1f, keyPositive = positive, keyNegative = negative, keyPositiveAlt = positiveAlt, keyNegativeAlt = negativeAlt };
        }

        static CustomInput Stick(string name, ControllerAxis axis, CustomInputMode mode = CustomInputMode.ControllerAxis, KeyCode positive = KeyCode.None, KeyCode negative = KeyCode.None)
        {
            return new CustomInput { inputName = name, inputSet = 1, mode = mode, cont = Controller.xbox, contAxis = axis, weight = 1f, deadzone = 0.2f, keyPositive = positive, keyNegative = negative };
        }

        public static CustomInput[] All()
        {
            return new[] {
                Keys("VerticalGround", 0, KeyCode.W, KeyCode.S),
                Keys("HorizontalGround", 0, KeyCode.D, KeyCode.A),
                Keys("VerticalAir", 0, KeyCode.UpArrow, KeyCode.DownArrow),
                Keys("HorizontalAir", 0, KeyCode.RightArrow, KeyCode.LeftArrow),
                Keys("Drift", 0, KeyCode.LeftShift),
                Keys("Boost", 0, KeyCode.Space),
                Keys("Switch", 0, KeyCode.Q),
                Keys("Trick1", 0, KeyCode.Alpha1),
                Keys("Trick2", 0, KeyCode.Alpha2),
                Keys("Trick3", 0, KeyCode.Alpha3),
                Keys("Trick4", 0, KeyCode.Alpha4),
                Keys("Return", 0, KeyCode.Escape),
                Keys("MenuVertical", 0, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.W, KeyCode.S),
                Keys("MenuHorizontal", 0, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.D, KeyCode.A),
                Keys("Submit", 0, KeyCode.Return, KeyCode.None, KeyCode.KeypadEnter),
                Keys("Back", 0, KeyCode.Backspace),

                Stick("VerticalGround", ControllerAxis.vertical),
                Stick("HorizontalGround", ControllerAxis.horizontal),
                Stick("VerticalAir", ControllerAxis.vertical),
                Stick("HorizontalAir", ControllerAxis.horizontal),
                Keys("Drift", 1, KeyCode.JoystickButton5),
                Keys("Boost", 1, KeyCode.JoystickButton0),
                Keys("Switch", 1, KeyCode.JoystickButton3),
                Keys("Trick1", 1, KeyCode.JoystickButton13, KeyCode.JoystickButton14),
                Keys("Trick2", 1, KeyCode.JoystickButton12, KeyCode.JoystickButton11),
                Keys("Return", 1, KeyCode.JoystickButton7),
                Stick("MenuVertical", ControllerAxis.vertical, CustomInputMode.DynamicInput, KeyCode.JoystickButton13, KeyCode.JoystickButton14),
                Stick("MenuHorizontal", ControllerAxis.horizontal, CustomInputMode.DynamicInput, KeyCode.JoystickButton12, KeyCode.JoystickButton11),
                Keys("Submit", 1, KeyCode.JoystickButton0),
                Keys("Back", 1, KeyCode.JoystickButton1),
            };
        }
    }
}
