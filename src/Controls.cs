using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, built in code as the Input System's generated class would hold them.
/// </summary>
public class Controls
{
    public class MenuActions
    {
        public InputActionMap map = new InputActionMap("Menu");
        public InputAction Inventory, OpenClose, Hotkeys, Navigate, Accept, Back, Sections;

        public MenuActions()
        {
            Inventory = Button(map, "Inventory", "<Keyboard>/tab", "<Gamepad>/buttonNorth");
            OpenClose = Button(map, "OpenClose", "<Keyboard>/escape", "<Gamepad>/start");
            // Digit n reads 2^(n-1); PlayerInfo takes the logarithm back to n.
            Hotkeys = map.AddAction("Hotkeys");
            for (int n = 1; n <= 9; n++)
            {
                Hotkeys.AddBinding("<Keyboard>/" + n).WithProcessor("scale(factor=" + (1 << (n - 1)) + ")");
            }
            Navigate = map.AddAction("Navigate");
            Directions(Navigate, "<Keyboard>/upArrow", "<Keyboard>/downArrow", "<Keyboard>/leftArrow", "<Keyboard>/rightArrow");
            Directions(Navigate, "<Keyboard>/w", "<Keyboard>/s", "<Keyboard>/a", "<Keyboard>/d");
            Directions(Navigate, "<Gamepad>/dpad/up", "<Gamepad>/dpad/down", "<Gamepad>/dpad/left", "<Gamepad>/dpad/right");
            Accept = Button(map, "Accept", "<Keyboard>/enter", "<Keyboard>/space", "<Gamepad>/buttonSouth");
            Back = Button(map, "Back", "<Keyboard>/backspace", "<Gamepad>/buttonEast");
            Sections = map.AddAction("Sections");
            Axis(Sections, "<Keyboard>/pageUp", "<Keyboard>/pageDown");
            Axis(Sections, "<Keyboard>/q", "<Keyboard>/e");
            Axis(Sections, "<Gamepad>/leftShoulder", "<Gamepad>/rightShoulder");
        }
    }

    public class GroundActions
    {
        public InputActionMap map = new InputActionMap("Ground");
        public InputAction Move, Jump, Sprint, ToggleSprint, Flashlight, Look, NoGravRotate, Use;

        public GroundActions()
        {
            Move = map.AddAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
            Directions(Move, "<Keyboard>/w", "<Keyboard>/s", "<Keyboard>/a", "<Keyboard>/d");
            Jump = Button(map, "Jump", "<Keyboard>/space", "<Gamepad>/buttonSouth");
            // Sprint is read while held, ToggleSprint when pressed.
            Sprint = Button(map, "Sprint", "<Keyboard>/leftShift");
            ToggleSprint = Button(map, "ToggleSprint", "<Keyboard>/leftCtrl", "<Gamepad>/leftStickPress");
            Flashlight = Button(map, "Flashlight", "<Keyboard>/f", "<Gamepad>/dpad/up");
            Look = map.AddAction("Look", InputActionType.Value, "<Mouse>/delta");
            Look.AddBinding("<Gamepad>/rightStick");
            NoGravRotate = map.AddAction("NoGravRotate");
            Axis(NoGravRotate, "<Keyboard>/q", "<Keyboard>/e");
            Axis(NoGravRotate, "<Gamepad>/leftShoulder", "<Gamepad>/rightShoulder");
            Use = Button(map, "Use", "<Mouse>/leftButton", "<Gamepad>/rightTrigger");
        }
    }

    public MenuActions Menu = new MenuActions();
    public GroundActions Ground = new GroundActions();

    public void Enable()
    {
        Menu.map.Enable();
        Ground.map.Enable();
    }

    public void Disable()
    {
        Menu.map.Disable();
        Ground.map.Disable();
    }

    static InputAction Button(InputActionMap map, string name, params string[] paths)
    {
        InputAction action = map.AddAction(name, InputActionType.Button);
        foreach (string path in paths)
        {
            action.AddBinding(path);
        }
        return action;
    }

    static void Directions(InputAction action, string up, string down, string left, string right)
    {
        action.AddCompositeBinding("2DVector").With("Up", up).With("Down", down).With("Left", left).With("Right", right);
    }

    static void Axis(InputAction action, string negative, string positive)
    {
        action.AddCompositeBinding("1DAxis").With("Negative", negative).With("Positive", positive);
    }
}
