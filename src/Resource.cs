using System.Collections.Generic;
using UnityEngine;

public class Resource : MonoBehaviour
{
    public List<ResourceSupply> resourceSupplies = new List<ResourceSupply>();
    public List<ResourceSupply> secondaryResourceSupplies = new List<ResourceSupply>();
    public float supplyAmount = 10;
    public float supplyTime = 0.5f;

    float supplyCooldown;

    public void Take()
    {
        supplyCooldown += Time.deltaTime;

        // Time accumulates only on frames that call Take, so holding the action for longer than
        // supplyTime gives one roll.
        if (supplyCooldown > supplyTime)
        {
            supplyCooldown = 0;
            bool playerFulfilled = false;
            // This loop runs until a supply passes its chance roll; an empty list or every chance
            // at 0 never ends it.
            while (!playerFulfilled)
            {
                int rand = Random.Range(0, resourceSupplies.Count);
                if (Random.Range(0f, 1f) <= resourceSupplies[rand].chance)
                {
                    PlayerInfo.GiveItem(resourceSupplies[rand].itemID, resourceSupplies[rand].amountPer);
                    supplyAmount -= resourceSupplies[rand].removeAmount;
                    playerFulfilled = true;
                }
            }

        }

        // The object is removed once its supply is used up.
        if (supplyAmount <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void TakeSecondary()
    {
        if (secondaryResourceSupplies.Count <= 0) return;
        // Unlike Take, this treats supplyCooldown as a timestamp, so calling both on the same
        // resource mixes the two meanings.
        if (Time.time - supplyCooldown > supplyTime)
        {
            supplyCooldown = Time.time;
            bool playerFulfilled = false;
            while (!playerFulfilled)
            {
                int rand = Random.Range(0, secondaryResourceSupplies.Count);
                if (Random.Range(0f, 1f) <= secondaryResourceSupplies[rand].chance)
                {
                    PlayerInfo.GiveItem(secondaryResourceSupplies[rand].itemID, secondaryResourceSupplies[rand].amountPer);
                    supplyAmount -= secondaryResourceSupplies[rand].removeAmount;
                    playerFulfilled = true;
                }
            }

        }

        if (supplyAmount <= 0)
        {
            Destroy(gameObject);
        }
    }
}
