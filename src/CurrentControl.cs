using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Stores the most recently used input device and refreshes the input icons when it changes. Both
/// static accessors go through Camera.main, so this component must sit on the camera tagged
/// MainCamera.
/// </summary>
public class CurrentControl : MonoBehaviour
{
    public static CurrentControl main
    {
        get
        {
            return Camera.main.GetComponent<CurrentControl>();
        }
    }
    public static InputDevice current
    {
        get
        {
            return Camera.main.GetComponent<CurrentControl>().Current;
        }
    }

    public InputDevice Current;
    private Controls controls;
    public InputDevice RecentDevice()
    {
        if (InputSystem.devices.Count == 0)
        {
            Debug.LogError("No input devices detected");
            return null;
        }

        // Starts from the first device; a noisy one gives way to the first quiet device. A noisy
        // device is never picked over a quiet one, so a device that updates constantly cannot take over.
        InputDevice recentDevice = InputSystem.devices[0];

        foreach (var device in InputSystem.devices)
        {
            if (device.lastUpdateTime > recentDevice.lastUpdateTime || recentDevice.noisy)
            {
                if (!device.noisy)
                {
                    recentDevice = device;
                }
            }
        }

        return recentDevice;
    }

    void Update()
    {
        InputDevice lastDevice = Current;

        Current = RecentDevice();

        // On the first frame there is no previous device, so no refresh happens.
        if (lastDevice != null)
        {
            if (lastDevice != current)
            {
                // Keyboard and mouse are treated alike: a switch between them in either direction
                // does not refresh the icons.
                if ((lastDevice.displayName != "Keyboard" || current.displayName != "Mouse") &&
                    (lastDevice.displayName != "Mouse" || current.displayName != "Keyboard"))
                {
                    InputIcons.UpdateInputs();
                }
            }
        }
    }
}
