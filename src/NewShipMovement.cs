using UnityEngine;

/// <summary>
/// The ship: whether it has landed, and its controls, which the menus pause and restore.
/// </summary>
public class NewShipMovement : MonoBehaviour
{
    public bool landed;

    private Controls controls;

    public void OnEnable()
    {
        controls = new Controls();
        controls.Enable();
    }

    public void OnDisable()
    {
        controls.Disable();
    }
}
