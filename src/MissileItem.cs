/*
 * Pickup item that shows the ItemCreator's missile launcher object when collected and hides it
 * again in DeactivateEffect.
 */
using UnityEngine;

public class MissileItem : ItemObject
{
    private ItemCreator itemCreator;
    private GameObject launcher;

    public override void Awake()
    {
        base.Awake();
        itemCreator = FindObjectOfType<ItemCreator>();
        launcher = itemCreator.missileLauncher;
        Init(ItemType.Missile);
    }

    public override void ActivateEffect()
    {
        launcher.gameObject.SetActive(true);
    }

    public override void DeactivateEffect()
    {
        launcher.gameObject.SetActive(false);
    }
}
