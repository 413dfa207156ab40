/*
 * Pickup item whose effect calls Activate on the ChangeToCoinLauncher found in the scene; Awake
 * stores that launcher.
 */
using UnityEngine;

public class ChangeToCoinItem : ItemObject
{
    private ChangeToCoinLauncher launcher;

    public override void Awake()
    {
        base.Awake();
        Init(ItemType.ChangeToCoin);
        launcher = FindObjectOfType<ChangeToCoinLauncher>();
    }
    public override void ActivateEffect()
    {
        launcher.Activate();
    }

    public override void DeactivateEffect()
    {

    }
}
