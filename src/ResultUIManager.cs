/*
 * Runs the end-of-round result screen: it counts the round's score up on screen, saves the best
 * score and money to DataManager, and offers a rewarded-ad coin bonus, an in-app purchase panel, a
 * gotcha window, leaderboard, achievements, sharing and a return to the "game" scene. Awake builds
 * a hidden pool of 100 coin objects and then deactivates the screen, so the per-visit setup runs
 * in OnEnable each time it is shown. Boolean flags shared by the handlers coordinate the buttons:
 * inappButton blocks most buttons, isFreecoin limits the reward to one per showing, isGotchaOn and
 * isPurchase track open panels, and isExitWindowOn tracks the exit prompt. Coroutines drive the
 * count-up, the coin fly-in and the cash button widening and narrowing frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultUIManager : MonoBehaviour
{
    [SerializeField] private GameManager gameMgr;
    [SerializeField] private EarthObject earthObject;
    [SerializeField] private Text resultScoreText;
    [SerializeField] private Text bestScoreText;
    [SerializeField] private Image cashButtonBackground;
    [SerializeField] private Image cashButtonImage;
    [SerializeField] private Image freeCoinButtonBackground;
    [SerializeField] private Image freeCoinButtonImage;
    [SerializeField] private Button freeCoinButton;
    [SerializeField] private Button cashButton;
    [SerializeField] private Button closeInAppButton;
    [SerializeField] private Button gotchaButton;
    [SerializeField] private Button achievementButton;
    [SerializeField] private Button rankingButton;
    [SerializeField] private Button shareButton;
    [SerializeField] private List<Button> purchaseButtonList;
    [SerializeField] private Image gotchaButtonImage;
    [SerializeField] private Image gotchaButtonBackground;
    [SerializeField] private GameObject inAppPurchase;
    [SerializeField] private GameObject coin;
    [SerializeField] private GameObject prGotchaGameObject;
    [SerializeField] private Transform freeCoinTransform;
    [SerializeField] private RectTransform coinUITransform;
    [SerializeField] private Transform leftSidePlanets;
    [SerializeField] private Transform rightSidePlanets;
    [SerializeField] private Transform gotchaTransform;
    [SerializeField] private GameObject prExitWindow;
    [SerializeField] private UniShare uniShareObject;
    [SerializeField] private Transform buttonTransform;
    [SerializeField] private GameObject loadingImage;
    [SerializeField] private Transform freeCoinTextBox;
    [SerializeField] private Transform gotchaTextbox;

    /// <summary>
    /// Taken from the singletons in Awake, so those singletons must already exist when this
    /// component wakes.
    /// </summary>
    private AudioManager audioMgr;
    private ADSManager adsMgr;
    private Transform resultTransform;
    /// <summary>
    /// Pool of exactly 100 coins, filled in Awake; OnReward, CoinScaleUpdate and CoinMoveUpdate all
    /// index 0..99 into it.
    /// </summary>
    private List<GameObject> freeCoins;
    /// <summary>
    /// The gotcha background's colour at start-up, kept so CoinMoveUpdate can restore it after
    /// OnEnable has greyed the button.
    /// </summary>
    private Color gotchaColor;

    private bool isExitWindowOn = false;
    private bool isGotchaOn = false;
    /// <summary>
    /// Lock checked by most button handlers; set by OnCashPurchaseButton and cleared 2 seconds
    /// later by ActivateWithDelay.
    /// </summary>
    private bool inappButton = false;
    /// <summary>
    /// Set when the free coin button is pressed and reset in OnEnable, so the reward can be
    /// requested once per showing.
    /// </summary>
    private bool isFreecoin = false;
    /// <summary>
    /// True while the purchase panel is expanded; ShareOn reads it to collapse the panel after the
    /// screenshot.
    /// </summary>
    private bool isPurchase = false;

    private void Awake()
    {
        gotchaColor = gotchaButtonBackground.color;
        audioMgr = AudioManager.Instance;
        adsMgr = ADSManager.Instance;
        resultTransform = GetComponent<Transform>();
        
        freeCoins = new List<GameObject>();

        // Coins are created once here and only toggled later, so no coins are instantiated when a
        // reward arrives.
        for (int i = 0; i < 100; i++)
        {
            GameObject freeCoin = Instantiate(coin);
            freeCoin.GetComponent<Transform>().SetParent(freeCoinTransform);
            freeCoin.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
            freeCoins.Add(freeCoin);
            freeCoin.SetActive(false);
        }

        audioMgr.AddEffect("FreeCoin", "getcoin");

        // Picks which hint bubble to show: the free coin hint takes priority while FreecoinFirst
        // is 1, otherwise the gotcha hint shows while GotchaFirst is 1.
        if (DataManager.Instance.FreecoinFirst == 1)
        {
            gotchaTextbox.gameObject.SetActive(false);
            freeCoinTextBox.gameObject.SetActive(true);
        }
        else
        {
            freeCoinTextBox.gameObject.SetActive(false);
            if (DataManager.Instance.GotchaFirst == 1)
            {
                gotchaTextbox.gameObject.SetActive(true);
            }
            else
            {
                gotchaTextbox.gameObject.SetActive(false);
            }
        }
        // The screen starts hidden, so OnEnable does its work when other code activates this
        // object.
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        ADSManager.Instance.isGame = false;
        isFreecoin = false;
        audioMgr.IsBGMOn = false;
        // The count-up runs as a coroutine, so the lines below run immediately while the score
        // keeps rising over later frames.
        StartCoroutine(ResultScoreTextUpdate());

        bestScoreText.text =  gameMgr.BestRadiusScore.ToString("N0") + "KM²";
        DataManager.Instance.BestRadius = gameMgr.BestRadiusScore;
        DataManager.Instance.Money = gameMgr.Money;

        // Assigning the handler replaces any previous one, so repeated showings do not stack
        // OnReward calls.
        adsMgr.onReward = OnReward;

        for (int i = 0; i < buttonTransform.childCount; i++)
        {
            // Every child of buttonTransform must carry a DOTweenAnimation, or GetComponent
            // returns null here.
            buttonTransform.GetChild(i).GetComponent<DOTweenAnimation>().DOPlay();
        }

        // 1000 is the money threshold used throughout for allowing the gotcha; below it the button
        // is greyed and disabled.
        if (DataManager.Instance.Money < 1000)
        {
            gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
            gotchaButton.enabled = false;
            gotchaButtonBackground.color = new Color(0.1f, 0.1f, 0.1f, 0.95f);
            gotchaButtonImage.color = new Color(1, 1, 1, 0.5f);
        }

        // A loop count of -1 repeats the 0.3 s pulse with no end; OnReward pauses it with DOPause.
        freeCoinButton.GetComponent<Transform>().DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    private void Update()
    {
        // GetKey stays true every frame while Escape is held; the isExitWindowOn flag stops a new
        // window being spawned each of those frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!isExitWindowOn && !isGotchaOn)
            {
                GameObject exitWindow = Instantiate(prExitWindow, resultTransform);
                exitWindow.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f);
                exitWindow.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // The window's destroy event calls back into OnExitWindowDestroy, which clears the
                // flag so Escape can open a new one.
                exitWindow.GetComponent<ExitWindow>().onWindowDestroy += OnExitWindowDestroy;
                isExitWindowOn = true;
            }
        }
    }

    public void OnExitWindowDestroy()
    {
        isExitWindowOn = false;
    }

    private IEnumerator ResultScoreTextUpdate()
    {
        // Counts from 100 up to earthObject.Radius over several frames: unit steps until the climb
        // so far reaches Radius % 10, then steps of Radius / 10. Example with Radius 253: Radius %
        // 10 is 3, so three frames add 1 (to 103), then each frame adds 25.3, and the first value
        // at or past 253 is clamped to exactly 253.
        float resultScore = 100;
        float leftValue = earthObject.Radius;
        resultScoreText.text = resultScore.ToString("N0") + "KM²";

        while (true)
        {
            if (earthObject.Radius - leftValue >= earthObject.Radius % 10)
            {
                resultScore += earthObject.Radius / 10f;
                leftValue -= earthObject.Radius / 10f;
            }
            else
            {
                resultScore++;
                leftValue--;
            }

            resultScoreText.text = resultScore.ToString("N0") + "KM²";

            // A Radius below 100 ends the loop on the first pass, since 101 already exceeds it,
            // and the text shows the Radius.
            if (resultScore >= earthObject.Radius) 
            {
                resultScore = earthObject.Radius;
                resultScoreText.text = resultScore.ToString("N0") + "KM²";
                break;
            }
            yield return null;
        }
    }

    public void OnRankingButton()
    {
        if (inappButton)
        {
            return;
        }
        SocialPlatformManager.Instance.ShowLeaderBoard();
        // ActivateWithDelay only sets inappButton to false after 2 seconds; it does not set the
        // lock itself.
        StartCoroutine("ActivateWithDelay");
        Screen.orientation = ScreenOrientation.Portrait;
    }
    
    public void OnAchievementButton()
    {
        if (inappButton)
        {
            return;
        }
        SocialPlatformManager.Instance.ShowAchivements();
        Screen.orientation = ScreenOrientation.Portrait;
    }

    public void OnFreeCoinButton()
    {
        if (inappButton)
        {
            return;
        }
        if (isFreecoin)
        {
            return;
        }
        freeCoinButton.GetComponent<ButtonAnimation>().destroy = true;
        freeCoinButton.enabled = false;
        isFreecoin = true;

        // The coin payout happens in OnReward, which OnEnable registered as adsMgr.onReward.
        adsMgr.ShowRewardVideo();
    }

    public void OnReward()
    {    
            // Clears the free coin hint for good and, if the gotcha hint has not yet been
            // dismissed, shows that one in its place.
            DataManager.Instance.FreecoinFirst = 0;
            freeCoinTextBox.gameObject.SetActive(false);

            if (DataManager.Instance.GotchaFirst == 1)
            {
                gotchaTextbox.gameObject.SetActive(true);
            }


        // A first reward (AdsCount 0 or lower) pays a fixed 1111; later ones use the integer
        // Random.Range, whose upper bound is exclusive, so they pay 700 to 998.
        if (DataManager.Instance.AdsCount <= 0)
        {
            DataManager.Instance.Money += 1111;
        }
        else
        {
            DataManager.Instance.Money += Random.Range(700, 999);
        }
        DataManager.Instance.AdsCount++;

        for (int i = 0; i < 100; i++)
        {
            // Integer Random.Range gives 0..width-1; subtracting half the width centres the
            // spread, so with a width of 1080 the offsets fall in -540..539 from the anchor.
            float tempX = Random.Range(0, Screen.width) - Screen.width * 0.5f;
            float tempY = Random.Range(0, Screen.height) - Screen.height * 0.5f;
            float tempScale = Random.Range(1.5f, 2.0f);
            freeCoins[i].GetComponent<RectTransform>().localScale = new Vector3(tempScale, tempScale, tempScale);
            freeCoins[i].SetActive(true);
            freeCoins[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tempX, tempY, 0f);
        }
        // Both coroutines start together: the scale-down begins after 0.4 s and the fly-to-counter
        // after 2 s, so coins shrink before they move.
        StartCoroutine(CoinScaleUpdate());
        StartCoroutine(CoinMoveUpdate());
        audioMgr.PlayEffect("FreeCoin");

        freeCoinButton.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, 0);
        freeCoinButton.GetComponent<ButtonAnimation>().destroy = true;
        // Stops the looping pulse started in OnEnable and snaps the button back to its resting
        // scale and rotation.
        freeCoinButton.GetComponent<Transform>().DOPause();
        freeCoinButton.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
        freeCoinButtonBackground.color = new Color(0.1f, 0.1f, 0.1f, 0.9f);
        freeCoinButtonImage.color = new Color(1, 1, 1, 0.9f);
        freeCoinButton.enabled = false;
    }

    IEnumerator CoinScaleUpdate()
    {
        // Runs for about one second after the delay; each frame moves each coin's scale 40% of the
        // way to 1, so a scale of 2 becomes 1.6, then 1.36, then 1.216.
        yield return new WaitForSeconds(0.4f);
        
        freeCoinButtonBackground.color = new Color(0.1f, 0.1f, 0.1f, 0.9f);
        freeCoinButtonImage.color = new Color(1, 1, 1, 0.9f);
        
        Vector3 destVec = new Vector3(1, 1, 1);
        float time = 0f;
        while (true)
        {
            for (int i = 0; i < 100; i++)
            {
                freeCoins[i].GetComponent<RectTransform>().localScale = Vector3.Lerp(freeCoins[i].GetComponent<RectTransform>().localScale, destVec, 0.4f);
            }
            
            if (time >= 1f)
            {
                break;    
            }
            yield return null;
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Each frame pulls each coin 15% closer to the money counter and hides coins within 0.1 units
    /// of it. The loop stops once more than 2 seconds have passed.
    /// </summary>
    IEnumerator CoinMoveUpdate()
    {
        yield return new WaitForSeconds(2f);
        
        float time = 0f;
        bool active = false;
        while (true)
        {
            time += Time.deltaTime;
            for (int i = 0; i < 100; i++)
            {
                freeCoins[i].GetComponent<RectTransform>().position = Vector3.Lerp(freeCoins[i].GetComponent<RectTransform>().position, coinUITransform.position, 0.15f);
                if((freeCoins[i].GetComponent<RectTransform>().position - coinUITransform.position).magnitude < 0.1f)
                {
                    // onMoneyChange fires once, on the first coin to arrive, so the displayed
                    // money updates a single time with the new total.
                    if (!active)
                    {
                        gameMgr.onMoneyChange(DataManager.Instance.Money);
                        active = true;
                    }                                   
                    freeCoins[i].SetActive(false);
                }                            
            }

            if (time > 2f)
            {
                break;
            }
            yield return null;
        }

        // After the payout the money may now reach 1000, so the gotcha button is re-enabled with
        // its saved colour and full alpha and given the same pulse as the free coin button.
        if (isGotchaOn == false)
        {
            if (DataManager.Instance.Money >= 1000)
            {
                gotchaButton.GetComponent<Transform>().DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
                if (!isGotchaOn)
                {
                    gotchaButton.GetComponent<ButtonAnimation>().destroy = false;
                    gotchaButton.enabled = true;
                    gotchaButtonBackground.color = gotchaColor;
                    gotchaButtonImage.color = new Color(gotchaButtonImage.color.r, gotchaButtonImage.color.g, gotchaButtonImage.color.b, 1);
                }
                
            }
            else
            {
                gotchaButton.enabled = false;
                gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
            }
        }
    }

    public void OnCashPurchaseButton(int _idx)
    {
        if (inappButton)
        {
            return;
        }
        // Locks the other buttons during the purchase call; ActivateWithDelay lifts the lock 2
        // seconds later whatever the outcome.
        inappButton = true;
        
        IapManager.Instance.buy(_idx);
        
        StartCoroutine("ActivateWithDelay");
    }

    IEnumerator ActivateWithDelay()
    {
        yield return new WaitForSeconds(2f);
        inappButton = false;
    }

    public void OnCashButton()
    {
        // 인앱창을 모두 활성화
        StartCoroutine(CashButtonUpdate());

        // The gotcha and free coin buttons are disabled while the panel is open;
        // OnCloseInAppButton re-enables them.
        closeInAppButton.enabled = true;

        gotchaButton.enabled = false;
        freeCoinButton.enabled = false;
    }

    IEnumerator CashButtonUpdate()
    {
        // Each frame closes 20% of the remaining gap to 700 px. From 200 px the gap goes 500, 400,
        // 320 and so on, reaching 1 px (width 699) after about 28 frames, after which the purchase
        // panel is shown.
        while (true)
        {
            cashButton.enabled = false;
            isPurchase = true;
            // The width is read back from rect.width each frame, so the lerp continues from the
            // width actually applied.
            float width = Mathf.Lerp(cashButtonBackground.GetComponent<RectTransform>().rect.width, 700f, 0.2f);
            cashButtonBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 140f);
            cashButtonImage.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(cashButtonImage.GetComponent<RectTransform>().anchoredPosition, new Vector2(-282f, 128f), 0.2f);
            
            if (cashButtonBackground.GetComponent<RectTransform>().rect.width >= 699f)
            {
                break;
            }
            yield return null;
        }
        inAppPurchase.SetActive(true);
    }

    public void OnCloseInAppButton()
    {
        StartCoroutine(CashButtonBackwards());

        // Restores buttons to their state before the panel opened: the gotcha only if no gotcha is
        // open and money is at least 1000, and the free coin button only if it was not already
        // used.
        if (isGotchaOn == false)
        {
            if (DataManager.Instance.Money >= 1000)
            {
                gotchaButton.GetComponent<ButtonAnimation>().destroy = false;
                gotchaButton.enabled = true;
            }
        }
        else
        {
            gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
            gotchaButton.enabled = false;
        }

        if (isFreecoin == false)
        {
            freeCoinButton.enabled = true;
        }
    }

    IEnumerator CashButtonBackwards()
    {
        inAppPurchase.SetActive(false);
        while (true)
        {
            cashButton.enabled = true;
            // The target is 199 but the loop stops at 200 or below, so the loop ends at or just
            // under 200 px. From 700 this takes about 28 frames.
            float width = Mathf.Lerp(cashButtonBackground.GetComponent<RectTransform>().rect.width, 199f, 0.2f);
            cashButtonBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 140f);
            cashButtonImage.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(cashButtonImage.GetComponent<RectTransform>().anchoredPosition, new Vector2(0, 0), 0.25f);
            
            if (cashButtonBackground.GetComponent<RectTransform>().rect.width <= 200f)
            {
                break;
            }
            yield return null;
        }
        // Cleared only after the collapse ends, so a share started mid-animation still sees the
        // panel as open.
        isPurchase = false;
    }

    public void OnGotchaButton()
    {
        if (inappButton)
        {
            return;
        }
        if (isGotchaOn)
        {
            return;
        }
        // The gotcha window is a new instance each time; isGotchaOn blocks a second instance.
        GameObject gotchaObject = Instantiate(prGotchaGameObject);
        gotchaObject.GetComponent<GotchaManager>().onGotchaClose += OnGotchaClose;
        gotchaObject.GetComponent<RectTransform>().SetParent(gotchaTransform);
        gotchaObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        // Zero offsets make the window's rect match its anchors inside gotchaTransform.
        gotchaObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        gotchaObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        gotchaObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        // Dismisses the gotcha hint for good once the gotcha is opened.
        DataManager.Instance.GotchaFirst = 0;
        gotchaTextbox.gameObject.SetActive(false);

        isGotchaOn = true;
        gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
        gotchaButton.enabled = false;
    }

    public void OnGotchaClose()
    {
        // Leaves the button in the same greyed colours OnEnable uses for low money; isGotchaOn is
        // left as it is here.
        gotchaButton.GetComponent<Transform>().DOPause();
        gotchaButton.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
        gotchaButton.GetComponent<Transform>().localEulerAngles = new Vector3(0f, 0f, 0f);
        gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
        gotchaButtonBackground.color = new Color(0.1f, 0.1f, 0.1f, 0.95f);
        gotchaButtonImage.color = new Color(1, 1, 1, 0.5f);
    }

    public void OnShareButton()
    {
        
        if (inappButton)
        {
            return;
        }
        // The 0.1 s tweens move the scores and slide the buttons 600 units down; ShareOn reverses
        // each offset by the same relative amount after the screenshot.
        resultScoreText.GetComponent<Transform>().DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.1f).SetEase(Ease.InOutQuad);
        bestScoreText.GetComponent<Transform>().DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.1f).SetEase(Ease.InOutQuad);
        resultScoreText.GetComponent<Transform>().DOLocalMoveY(-190f, 0.1f).SetRelative().SetEase(Ease.InOutQuad);
        bestScoreText.GetComponent<Transform>().DOLocalMoveY(-160f, 0.1f).SetRelative().SetEase(Ease.InOutQuad);
        buttonTransform.DOLocalMoveY(-600f, 0.1f).SetRelative().SetEase(Ease.InQuad);
        StartCoroutine(ShareOn());
        StartCoroutine("ActivateWithDelay");
    }

    IEnumerator ShareOn()
    {
        
        // The 0.5 s wait lets the 0.1 s tweens finish before the buttons and purchase panel are
        // hidden for the screenshot.
        yield return new WaitForSeconds(0.5f);
        buttonTransform.gameObject.SetActive(false);
        inAppPurchase.SetActive(false);
        uniShareObject.TakeScreenshotAndShare();

        yield return new WaitForSeconds(0.5f);
        buttonTransform.gameObject.SetActive(true);
        // An open purchase panel is not restored after sharing; the cash button snaps straight
        // back to its collapsed 200x140 size and origin position, and isPurchase is cleared.
        if (isPurchase)
        {
            inAppPurchase.SetActive(true);
            isPurchase = false;
            inAppPurchase.SetActive(false);
            cashButton.enabled = true;
            cashButtonBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 140f);
            cashButtonImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }

        // Same button restoration as OnCloseInAppButton, since sharing may have happened while the
        // purchase panel had them disabled.
        if (isGotchaOn == false)
        {
            if (DataManager.Instance.Money >= 1000)
            {
                gotchaButton.GetComponent<ButtonAnimation>().destroy = false;
                gotchaButton.enabled = true;
            }
        }
        else
        {
            gotchaButton.GetComponent<ButtonAnimation>().destroy = true;
            gotchaButton.enabled = false;
        }

        if (isFreecoin == false)
        {
            freeCoinButton.enabled = true;
        }
        resultScoreText.GetComponent<Transform>().DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.InOutQuad);
        bestScoreText.GetComponent<Transform>().DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.InOutQuad);
        resultScoreText.GetComponent<Transform>().DOLocalMoveY(190f, 0.1f).SetRelative().SetEase(Ease.InOutQuad);
        bestScoreText.GetComponent<Transform>().DOLocalMoveY(160f, 0.1f).SetRelative().SetEase(Ease.InOutQuad);
        buttonTransform.DOLocalMoveY(600f, 0.1f).SetRelative().SetEase(Ease.InQuad);
    }

    public void OnHomeButton()
    {
        if (inappButton)
        {
            return;
        }
        StartCoroutine(LoadingMenu());
    }

    /// <summary>
    /// Waits one frame, shows the loading image, then starts loading the "game" scene without
    /// waiting on the returned operation.
    /// </summary>
    IEnumerator LoadingMenu()
    {
        yield return null;
        loadingImage.gameObject.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("game");
    }
}
