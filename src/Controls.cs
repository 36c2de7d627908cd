using UnityEngine.InputSystem;

public class Controls
{
    public class MenuActions
    {
        public InputAction Inventory = new InputAction(), OpenClose = new InputAction(), Hotkeys = new InputAction(), Navigate = new InputAction(), Accept = new InputAction(), Back = new InputAction(), Sections = new InputAction();
    }

    public class GroundActions
    {
        public InputAction Move = new InputAction(), Jump = new InputAction(), Sprint = new InputAction(), ToggleSprint = new InputAction(), Flashlight = new InputAction(), Look = new InputAction(), NoGravRotate = new InputAction(), Use = new InputAction();
    }

    public MenuActions Menu = new MenuActions();
    public GroundActions Ground = new GroundActions();

    public void Enable() { }
    public void Disable() { }
}
