using UnityEngine;

public class SystemMenu : MonoBehaviour
{
    public void LoadSystemMenu() { }
}
