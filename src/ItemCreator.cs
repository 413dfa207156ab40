/*
 * Builds a pool of four pickup items, one each of slow, shield, missile and change-to-coin, under
 * the background. CreateItemObject takes a random item from the pool, moves it to itemList and
 * starts it flying toward the planet. ItemObject.Deactivate moves an item back from itemList to
 * itemPool. Game over deactivates every item in play, while ending the game only hides them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCreator : MonoBehaviour
{
    [SerializeField]
    private GameManager gameMgr;
    [SerializeField]
    private UIManager uiMgr;

    [SerializeField]
    private Transform backgroundTransform;
    [SerializeField]
    private GameObject prItemObject;
    [SerializeField]
    private Transform playerTransform;

    [SerializeField]
    private ParticleSystem coinParticle;
    [SerializeField]
    private ParticleSystem slowParticle;

    /// <summary>
    /// Items ready to spawn; an item is in this list or in itemList, not both, because both
    /// Deactivate and CreateItemObject move it across.
    /// </summary>
    public List<ItemObject> itemPool;
    public List<ItemObject> itemList;

    /// <summary>
    /// Public references that item subclasses read through this creator to reach the objects their
    /// effects switch on.
    /// </summary>
    public Transform earthTransform;
    public GameObject missileLauncher;
    public GameObject gunController;
    public GameObject blackholeToilet;
    public Vector3 itemScale;

    private AudioManager audioMgr;

    private void Awake()
    {
        audioMgr = AudioManager.Instance;

        itemPool = new List<ItemObject>();
        itemList = new List<ItemObject>();
        missileLauncher.GetComponent<MissileLauncher>().Init();
        
        // The loop has no condition; it stops through the break once i reaches 3, so exactly four
        // items are built.
        for (int i = 0; ; ++i)
        {
            GameObject prItem = GameObject.Instantiate(prItemObject);
            prItem.layer = LayerMask.NameToLayer("Item");
            prItem.GetComponent<Transform>().SetParent(backgroundTransform);
            // The object is made inactive before AddComponent, so the item's Awake is delayed
            // until it is first shown. By then Init below has already set its game manager.
            prItem.SetActive(false);
            ItemObject item = null;
            switch (i)
            {
                case 0:
                    itemPool.Add(item = prItem.AddComponent<SlowItem>());
                    break;
                case 1:
                    itemPool.Add(item = prItem.AddComponent<ShieldItem>());
                    break;
                case 2:
                    itemPool.Add(item = prItem.AddComponent<MissileItem>());
                    break;
                case 3:
                    itemPool.Add(item = prItem.AddComponent<ChangeToCoinItem>());
                    break;
            }

            // Each item gets every shared reference at creation; CreateItemObject passes them
            // again at each spawn.
            item.Init(gameMgr, audioMgr, this, uiMgr, earthTransform, playerTransform, coinParticle, slowParticle);
            if (i >= 3)
                break;
        }

        gameMgr.onGameOver += OnGameOver;
        uiMgr.onEndGame += OnEndGame;
    }

    public void CreateItemObject(Vector2 _spawnPos)
    {
        if (itemPool.Count > 0)
        {
            int idx = Random.Range(0, itemPool.Count);
            ItemObject item = itemPool[idx];
            // If the player already has a shield and the pick is the shield item, nothing spawns
            // this call; no other item is tried.
            if (playerTransform.GetComponent<PlayerController>().IsShieldOn &&
                itemPool[idx].itemType == ItemType.Shield)
                return;
            // The first time an item is shown, its subclass Awake runs here, loading sprites and
            // adding the SphereCollider that Activate enables.
            item.gameObject.SetActive(true);
            if (earthTransform == null)
            {
                earthTransform = FindObjectOfType<EarthObject>().GetComponent<Transform>();
            }
            // Init again, so the item flies to the planet even when it was found only above.
            item.Init(gameMgr, audioMgr, this, uiMgr, earthTransform, playerTransform, coinParticle, slowParticle);
            // This scale lasts only until MoveUpdate runs, because MoveUpdate copies the player's
            // scale on every frame.
            item.GetComponent<Transform>().localScale = playerTransform.localScale * 1.2f;
            item.Activate(_spawnPos);
            itemPool.Remove(item);
            itemList.Add(item);
        }
    }

    public void OnGameOver()
    {
        List<ItemObject> temp = new List<ItemObject>();
        // Deactivate removes the item from itemList, so the loop runs over a copy to avoid
        // changing the list while walking it.
        temp.AddRange(itemList.ToArray());
        for (int i = 0; i < temp.Count; ++i)
        {
            temp[i].Deactivate();
        }
        itemList.Clear();
    }

    public void OnEndGame()
    {
        // Items are only hidden here; they are not returned to itemPool.
        for (int i = 0; i < itemList.Count; ++i)
        {
            itemList[i].gameObject.SetActive(false);
        }
    }
}
