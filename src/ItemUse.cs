using UnityEngine;

public class ItemUse : MonoBehaviour
{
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
