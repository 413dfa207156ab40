/*
 * Runs one round of play: it loads the saved best radius and money, picks starting meteor
 * difficulty from the best radius, and, once its GameObject is enabled, drives three coroutines
 * that spawn meteors, spawn items and trigger meteor events. Difficulty climbs inside the meteor
 * loop and each time the earth reports a radius change, which shortens spawnDelay. UI events for
 * pause, resume, one-more and end of game stop or restart those coroutines by their string names,
 * so the strings must match the method names. Slow motion and the one-more restore both scale
 * spawnDelay and coordinate through slowSpawnDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public AudioManager audioMgr;
    public UIManager uiMgr;
    public EarthObject earthObject;
    public GameObject earthModelObject;
    public PlayerController playerController;
    public FlowerCreator flowerCreator;
    public GameObject clockSprite;
    public Image slowScreenEffect;
    public float meteorSpeed = 1f;
    public float minMeteorSpawnRadius = 13f;

    private Transform earthTransform;
    private SphereCollider earthCollider;
    public bool isOneMoreHelp = false;
    public bool isOneMore = false;
    public bool isSafeMode = false;
    /// <summary>
    /// Seconds between meteor spawns; set by tier in Awake, shrunk by OnRadiusChange, and
    /// multiplied by 5 while slow motion or the one-more restore is active.
    /// </summary>
    public float spawnDelay;
    public float meteorSpeedMax;
    public float slowTime = 0f;
    public int whiteMeteorCount;
    public int redMeteorCount;
    public int maxWhiteMeteor = 1;
    public int maxRedMeteor = 1;
    public float meteorSpeedMin;
	public float bet;

    [SerializeField]
    private MeteorCreator meteorCreator;
    [SerializeField]
    private ItemCreator itemCreator;
    private float bestRadiusScore = 0;
    public float BestRadiusScore
    {
        get { return bestRadiusScore; }
        set { bestRadiusScore = value; }
    }
    private float itemSpawnTime1 = 0;
    private float itemSpawnTime2 = 0;
    private int money = 0;
    public int Money
    {
        get { return money; }
        set
        {
            money = value;
            // The setter always invokes onMoneyChange; Awake writes the field directly, and
            // OnEnable then reports the value once.
            onMoneyChange(value);
        }
    }
    private bool isGameOver = false;
    public bool IsGameOver
    {
        get { return isGameOver; }
        set
        {
            isGameOver = value;
            // onGameOver fires only when the value is set to true; setting false just stores it.
            if (isGameOver)
            {
                onGameOver();
            }
        }
    }
    /// <summary>
    /// True while spawnDelay still carries the slow-motion factor of 5; whichever of
    /// SlowMeteorSpeed or OneMoreRestore divides it back first clears it, so the factor is removed
    /// once.
    /// </summary>
    private bool slowSpawnDelay;
    /// <summary>
    /// 360 unit-circle points in the XY plane, one per degree; spawners pick one at random and
    /// scale it by a spawn radius.
    /// </summary>
    private List<Vector3> posList;

    public Action onGameOver;
    public Action<float> onBestRadiusScoreChange;
    public Action<int> onMoneyChange;
    public Action<MeteorType> onMeteorEvent;

    void Awake()
    {
        audioMgr = AudioManager.Instance;
        Application.targetFrameRate = 60;
        earthTransform = earthObject.GetComponent<Transform>();
        earthCollider = earthObject.GetComponent<SphereCollider>();
        posList = new List<Vector3>();
        bestRadiusScore = DataManager.Instance.BestRadius;
        money = DataManager.Instance.Money;
        // Subscribes its own handler, so setting IsGameOver to true stops meteor spawning and
        // events as well as notifying other listeners.
        onGameOver += OnGameOver;
        uiMgr.onEndGame += OnEndGame;
        uiMgr.onPause += OnPause;
        uiMgr.onResume += OnResume;
        uiMgr.onOneMore += OnOneMore;
        earthObject.onRadiusChange += OnRadiusChange;
        for (int i = 0; i < 360; i++)
        {
            // For i = 90 this gives (0, 1, 0), the point straight above the earth's center.
            float x = Mathf.Cos(i * 1.0f * Mathf.Deg2Rad);
            float y = Mathf.Sin(i * 1.0f * Mathf.Deg2Rad);
            posList.Add(new Vector3(x, y, 0f));
        }

        // Starting difficulty by saved best radius: for example 800 falls in the under-1000 tier,
        // giving minimum speed 2.5, speed spread 2.3 and delay 0.12. The last two tiers use the
        // same values.
        if (DataManager.Instance.BestRadius < 400)
        {
            meteorSpeedMin = 2f;
            bet = 2f;
            spawnDelay = 0.18f;
        }
        else if (DataManager.Instance.BestRadius < 750)
        {
            meteorSpeedMin = 2.2f;
            bet = 2.2f;
            spawnDelay = 0.15f;

        }
        else if (DataManager.Instance.BestRadius < 1000)
        {
            meteorSpeedMin = 2.5f;
            bet = 2.3f;
            spawnDelay = 0.12f;
        }
        else if (DataManager.Instance.BestRadius < 1500)
        {
            meteorSpeedMin = 2.8f;
            bet = 2.4f;
            spawnDelay = 0.1f;
        }
        else if (DataManager.Instance.BestRadius < 2000)
        {
            meteorSpeedMin = 3.0f;
            bet = 2.5f;
            spawnDelay = 0.1f;

        }
        else
        {
            meteorSpeedMin = 3.0f;
            bet = 2.5f;
            spawnDelay = 0.1f;
        }

        // Setup ends with the object inactive, so the round begins when other code activates it
        // and OnEnable runs.
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        ADSManager.Instance.isGame = true;
        flowerCreator.gameObject.SetActive(true);
        onMoneyChange(money);
        // Started by name so that StopCoroutine with the same string can stop them later.
        StartCoroutine("SpawnMeteorUpdate");
        StartCoroutine("SpawnItemUpdate");
        StartCoroutine("MeteorEventUpdate");
    }
    IEnumerator SpawnItemUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(1f);
        while (true)
        {
            if (Util.userTimeScale != 0)
            {
                // Once per wait, each counter gains Util.userTimeScale; at scale 1 the counters
                // reach 24 and 30 after that many iterations, and each then rolls a 50% chance
                // (Range(0, 2) returns 0 or 1) to spawn an item before resetting.
                itemSpawnTime1 += Util.userTimeScale;
                itemSpawnTime2 += Util.userTimeScale;
                if (itemSpawnTime1 >= 24)
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        SpawnItem();
                    }
                    itemSpawnTime1 = 0;
                }
                if (itemSpawnTime2 >= 30)
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        SpawnItem();
                    }
                    itemSpawnTime2 = 0;
                }
            }
            else if (playerController.gameObject.activeSelf)
            {
                // While user time is stopped, items take the player's stored scale instead of
                // advancing the timers.
                itemCreator.itemScale = playerController.oldScale;
            }
            yield return waitSec;
        }
    }
    private void SpawnItem()
    {
        Vector3 pos = posList[UnityEngine.Random.Range(0, 360)];
        // Spawn radius, for example 13 + collider radius 1 + scale (1,1,1) magnitude 1.732 ×
        // orthographic size 5 × 0.2 = about 15.73 units from the circle's center.
        float spawnRadius = minMeteorSpawnRadius + earthCollider.radius + earthModelObject.GetComponent<Transform>().localScale.magnitude * Camera.main.orthographicSize * 0.2f;
        pos *= spawnRadius;
        // Only the earth's y is added, so the spawn circle stays centered at x = 0.
        pos.y += earthObject.GetComponent<Transform>().position.y;
        itemCreator.CreateItemObject(pos);
    }
    private IEnumerator SpawnMeteorUpdate()
    {
        // Each start, including restarts from OnResume and OneMoreRestore, waits 4 seconds and
        // then resets meteorSpeed to 1.
        yield return new WaitForSeconds(4f);
        meteorSpeed = 1;

        while (true)
        {
            Vector3 pos = posList[UnityEngine.Random.Range(0, 360)];
            float spawnRadius = minMeteorSpawnRadius + earthCollider.radius + earthModelObject.GetComponent<Transform>().localScale.magnitude * Camera.main.orthographicSize * 0.2f;
            pos *= spawnRadius;
            pos.y += earthTransform.position.y;
            // Growth is applied once per spawn and scaled by that frame's deltaTime, meteorSpeed
            // and userTimeScale; at 60 fps and scale 1, meteorSpeedMin rises about 0.007 and bet
            // about 0.0008 per spawn.
            bet += 0.05f * meteorSpeed * Time.deltaTime * Util.userTimeScale;
            if (meteorSpeedMin < 30)
            {
                meteorSpeedMin += 0.42f * meteorSpeed * Time.deltaTime * Util.userTimeScale;
            }
            else
            {
                meteorSpeedMin += 0.41f * meteorSpeed * Time.deltaTime * Util.userTimeScale;
            }
            // Meteor speed is drawn from [meteorSpeedMin, meteorSpeedMin + bet], so bet is the
            // width of the speed range.
            meteorSpeedMax = meteorSpeedMin + bet;
            // Meteor size is 0.9 to 1.0 times 0.8 of the player's scale magnitude; when creation
            // returns false the loop waits one extra spawnDelay, two in total.
            if (!meteorCreator.CreateMeteorObject(UnityEngine.Random.Range(meteorSpeedMin, meteorSpeedMax),
                pos, UnityEngine.Random.Range(0.9f, 1f) * (playerController.GetComponent<Transform>().localScale.magnitude * 0.8f)))
            {
                yield return new WaitForSeconds(spawnDelay);
            }
            
            yield return new WaitForSeconds(spawnDelay);
        }
    }
    private IEnumerator MeteorEventUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(30f);
        WaitForSeconds waitSec2 = new WaitForSeconds(2f);
        WaitForSeconds waitSec3 = new WaitForSeconds(10f);
        while (true)
        {
            // Each cycle waits 30 seconds, then with 50% chance announces a white or red event
            // (equally likely), raising the cap to 6 white or 4 red 2 seconds after the
            // announcement; 10 seconds later the caps return to 1.
            yield return waitSec;
            int rand1 = UnityEngine.Random.Range(0, 2);
            if (rand1 == 0)
            {
                int rand2 = UnityEngine.Random.Range(0, 2);
                if (rand2 == 0)
                {
                    onMeteorEvent(MeteorType.eWhite);
                    yield return waitSec2;
                    maxWhiteMeteor = 6;
                }
                else
                {
                    onMeteorEvent(MeteorType.eRed);
                    yield return waitSec2;
                    maxRedMeteor = 4;
                }
            }
            else if (rand1 == 1)
            {
                maxWhiteMeteor = 1;
                maxRedMeteor = 1;
            }
            else
            {
                maxWhiteMeteor = 1;
                maxRedMeteor = 1;
            }
            yield return waitSec3;
            maxWhiteMeteor = 1;
            maxRedMeteor = 1;
        }
    }
    /// <summary>
    /// Slow motion lasts about 6 seconds at 0.35 speed, with spawnDelay five times longer. Speed
    /// then ramps back by 0.5 per second, taking about 1.3 seconds from 0.35 to 1. The *5 here and
    /// the *0.2 at the end must stay paired, or spawnDelay drifts; OneMoreRestore may undo it first.
    /// </summary>
    public IEnumerator SlowMeteorSpeed()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.5f);
        slowTime = 0f;
        meteorSpeed = 0.35f;
        spawnDelay *= 5;
        slowSpawnDelay = true;
        clockSprite.SetActive(true);
        // The screen pulse runs in parallel and ends on its own, independent of the slow-motion
        // timing.
        StartCoroutine("SlowScreenEffectUpdate");
        while (true)
        {
            yield return waitSec;
            slowTime += 0.5f;
            if (slowTime >= 6f)
            {
                break;
            }
        }
        while (true)
        {
            if (meteorSpeed < 1f)
            {
                // Unlike the other ramps, this one is not scaled by Util.userTimeScale.
                meteorSpeed += 0.5f * Time.deltaTime;
            }
            else
            {
                meteorSpeed = 1;
                break;
            }
            if (meteorSpeed == 0.8f)
            {
                meteorSpeed += 0.1f;
            }
            yield return null;
        }
        if (slowSpawnDelay)
        {
            spawnDelay *= 0.2f;
        }
        slowSpawnDelay = false;
        meteorSpeed = 1;
    }
    private IEnumerator SlowScreenEffectUpdate()
    {
        float theta = 0;
        while (true)
        {
            // Alpha is sin(theta) − 0.5, above zero only between 30° and 150° of each turn, giving
            // two pulses over 720°.
            theta += 2.5f;
            slowScreenEffect.color = new Color(1, 1, 1, Mathf.Sin(theta* Mathf.Deg2Rad) - 0.5f);
            if (theta > 180 && theta < 360)
            {
                // The dark half-turns are skipped fast: from 182.5 the steps go 232.5, 285, 337.5,
                // 390, about four frames instead of seventy-two.
                theta += 50;
            }
            else if(theta > 540 && theta < 720)
            {
                theta += 50;
            }
            if(theta > 720) {
                break;
            }
            yield return null;
        }
        // Alpha ends at exactly 0 whatever value the last frame left.
        slowScreenEffect.color = new Color(1, 1, 1, 0);
    }
    public void OnRadiusChange(float _radius)
    {
        // Each radius change shortens spawnDelay by a band-dependent rate times deltaTime and
        // userTimeScale; at 0.12 and 60 fps that is about 0.00017 per call. A step can dip
        // slightly below 0.025 before the next call clamps it back.
        if (spawnDelay > 0.1f)
        {
            spawnDelay -= 0.01f * Time.deltaTime * Util.userTimeScale;
        }
        else if (spawnDelay > 0.055f)
        {
            spawnDelay -= 0.007f * Time.deltaTime * Util.userTimeScale;
        }
        else if (spawnDelay > 0.03f)
        {
            spawnDelay -= 0.006f * Time.deltaTime * Util.userTimeScale;
        }

        else if (spawnDelay > 0.025f)
        {
            spawnDelay -= 0.004f * Time.deltaTime * Util.userTimeScale;

        }
        else
        {
            spawnDelay = 0.025f;
        }

    }
    public void OnPause()
    {
        // Only meteor spawning stops; item and event coroutines keep running.
        StopCoroutine("SpawnMeteorUpdate");
      
    }
    public void OnResume()
    {
        // Restarting means the 4-second opening wait applies again after every resume.
        StartCoroutine("SpawnMeteorUpdate");
    }
    public void OnOneMore()
    {
        isOneMore = true;
        if (meteorCreator.meteorList.Count > 0)
        {
            // Deactivates a snapshot array, so the loop does not depend on meteorList staying
            // unchanged while Deactivate runs.
            MeteorObject[] meteorArray = meteorCreator.meteorList.ToArray();
            for (int i = 0; i < meteorArray.Length; ++i)
            {
                meteorArray[i].Deactivate();
            }
        }
    }
    private IEnumerator OneMoreRestore()
    {
        yield return new WaitForSeconds(4f);
        // After a 4-second pause the event and meteor loops restart from the start of their
        // cycles.
        StartCoroutine("MeteorEventUpdate");
        StartCoroutine("SpawnMeteorUpdate");
        meteorSpeed = 0.8f;
		spawnDelay *= 5;

        float speed = meteorSpeed;
        float offset = 0.001f;
        while(true)
        {
            if (speed < 1f)
            {
                offset += 0.001f;
                // The increment itself grows by 0.001 each frame, so the climb from 0.8 to 1
                // accelerates; at 60 fps and scale 1 it takes about 153 frames, roughly 2.6
                // seconds. While userTimeScale is 0 the speed stays where it is.
                speed += offset * Time.deltaTime * Util.userTimeScale;
                meteorSpeed = speed;
            }
            else
            {
                speed = 1f;
                meteorSpeed = speed;
                break;
            }
            yield return null;
        }

		// Both meteor counts restart at 1 once the ramp is done.
		redMeteorCount = 1;
		whiteMeteorCount = 1;
		// This undoes the *5 above. If slow motion is still active, the extra *0.2 also undoes
		// that slowdown early, and clearing the flag keeps SlowMeteorSpeed from undoing it again.
		spawnDelay *= 0.2f;
		if(slowSpawnDelay)
		{
			spawnDelay *= 0.2f;
			slowSpawnDelay = false;
		}
	
    }
    public void OnGameOver()
    {
        // The item coroutine is not stopped here and keeps running.
        StopCoroutine("MeteorEventUpdate");
        StopCoroutine("SpawnMeteorUpdate");
    }
    public void OnEndGame()
    {
        StopCoroutine("SpawnMeteorUpdate");
        // Clears every live meteor and item after stopping meteor spawning; meteors are
        // deactivated from a snapshot array, items by index over itemList.
        MeteorObject[] meteorArray = meteorCreator.meteorList.ToArray();
        for (int i = 0; i < meteorArray.Length; ++i)
        {
            meteorArray[i].Deactivate();
        }
        for (int i = 0; i < itemCreator.itemList.Count; ++i)
        {
            itemCreator.itemList[i].Deactivate();
        }
    }
}
