/*
 * Pickup item whose effect switches on a scene object that it takes from the ItemCreator found in
 * the scene. Awake registers the item's type, then looks up that creator and stores its
 * blackholeToilet object, which ActivateEffect later shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllkillItem : ItemObject
{
    private ItemCreator itemCreator;
    private GameObject toilet;

    public override void Awake()
    {
        base.Awake();
        Init(ItemType.AllKill);
        itemCreator = FindObjectOfType<ItemCreator>();
        toilet = itemCreator.blackholeToilet;
    }
    public override void ActivateEffect()
    {
        toilet.gameObject.SetActive(true);
    }

    public override void DeactivateEffect()
    {

    }
    private IEnumerator ActivateUpdate()
    {
        yield return new WaitForSeconds(12);
        DeactivateEffect();
    }
}
