using UnityEngine;

/// <summary>
/// The system map: the current system, the names of its planets and the warp fuel.
/// </summary>
public class SystemMenu : MonoBehaviour
{
    [SerializeField] private TMPro.TMP_Text systemText;
    [SerializeField] private TMPro.TMP_Text planetsText;
    [SerializeField] private TMPro.TMP_Text fuelText;

    public void LoadSystemMenu()
    {
        Vector3Int system = PlayerInfo.System;
        systemText.text = "System " + system.x + ", " + system.y + ", " + system.z;
        System.Collections.Generic.List<string> names = GameUtility.GetPlanetNames(system);
        int planets = Mathf.Min(GameObject.FindGameObjectsWithTag("Planet").Length, names.Count);
        planetsText.text = string.Join("\n", names.GetRange(0, planets));
        fuelText.text = "Fuel: " + PlayerPrefs.GetInt("Fuel", 0);
    }
}
