using UnityEngine;

/// <summary>
/// Toggles the inventory screen: opening it fills the lists and pauses other controls, closing it
/// clears the lists and restores them.
/// </summary>
public class InventoryMain : MonoBehaviour
{
    [SerializeField]
    private GameObject masterParent;
    [SerializeField]
    private ItemList itemList;
    [SerializeField]
    private CraftingList craftingList;
    private Movement playerMovement;
    private NewShipMovement shipMovement;
    private ItemUse itemUse;
    private PlayerInfo playerInfo;

    Controls controls;

    [SerializeField]
    private SystemMenu systemMenu;

    public void OnEnable()
    {
        // A fresh Controls instance is created each time the component is enabled, so Update only
        // ever reads the one enabled here.
        controls = new Controls();
        controls.Enable();
    }

    public void OnDisable()
    {
        controls.Disable();
    }

    private void Start()
    {
        // Requires objects tagged "Player" and "Ship" and one named "ItemParent" in the scene; the
        // lookups run once, so objects spawned later are not picked up.
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
        shipMovement = GameObject.FindGameObjectWithTag("Ship").GetComponent<NewShipMovement>();
        itemUse = GameObject.Find("ItemParent").GetComponent<ItemUse>();
        playerInfo = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>();
    }

    private void Update()
    {
        //Checks if the inventory key is pressed and if so opens or closes the inventory
        if (controls.Menu.Inventory.triggered)
        {
            // The active state of masterParent is the only record of whether the inventory is
            // open.
            masterParent.SetActive(!masterParent.activeSelf);

            //If the master parent is active now it means the inventory has just been opened, so slots are created for everything available
            if (masterParent.activeSelf == true)
            {
                itemList.CreateSlots(itemList.currentCat);
                craftingList.CreateSlots(ItemCat.All);
                // These controls are paused by calling their OnDisable directly, and the close
                // branch must call the matching OnEnable.
                playerMovement.OnDisable();
                shipMovement.OnDisable();
                itemUse.OnDisable();
                playerInfo.OnDisable();
                systemMenu.LoadSystemMenu();
                // Frees the cursor so slots can be clicked; closing locks it again.
                Cursor.lockState = CursorLockMode.None;
            }
            //If the master parent is inactive it means the inventory has been closed so all the slots are destroyed
            else
            {
                itemList.DestroySlots();
                craftingList.DestroySlots();
                playerMovement.OnEnable();
                shipMovement.OnEnable();
                itemUse.OnEnable();
                playerInfo.OnEnable();
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }
}
