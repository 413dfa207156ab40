/*
 * Runs a ladder-draw hatch screen: on enable it picks one of four ladders, loads the current
 * character's two sprite frames, initializes the eggs, and starts idle walking and frame-flipping
 * coroutines. A button press spends 1000 money, gets a node route and a destination egg for that
 * ladder and button from Util, and starts GotchaUpdate. GotchaUpdate plays the round as a chain of
 * phases: it reveals the ladder, walks the route, opens the target egg, shows the hatched
 * character's info and records it. The gotchaGo flag ties these together: it is set on the press
 * and cleared only at the end of GotchaUpdate, and every close path returns early while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GotchaManager : MonoBehaviour
{
    private GameManager gameMgr;
    private ADSManager adsMgr;
    private AudioManager audioMgr;
    [SerializeField]
    private List<GameObject> ladderList;
    [SerializeField]
    private List<GameObject> eggList;
    [SerializeField]
    private Image playerImage;
    [SerializeField]
    private GameObject buttonsTransform;
    /// <summary>
    /// Holds the route as indices into the active LadderObject's nodes; OnButtonClick replaces it
    /// and GotchaUpdate visits it from the first entry to the last.
    /// </summary>
    [SerializeField]
    private List<int> nodes;
    [SerializeField]
    private GameObject kissHeart;
    [SerializeField]
    private Image foreGround;
    [SerializeField]
    private Image coverImage;
    [SerializeField]
    private Text coverText;
    [SerializeField]
    private Image coverCoinImage;
    [SerializeField]
    private Text coverCoinText;
    [SerializeField]
    private Text coverGuideText;
    [SerializeField]
    private Transform eggTransform;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Text charNameText;
    [SerializeField]
    private Text charRarityText;
    [SerializeField]
    private Text charAbilityText;
    /// <summary>
    /// Invoked on each close path and also on a button press, so it must be assigned before the
    /// screen can be used or those calls throw.
    /// </summary>
    public Action onGotchaClose;

    private Transform uiCanvasTransform;
    private LadderObject curLadderObject;
    private List<Sprite> playerSpriteList;
    /// <summary>
    /// One-based ladder number from 1 to 4; the list lookups subtract one, while Util receives it
    /// unchanged.
    /// </summary>
    private int ladderIdx;
    private int targetEggIdx;
    /// <summary>
    /// True from a button press until GotchaUpdate finishes; while set, Escape, the close button
    /// and the OK button all do nothing.
    /// </summary>
    private bool gotchaGo;
    /// <summary>
    /// Stays null until a button is pressed, which is why the close paths check it before
    /// destroying its dino image.
    /// </summary>
    private EggObject targetEgg;

    void Awake()
    {
        this.gameMgr = FindObjectOfType<GameManager>();
        this.adsMgr = ADSManager.Instance;
        this.audioMgr = AudioManager.Instance;
        this.playerSpriteList = new List<Sprite>();

        // Clips are registered under a key plus a resource name, and the rest of the class plays
        // them by key only.
        this.audioMgr.AddBGM("gotcha", "gotcha_bgm");
        this.audioMgr.AddEffect("gotcha_button", "gotcha_button");
        this.audioMgr.AddEffect("gotcha_kiss", "gotcha_love");
        this.audioMgr.AddEffect("gotcha_egg_attack", "gotcha_egg_attack");
        this.audioMgr.AddEffect("gotcha_egg_open", "gotcha_egg_open");
    }

    public void OnEnable()
    {
        this.adsMgr.ShowInterstitial();

        if (DataManager.Instance.IsBGMOn == true)
        {
            this.audioMgr.IsBGMOn = true;
            this.audioMgr.PlayBGM("gotcha");
        }

        this.uiCanvasTransform = GameObject.FindGameObjectWithTag("UICanvas").GetComponent<Transform>();
        
        // 사다리 조합
        this.ladderIdx = UnityEngine.Random.Range(1, 5);
        this.ladderList[this.ladderIdx-1].gameObject.SetActive(true);
        this.curLadderObject = this.ladderList[this.ladderIdx-1].GetComponent<LadderObject>();
        

        // 플레이어 조합
        this.playerImage.sprite = Resources.Load<Sprite>("Sprite/Character/" + DataManager.Instance.CurCharacterID.ToString() + "_" + 0);
        // Loads frames _0 and _1, which PlayerAnimationUpdate cycles through in order.
        for (int i = 0; i < 2; i++)
        {
            this.playerSpriteList.Add(Resources.Load<Sprite>("Sprite/Character/" + DataManager.Instance.CurCharacterID.ToString() + "_" + i));
        }

        // Half the time every egg gets Init(1); otherwise each egg rolls 0 or 1 until one rolls 0,
        // and every later egg gets 1, so at most one egg receives 0. Example: rolls 1, 0 give eggs
        // 1, 0, 1, 1 for four eggs.
        int rareEggCnt = 0;

        int rand = UnityEngine.Random.Range(0, 2);
        if (rand == 0)
        {
            for (int i = 0; i < this.eggList.Count; i++)
            {
                if (rareEggCnt < 1)
                {
                    rand = UnityEngine.Random.Range(0, 2);

                    if (rand == 0)
                    {
                        rareEggCnt++;
                    }

                    this.eggList[i].GetComponent<EggObject>().Init(rand);
                }
                else
                {
                    this.eggList[i].GetComponent<EggObject>().Init(1);
                }
            }
        }
        else if (rand == 1)
        {
            for (int i = 0; i < this.eggList.Count; i++)
            {
                this.eggList[i].GetComponent<EggObject>().Init(1);
            }
        }
        // Started by name so that StopCoroutine can later stop them with the same string.
        base.StartCoroutine("PlayerHangAroundUpdate");
        base.StartCoroutine("PlayerAnimationUpdate");
    }

    public void OnDisable()
    {
        this.audioMgr.IsBGMOn = false;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            if (this.gotchaGo == true)
            {
                return;
            }

            this.onGotchaClose();
            Destroy(this.gameObject);
            // After a round the hatched pet lives under the UI canvas and goes separately.
            if (this.targetEgg != null)
            {
                Destroy(this.targetEgg.dinoImage.gameObject);
            }
        }
    }

    public void OnButtonClick(int _idx)
    {
        this.audioMgr.PlayEffect("gotcha_button");
        // The cost is taken before any animation runs, and onMoneyChange is told the new total.
        DataManager.Instance.Money -= 1000;
        this.gameMgr.onMoneyChange(DataManager.Instance.Money);
        // The route and the destination both come from the same ladder number and button index, so
        // the egg reached matches the last node walked.
        this.nodes = Util.GetLadderRoute(ladderIdx, _idx);
        this.targetEgg = this.eggList[Util.GetLadderDestination(ladderIdx, _idx)].GetComponent<EggObject>();
        this.targetEggIdx = Util.GetLadderDestination(ladderIdx, _idx);

        base.StartCoroutine("GotchaUpdate");

        this.playerImage.GetComponent<DOTweenAnimation>().DOPlayById("Rot");

        this.buttonsTransform.SetActive(false);

        // Stops the idle wandering so it does not fight GotchaUpdate's movement; the sprite-frame
        // coroutine keeps running until the egg opens.
        base.StopCoroutine("PlayerHangAroundUpdate");

        onGotchaClose();
        gotchaGo = true;
    }

    public void OnCloseButtonClick()
    {
        if (this.gotchaGo == true)
        {
            return;
        }

        this.onGotchaClose();
        Destroy(this.gameObject);
        if (this.targetEgg != null)
        {
            Destroy(this.targetEgg.dinoImage.gameObject);
        }
    }

    /// <summary>
    /// Moves the player sideways at 130 local units per second, and every two seconds picks left or
    /// right at random. Facing is flipped with a 180 degree Y rotation rather than a mirrored
    /// sprite.
    /// </summary>
    IEnumerator PlayerHangAroundUpdate()
    {
        float time = 0f;
        Vector3 moveDir = new Vector3(1f, 0f, 0f);

        while (true)
        {
            time += Time.deltaTime;

            if (time > 2f)
            {
                int rand = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    moveDir = new Vector3(1f, 0f, 0f);
                    this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                else
                {
                    moveDir = new Vector3(-1f, 0f, 0f);
                    this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 180f, 0f);
                }

                time = 0f;
            }

            this.playerImage.GetComponent<Transform>().localPosition += (moveDir * 130f * Time.deltaTime);
            // Keeps x within -300 to 300 and forces z to 0, so the wander stays inside the panel.
            this.playerImage.GetComponent<Transform>().localPosition = new Vector3(Mathf.Clamp(playerImage.GetComponent<Transform>().localPosition.x, -300f, 300f), this.playerImage.GetComponent<Transform>().localPosition.y, 0f);

            yield return null;
        }
    }

    IEnumerator PlayerAnimationUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.1f);
        int nowAni = 0;

        while (true)
        {
            this.playerImage.sprite = this.playerSpriteList[nowAni];
            // Resizes the image to each frame's own pixel size, since the two frames may differ.
            this.playerImage.SetNativeSize();
            yield return waitSec;
            nowAni++;
            if (nowAni >= this.playerSpriteList.Count)
            {
                nowAni = 0;
            }
        }
    }

    /// <summary>
    /// Each phase is a loop that runs once per frame and breaks when its condition is met, and the
    /// next phase starts only after that. Lerp with a fixed factor makes the speed depend on frame
    /// rate.
    /// </summary>
    IEnumerator GotchaUpdate()
    {
        int nowIdx = 0;
        int destIdx = 0;
        float theta = 0f;

        while (true)
        {
            // Each frame closes 5% of the remaining gap to the target; the alpha fades drop by 2
            // per second, so they reach zero in about half a second.
            this.eggTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(this.eggTransform.GetComponent<RectTransform>().anchoredPosition3D, new Vector3(0f, 289f, 0f), 0.05f);
            this.buttonsTransform.GetComponent<Transform>().localPosition = Vector3.Lerp(this.buttonsTransform.GetComponent<Transform>().localPosition, new Vector3(0f, -121f, 0f), 0.05f);
            this.curLadderObject.GetComponent<Transform>().localScale = Vector3.Lerp(this.curLadderObject.GetComponent<Transform>().localScale, new Vector3(1f, 1f, 1f), 0.05f);
            this.coverImage.color -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverImage.GetComponent<Outline>().effectColor -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverCoinImage.color -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverCoinText.color -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverText.color  -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverGuideText.color -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;
            this.coverImage.GetComponent<Transform>().localScale = Vector3.Lerp(this.coverImage.GetComponent<Transform>().localScale, new Vector3(1f, 1.6f, 1f), 0.05f);
            
            // Lerp never quite arrives, so a 0.005 margin ends the phase and the values are
            // snapped. Example: from a scale y of 1.0 the gap of 0.6 shrinks by 0.95 per frame and
            // falls under 0.005 after about 93 frames.
            if (this.coverImage.GetComponent<Transform>().localScale.y >= 1.595f)
            {
                this.buttonsTransform.GetComponent<Transform>().localPosition = new Vector3(0f, -121f, 0f);
                this.eggTransform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 289f, 0f);
                this.coverImage.GetComponent<Transform>().localScale = new Vector3(1f, 1.6f, 1f);
                this.coverImage.gameObject.SetActive(false);
                this.curLadderObject.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
                break;
            }

            yield return null;
        }

        // Walks at a constant 5 world units per second to the first route node, until within 0.1
        // of it.
        Vector3 destPos = this.curLadderObject.nodes[this.nodes[0]].position;
        Vector3 moveDir;

        while (true)
        {
            moveDir = (destPos - this.playerImage.GetComponent<Transform>().position);
            moveDir.Normalize();

            // Theta advances 10 degrees per frame, so the 5 degree Z wobble repeats every 36
            // frames.
            theta += 10f;

            if (theta >= 360f)
            {
                theta = 0f;
            }

            this.playerImage.GetComponent<Transform>().position += (moveDir * 5f * Time.deltaTime);
            this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, this.playerImage.GetComponent<Transform>().localEulerAngles.y, 5f * Mathf.Sin(theta * Mathf.Deg2Rad));

            if ((this.playerImage.GetComponent<Transform>().position - destPos).magnitude <= 0.1f)
            {
                break;
            }

            yield return null;
        }

        // Walks the remaining nodes, easing 7% of the gap per frame, and moves on to the next node
        // once within 0.1.
        nowIdx = 0;
        destIdx = 1;

        while (true)
        {
            destPos = this.curLadderObject.nodes[this.nodes[destIdx]].position;
            moveDir = (destPos - this.playerImage.GetComponent<Transform>().position);
            moveDir.Normalize();

            theta += 10f;

            if (theta >= 360f)
            {
                theta = 0f;
            }

            this.playerImage.GetComponent<Transform>().position = Vector3.Lerp(this.playerImage.GetComponent<Transform>().position, destPos, 0.07f);
            this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, this.playerImage.GetComponent<Transform>().localEulerAngles.y, 5f * Mathf.Sin(theta * Mathf.Deg2Rad));

            Vector3 dir = destPos - this.playerImage.GetComponent<Transform>().position;

            // Faces right when the node is to the right and left otherwise, while keeping the
            // wobble's Z angle.
            if (dir.x > 0)
            {
                this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 0f, this.playerImage.GetComponent<Transform>().localEulerAngles.z);
            }
            else
            {
                this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 180f, this.playerImage.GetComponent<Transform>().localEulerAngles.z);
            }

            if (dir.magnitude <= 0.1f)
            {
                // The last route entry is the final stop, so the walk ends there and the tween is
                // paused.
                if (destIdx >= this.nodes.Count - 1) //목적지 없으면
                {
                    this.playerImage.GetComponent<DOTweenAnimation>().DOPause();
                    break;
                }

                nowIdx = destIdx;
                destIdx++;
            }

            yield return null;
        }

        // Fades every egg except the one the route ended at.
        for (int i = 0; i < this.eggList.Count; i++)
        {
            if (i == targetEggIdx)
            {
                continue;
            }

            this.eggList[i].GetComponent<EggObject>().FadeOut();
        }

        float time = 0f;
        this.playerImage.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 0f, 0f);

        while (true)
        {
            time += Time.deltaTime;
            // For one second, eases 5% per frame toward a point offset by (-1, -0.5) world units
            // from the target egg, then z is reset so the UI element stays on the canvas plane.
            this.playerImage.GetComponent<RectTransform>().position = (Vector2)this.playerImage.GetComponent<RectTransform>().position + (((Vector2)this.targetEgg.GetComponent<RectTransform>().position + new Vector2(-1f, -0.5f)) - (Vector2)this.playerImage.GetComponent<RectTransform>().position) * 0.05f;
            this.playerImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(this.playerImage.GetComponent<RectTransform>().anchoredPosition3D.x, this.playerImage.GetComponent<RectTransform>().anchoredPosition3D.y, 0f);

            if (time > 1f)
            {
                break;
            }

            yield return null;
        }

        this.playerImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(this.playerImage.GetComponent<RectTransform>().anchoredPosition3D.x , this.playerImage.GetComponent<RectTransform>().anchoredPosition3D.y , 0f);
        this.playerImage.GetComponent<DOTweenAnimation>().DOPlayById("Attack");
        this.targetEgg.Open();
        // The two attack sounds and the open sound follow at 0.2 second intervals.
        yield return new WaitForSeconds(0.2f);
        this.audioMgr.PlayEffect("gotcha_egg_attack");
        yield return new WaitForSeconds(0.2f);
        this.audioMgr.PlayEffect("gotcha_egg_attack");
        yield return new WaitForSeconds(0.2f);
        this.audioMgr.PlayEffect("gotcha_egg_open");

        // Freezes the sprite frames so the attack and kiss tweens show a steady image.
        base.StopCoroutine("PlayerAnimationUpdate");

        for (int i = 0; i < this.eggList.Count; i++)
        {
            this.eggList[i].GetComponent<EggObject>().DisappearEgg();
        }

        yield return new WaitForSeconds(4f);

        this.playerImage.GetComponent<DOTweenAnimation>().DOPlayById("Kiss");
        int count = 0;

        // Each pass waits 1.5 seconds in total and spawns one heart; count reaches 3 on the third
        // pass and the loop ends, so three hearts appear.
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            this.audioMgr.PlayEffect("gotcha_kiss");

            yield return new WaitForSeconds(1f);

            GameObject obj = Instantiate(this.kissHeart);
            obj.GetComponent<RectTransform>().SetParent(this.GetComponent<Transform>());
            // Player position plus the offset to the dino image works out to the dino image's own
            // position, so each heart appears on it.
            obj.GetComponent<RectTransform>().position = this.playerImage.GetComponent<RectTransform>().position + (this.targetEgg.dinoImage.GetComponent<RectTransform>().position - this.playerImage.GetComponent<RectTransform>().position);
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(obj.GetComponent<RectTransform>().anchoredPosition3D.x, obj.GetComponent<RectTransform>().anchoredPosition3D.y, 0f);
            count++;

            if(count > 2)
            {
                break;
            }
        }

        yield return new WaitForSeconds(2f);

        this.foreGround.gameObject.SetActive(true);
        // Reparenting to the UI canvas lets the hatched dino be shown above the foreground.
        this.targetEgg.dinoImage.GetComponent<RectTransform>().SetParent(this.uiCanvasTransform);

        while (true)
        {
            yield return null;

            // Alpha rises by one per second, and meanwhile the dino eases toward the center at
            // triple size.
            this.foreGround.color += new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
            this.targetEgg.dinoImage.GetComponent<RectTransform>().localPosition = Vector3.Lerp(this.targetEgg.dinoImage.GetComponent<RectTransform>().localPosition, new Vector3(0f, 0f, 0f), 0.1f);
            this.targetEgg.dinoImage.GetComponent<RectTransform>().localScale = Vector3.Lerp(this.targetEgg.dinoImage.GetComponent<RectTransform>().localScale, new Vector3(3f, 3f, 3f), 0.1f);

            if (this.foreGround.color.a >= 0.99f)
            {
                this.charNameText.text = Util.GetCharacterInfo(this.targetEgg.id).Name;

                // Only N, U and R are mapped; any other rarity leaves the text as it was.
                switch (Util.GetCharacterInfo(this.targetEgg.id).Rarity)
                {
                    case "N":
                        this.charRarityText.text = "normal";
                        break;
                    case "U":
                        this.charRarityText.text = "unique";
                        break;
                    case "R":
                        this.charRarityText.text = "legendary";
                        break;
                }

                // New ids are both added to the in-memory list and saved in ObscuredPrefs under
                // the id as key, so a repeat hatch is not recorded twice.
                if(DataManager.Instance.characterList.Contains(this.targetEgg.id) == false)
                {
                    DataManager.Instance.characterList.Add(this.targetEgg.id);
                    ObscuredPrefs.SetInt(this.targetEgg.id.ToString(), 1);
                }

                if (Util.GetCharacterInfo(this.targetEgg.id).Type != "NONE")
                {
                    this.charAbilityText.text = Util.GetCharacterInfo(this.targetEgg.id).Type;
                }
                else
                {
                    this.charAbilityText.text = string.Empty;
                }

                // 업적 달성
                if (DataManager.Instance.characterList.Count == 2)
                {
                    SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_1", 100.0f);
                }
                else if (DataManager.Instance.characterList.Count == 11)
                {
                    SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_2", 100.0f);
                }
                else if (DataManager.Instance.characterList.Count == 21)
                {
                    SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_3", 100.0f);
                }
                else if (DataManager.Instance.characterList.Count == 31)
                {
                    SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_4", 100.0f);
                }
                this.charNameText.gameObject.SetActive(true);
                this.charRarityText.gameObject.SetActive(true);
                this.charAbilityText.gameObject.SetActive(true);
                this.okButton.gameObject.SetActive(true);

                break;
            }
        }

        // Clearing the flag here is what lets the OK, close and Escape paths work again.
        this.gotchaGo = false;
    }

    public void OnOkButtonClicked()
    {
        if (this.gotchaGo == true)
        {
            return;
        }

        this.audioMgr.PlayEffect("select");
        this.onGotchaClose();
        Destroy(this.gameObject);
        // The dino image has been reparented to the UI canvas, so destroying this object does not
        // remove it.
        Destroy(this.targetEgg.dinoImage.gameObject);
    }
}
