/*
 * Item whose effect shows six "SLOW" message strings, starts the UI slow timer and restarts
 * GameManager's SlowMeteorSpeed coroutine; deactivating does nothing.
 */
using UnityEngine;

public class SlowItem : ItemObject
{
    public override void Awake()
    {
        base.Awake();

        Init(ItemType.Slow);
    }

    public override void ActivateEffect()
    {
        uiMgr.SetActMessage(6, new string[] { "SLOW.", "SLOW..", "SLOW...", "SLOW....", "SLOW.....", "SLOW......" });
        uiMgr.SetSlowTimer();
        // Stopping first restarts the coroutine rather than running a second copy.
        gameMgr.StopCoroutine("SlowMeteorSpeed");
        gameMgr.StartCoroutine("SlowMeteorSpeed");
    }

    public override void DeactivateEffect()
    {

    }
}
