using UnityEngine;

/// <summary>
/// On "ItemParent", a child of the player's camera: while use is held, the held tool works the
/// resource the camera looks at within reach (Mining Beam: its supplies, Knife: its secondary
/// supplies).
/// </summary>
public class ItemUse : MonoBehaviour
{
    private Controls controls;

    [SerializeField] private float reach = 5f;
    [SerializeField] private LayerMask resourceMask = -1;

    public void OnEnable()
    {
        controls = new Controls();
        controls.Enable();
    }

    public void OnDisable()
    {
        controls.Disable();
    }

    private void Update()
    {
        if (controls.Ground.Use.ReadValue<float>() <= 0f) { return; }
        ItemID held = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>().equippedItem;
        if (held != ItemID.MiningBeam && held != ItemID.Knife) { return; }

        Transform cam = transform.parent;
        if (!Physics.Raycast(cam.position, cam.forward, out RaycastHit hit, reach, resourceMask, QueryTriggerInteraction.Ignore)) { return; }
        Resource resource = hit.collider.GetComponentInParent<Resource>();
        if (resource == null) { return; }

        if (held == ItemID.MiningBeam) { resource.Take(); }
        else { resource.TakeSecondary(); }
    }
}
