/*
 * A harvestable object. Take and TakeSecondary, once their cooldown has passed, pick random supply
 * entries until one passes its chance roll, give that item to the player and lower the shared
 * supplyAmount by its removeAmount; at zero or below, the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Resource : MonoBehaviour
{
    public List<ResourceSupply> resourceSupplies = new List<ResourceSupply>();
    public List<ResourceSupply> secondaryResourceSupplies = new List<ResourceSupply>();
    public float supplyAmount = 10;
    public float supplyTime = 0.5f;

    float supplyCooldown;
    float secondaryCooldown;

    public void Take()
    {
        if (resourceSupplies.Count <= 0) return;
        // Only time on calls to Take counts toward the cooldown, so at 60 fps with supplyTime 0.5
        // it pays out about every 30 consecutive calls.
        supplyCooldown += Time.deltaTime;

        if (supplyCooldown > supplyTime)
        {
            supplyCooldown = 0;
            bool playerFulfilled = false;
            // This loop runs until a supply passes its chance roll; every chance at 0 never ends it.
            while (!playerFulfilled)
            {
                int rand = Random.Range(0, resourceSupplies.Count);
                if (Random.Range(0f, 1f) <= resourceSupplies[rand].chance)
                {
                    PlayerInfo.GiveItem(resourceSupplies[rand].itemID, resourceSupplies[rand].amountPer);
                    // With the default 10 and a removeAmount of 2, the fifth payout brings it to 0
                    // and destroys the object.
                    supplyAmount -= resourceSupplies[rand].removeAmount;
                    playerFulfilled = true;
                }
            }

        }

        if (supplyAmount <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void TakeSecondary()
    {
        if (secondaryResourceSupplies.Count <= 0) return;
        // Unlike Take, this keeps a timestamp, in a field of its own.
        if (Time.time - secondaryCooldown > supplyTime)
        {
            // Game time since the last payout counts whether or not calls were made, so the first
            // call pays once Time.time passes supplyTime.
            secondaryCooldown = Time.time;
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
