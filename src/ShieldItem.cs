/*
 * Item whose effect switches the player's shield on through PlayerController if it is off;
 * deactivating does nothing.
 */
using UnityEngine;

public class ShieldItem : ItemObject
{
    ItemCreator itemCreator;

    public override void Awake()
    {
        base.Awake();

        Init(ItemType.Shield);
    }

    public override void ActivateEffect()
    {

        //false 일때
        if(!playerTransform.GetComponent<PlayerController>().IsShieldOn)
        {
            //true 로 바꾸기 
            playerTransform.GetComponent<PlayerController>().IsShieldOn = true;
        }
    }

    public override void DeactivateEffect()
    {
        
    }
}
