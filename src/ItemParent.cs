/*
 * DisplayItem swaps the held-item model. It finds the scene object named ItemParent and destroys
 * its current child, then for any ID but None instantiates the prefab prefabIndex points to as a
 * child of that object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemParent : MonoBehaviour
{
    public List<GameObject> prefabs = new List<GameObject>();
    [HideInInspector]
    public GameObject currentChild;
    /// <summary>
    /// Values index the Inspector-set prefabs list, so that list's order must match.
    /// </summary>
    public static Dictionary<ItemID, int> prefabIndex = new Dictionary<ItemID, int>()
    {
        { ItemID.Knife, 0 },
        { ItemID.Revolver, 1 },
        { ItemID.MiningBeam, 2 },
        { ItemID.Terraformer, 3 }
    };
    public static void DisplayItem(ItemID id)
    {
        ItemParent iP = GameObject.Find("ItemParent").GetComponent<ItemParent>();

        if (iP.currentChild != null)
        {
            Destroy(iP.currentChild);
        }
        if (id == ItemID.None) return;

        // IDs missing from prefabIndex throw here.
        iP.currentChild = Instantiate(iP.prefabs[prefabIndex[id]], iP.transform);
    }
}
