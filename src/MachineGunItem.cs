/*
 * Pickup item that, on contact, shows a three-word message for three seconds, switches on the gun
 * controller taken from the ItemCreator and hides its own object; DeactivateEffect switches the
 * gun controller off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachineGunItem : ItemObject
{
    private ItemCreator itemCreator;
    private GameObject gunController;

    public override void Awake()
    {
        base.Awake();
        // The creator lookup must come before Init with the type, because gunController is read
        // from it.
        itemCreator = FindObjectOfType<ItemCreator>();
        gunController = itemCreator.gunController;
        Init(ItemType.MachineGun);
    }

    public override void ActivateEffect()
    {
        uiMgr.SetActMessage(3.0f, new string[] { "TAKE", "MY", "BULLET" });
        gunController.gameObject.SetActive(true);
        base.gameObject.SetActive(false);
    }

    public override void DeactivateEffect()
    {
        gunController.gameObject.SetActive(false);
    }

    private IEnumerator ActivateUpdate()
    {
        yield return new WaitForSeconds(12);
        DeactivateEffect();
    }
}
