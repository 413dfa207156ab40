/*
 * Keeps three object pools for coins: 300 world coins, 50 screen coins and 20 "+amount" labels,
 * all built inactive in Awake. Each Spawn method dequeues an object, places it and records it in a
 * matching list of objects in use. Every pooled object receives this creator through Init.
 * OnGameOver empties the lists of active objects: world coins fade out first, while screen coins
 * and labels go straight back to their queues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinCreator : MonoBehaviour
{
    [SerializeField]
    private GameManager gameMgr;
    [SerializeField]
    private CoinObject prCoinObject;
    [SerializeField]
    private CoinUIObject prCoinUIObject;
    [SerializeField]
    private CoinTextObject prCoinText;
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private Transform inGameUITransform;
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private Transform moneyTextTransform;
    [SerializeField]
    private Transform earthTransform;
    [SerializeField]
    private Transform backgroundTransform;

    /// <summary>
    /// Idle pooled objects waiting to be spawned; each Spawn method takes from the front of one of
    /// these queues.
    /// </summary>
    public Queue<CoinObject> coinQueue;
    public Queue<CoinUIObject> coinUIQueue;
    public Queue<CoinTextObject> coinTextQueue;

    /// <summary>
    /// Objects handed out by the Spawn methods; OnGameOver walks these lists to find the ones still
    /// active.
    /// </summary>
    public List<CoinObject> coinList;
    public List<CoinObject> coinQueueList;
    public List<CoinUIObject> coinUIList;
    public List<CoinTextObject> coinTextList;

    private AudioManager audioMgr;

    private void Awake()
    {
        audioMgr = AudioManager.Instance;

        coinUIQueue = new Queue<CoinUIObject>();
        coinUIList = new List<CoinUIObject>();

        coinTextQueue = new Queue<CoinTextObject>();
        coinTextList = new List<CoinTextObject>();

        coinQueue = new Queue<CoinObject>();
        coinList = new List<CoinObject>();

        for (int i = 0; i < 300; ++i)
        {
            CoinObject coin = GameObject.Instantiate(prCoinObject);
            // World coins get the game, audio, player and planet references once, here; SpawnCoin
            // later only passes a speed.
            coin.Init(gameMgr, audioMgr, this, playerTransform, earthTransform);
            coin.name = "Coin" + i.ToString();
            coin.GetComponent<Transform>().SetParent(GetComponent<Transform>());
            coin.gameObject.SetActive(false);
            coinQueue.Enqueue(coin);
        }

        for (int i = 0; i < 50; ++i)
        {
            CoinUIObject coin = GameObject.Instantiate(prCoinUIObject);
            coin.GetComponent<Transform>().SetParent(inGameUITransform);
            coin.Init(this);
            coin.gameObject.SetActive(false);
            coinUIQueue.Enqueue(coin);
        }

        for (int i = 0; i < 20; ++i)
        {
            CoinTextObject coin = GameObject.Instantiate(prCoinText);
            // Labels sit under the money text, one unit in front on z and at unit scale, so that
            // they show over it.
            coin.GetComponent<RectTransform>().SetParent(moneyTextTransform);
            coin.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1);
            coin.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            coin.Init(this);
            coin.gameObject.SetActive(false);
            coinTextQueue.Enqueue(coin);
        }

        // Must run after the pools exist, because OnGameOver walks the lists this method creates.
        gameMgr.onGameOver += OnGameOver;
    }

    public void SpawnCoin(Vector3 _spawnPos, Vector3 _spawnScale, float _speed)
    {
        // An empty pool makes the call do nothing: no coin appears and no error is raised.
        if (coinQueue.Count <= 0)
            return;

        CoinObject coin = coinQueue.Dequeue();
        coin.gameObject.SetActive(true);
        coin.GetComponent<Transform>().position = _spawnPos;
        // The coin is drawn at half the given scale; for example, a scale of (2, 2, 2) becomes (1,
        // 1, 1).
        coin.GetComponent<Transform>().localScale = _spawnScale * 0.5f;
        // Alpha is reset to 1 because a reused coin may still carry the colour it had when it last
        // left play.
        coin.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        coin.Init(_speed);
        coin.GetComponent<Transform>().SetParent(backgroundTransform);
        coinList.Add(coin);
    }

    public void SpawnCoinUI(Vector3 _spawnPos)
    {
        if (coinUIQueue.Count <= 0)
            return;

        CoinUIObject coin = coinUIQueue.Dequeue();
        // The main camera turns the world point into a screen point, and the UI camera turns that
        // screen point back into its own world space, so the screen coin appears over the spot
        // where the world coin was.
        Vector3 worldPos = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(_spawnPos));
        coin.gameObject.SetActive(true);
        // Only x and y are passed on; the z of the converted point is dropped.
        coin.Init(new Vector2(worldPos.x, worldPos.y));
        coinUIList.Add(coin);
    }

    public void SpawnCoinText()
    {
        if (coinTextQueue.Count <= 0)
            return;

        CoinTextObject coin = coinTextQueue.Dequeue();
        // Back at the money label, showing what the pickup pays.
        coin.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1);
        // Shows the player's current getCoin value; for example, a value of 5 gives the text "+5".
        coin.GetComponent<Text>().text = "+" + playerTransform.GetComponent<PlayerController>().getCoin;
        coin.gameObject.SetActive(true);
        coinTextList.Add(coin);
    }

    public void OnGameOver()
    {
        // Active world coins fade out in DisappearUpdate, which hands them back to the pool.
        for (int i = 0; i < coinList.Count; ++i)
        {
            if (coinList[i].gameObject.activeSelf)
                coinList[i].StartCoroutine("DisappearUpdate");
        }

        for (int i = 0; i < coinUIList.Count; ++i)
        {
            if (coinUIList[i].gameObject.activeSelf)
            {
                CoinUIObject coin = coinUIList[i];
                // Remove shifts the later entries down by one, so i is stepped back to read the
                // entry that now sits at this index; for [A active, B inactive, C active], A and C
                // are pooled and only B remains.
                coinUIList.Remove(coin);
                coinUIQueue.Enqueue(coin);
                coin.gameObject.SetActive(false);
                --i;
            }
        }

        for (int i = 0; i < coinTextList.Count; ++i)
        {
            if (coinTextList[i].gameObject.activeSelf)
            {
                CoinTextObject coin = coinTextList[i];
                coinTextList.Remove(coin);
                coinTextQueue.Enqueue(coin);
                coin.gameObject.SetActive(false);
                --i;
            }
        }
    }
}
