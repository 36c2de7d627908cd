/*
 * Each frame, rebuilds the debug text from scratch. It shows the rounded frame rate, then one line
 * per input device with its name, ID and at most five characters of its last update time, then the
 * device CurrentControl holds, if any.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;

public class DebugTextUpdater : MonoBehaviour
{
    [SerializeField] private TMP_Text debugText;
    Controls controls;

    public void OnEnable()
    {
        controls = new Controls();
        controls.Enable();
    }
    public void OnDisable()
    {
        controls.Disable();
    }

    void Update()
    {
        // Unscaled time keeps the time scale from skewing this, so a 0.02 s frame shows 50.
        debugText.text = "FPS " + Mathf.RoundToInt(1 / Time.unscaledDeltaTime);
        debugText.text += "\n";

        foreach (InputDevice d in InputSystem.devices)
        {
            string updateTime = d.lastUpdateTime.ToString();
            debugText.text += d.displayName + " | " + d.deviceId + " | " + updateTime.Substring(0, Mathf.Min(5, updateTime.Length)) + "\n";
        }

        if (CurrentControl.current != null)
            debugText.text += "Decided input: " + CurrentControl.current.displayName + " | ID" + CurrentControl.current.deviceId;
    }
}
