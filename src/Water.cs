using UnityEngine;

/// <summary>
/// This component holds no behaviour of its own.
/// </summary>
public class Water : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
