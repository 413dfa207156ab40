/*
 * Drives the in-game heads-up display and the end-of-round result presentation. Awake subscribes
 * to the earth's radius changes and to the game manager's money, game-over and meteor events, then
 * hides its own object; OnEnable restarts the button-hint and weak-point-hint coroutines each time
 * it runs and may show a how-to image that freezes time until the first click. Pause, resume, game
 * over, the ad-rewarded "one more" continue and the end of the game all pass through this class.
 * It sets Time.timeScale together with Util.userTimeScale and raises its onPause, onResume,
 * onOneMore and onEndGame actions. Ending the game runs ActivateResult, which picks a camera zoom
 * and planet layout from the earth model's scale and then swaps the in-game panel for the result
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake from this object's own component, so other scripts can reach the HUD
    /// without holding a reference.
    /// </summary>
    public static UIManager Instance { get; set; }

    /// <summary>
    /// Raised by OnOneMoreAdSuccess and OnEndGameButton respectively through a direct Invoke, so
    /// listeners must be attached before those paths run.
    /// </summary>
    public Action onOneMore = null;
    public Action onEndGame = null;

    /// <summary>
    /// Raised directly, without a null check, by OnPauseButton, OnGameOverDirection and
    /// OnCompleteForeAnimation, so each needs a listener before pausing or game over.
    /// </summary>
    public Action onPause = null;
    public Action onResume = null;

    /// <summary>
    /// World-space target that the weak-point pointer image follows every frame while the hint
    /// sequence runs.
    /// </summary>
    [SerializeField]
    private Transform weakPointTransform;
    [SerializeField]
    private Image weakPointer;
    [SerializeField]
    private Image weakPointerSkull;

    [SerializeField]
    private Image rightButtonImage;
    [SerializeField]
    private Image rightArrow;

    [SerializeField]
    private Image leftButtonImage;
    [SerializeField]
    private Image leftArrow;

    [SerializeField]
     private Button oneMoreButton;
    [SerializeField]
     private Button pauseButton;


    /// <summary>
    /// Result-screen parent: ActivateResult re-parents the earth under it and slides the right and
    /// left planet groups into place.
    /// </summary>
    [SerializeField]
    private GameObject planets;
    [SerializeField]
    private GameObject rightPlanets;
    [SerializeField]
    private GameObject leftPlanets;

    public GameManager gameMgr;

    public AudioManager audioMgr;

    public EarthObject earthObject;
    public Transform earthModelObject;

    public Canvas foreCanvas;
    public Camera uiCamera;
    public Transform foreParent;

    [SerializeField]
    private GameObject prExitWindow;

    [SerializeField]
    private Text radiusText;
    public Text moneyText;

    /// <summary>
    /// ActivateResult hides entries by index up to 7, so the list needs at least eight entries.
    /// </summary>
    public List<GameObject> planetList;

    [SerializeField]
    private MeteorEventWarning meteorEventWarning;
    [SerializeField]
    private ActMessage actMessage;

    [SerializeField]
    private GameObject clockObject;

    [SerializeField]
    private Image howToImage;

    public GameObject inGameParent;
    public GameObject resultParent;
    public GameObject pauseParent;

    /// <summary>
    /// Cached in OnEnable; OnMoneyChange moves it sideways as the money text gains digits.
    /// </summary>
    public RectTransform moneyTextTransform;

    private GameObject exitWindow = null;

    /// <summary>
    /// Guards the toggle in OnPauseButton and stops Update's how-to freeze from overriding a pause.
    /// </summary>
    private bool isPause = false;

    /// <summary>
    /// True while GetFlowerUpdate runs; OnRadiusChange checks it so RadiusScaleAnimation does not
    /// fight the flower animation over the text's scale.
    /// </summary>
    private bool isGetFlower = false;

    private void Awake()
    {
        // GetComponent on its own object returns this component.
        Instance = GetComponent<UIManager>();

        audioMgr = AudioManager.Instance;

        // These subscriptions are made once per instance here, not in OnEnable, so re-enabling the
        // HUD does not add duplicate handlers.
        earthObject.onRadiusChange += OnRadiusChange;
        gameMgr.onMoneyChange += OnMoneyChange;
        gameMgr.onGameOver += OnGameOver;
        gameMgr.onMeteorEvent += OnMeteorEvent;

        // Deactivating does not detach the delegates above, so their handlers still run while the
        // HUD is hidden; the ones that touch in-game widgets check inGameParent first.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Plain assignment replaces any other reward handler each time the HUD is enabled.
        ADSManager.Instance.onReward = OnOneMoreAdSuccess;

        moneyTextTransform = moneyText.GetComponent<RectTransform>();

        radiusText.text = earthObject.Radius.ToString("N0") + "KM²";

        // Seeds the current run's money from the saved value.
        gameMgr.Money = DataManager.Instance.Money;

        actMessage.gameObject.SetActive(true);

        isPause = false;

        // The two hint sequences run side by side: the buttons start fading in after 1.5 s and the
        // pointer appears after 1.8 s.
        StartCoroutine("ButtonGuideUpdate");
        StartCoroutine("WeakPointGuideUpdate");
        // Only early players see the how-to image: PlayCount 1 with InGameCount 2 shows it, while
        // PlayCount 2 hides it whatever InGameCount is.
        if(DataManager.Instance.PlayCount < 2 && DataManager.Instance.InGameCount <= 2)
        {
            howToImage.gameObject.SetActive(true);
        }
        else
        {
            howToImage.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // GetKey stays true while Escape is held, but OnBackButtonClicked returns once paused, so
        // holding the key does not flip pause on and off.
        if (Input.GetKey(KeyCode.Escape))
        {
            OnBackButtonClicked();
        }
        // While the how-to image is up, both time scales are forced to 0 every frame. Because
        // WaitForSeconds uses scaled time, the hint coroutines also wait until the first mouse
        // press restores scale 1 and hides the image.
        if (howToImage.gameObject.activeSelf && !isPause)
        {
            Time.timeScale = 0;
            Util.userTimeScale = 0;
            if (Input.GetMouseButton(0))
            {
                Time.timeScale = 1;
                Util.userTimeScale = 1;
                howToImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sequence: radially fill the pointer, then the skull, blink the skull, fade it out while
    /// emptying the pointer, then hide the pointer. Its timing scales with Util.userTimeScale, so
    /// it stalls while that is 0.
    /// </summary>
    IEnumerator WeakPointGuideUpdate()
    {
        yield return new WaitForSeconds(1.8f);
        
        weakPointer.gameObject.SetActive(true);
        weakPointer.color = new Color(1, 1, 1, 1);
        // Converts the target's world position to screen space with the main camera, then back to
        // world space with the UI camera, so the image sits over the target on the UI canvas.
        weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
        weakPointer.fillAmount = 0f;
        weakPointerSkull.fillAmount = 0f;
        while(true)
        {
            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));

            // Fill rate is 3 per second at scale 1, so the pointer and then the skull each take
            // about a third of a second to fill.
            if (weakPointer.fillAmount>=1)
            {
                weakPointerSkull.fillAmount += 3f * Time.deltaTime * Util.userTimeScale;
                if(weakPointerSkull.fillAmount>=1)
                {
                    break;
                }
            }
            else
            {
                weakPointer.fillAmount += 3f * Time.deltaTime * Util.userTimeScale;
            }

            yield return null;
        }

        // Each step adds 180 degrees, so cos gives alpha −1, 1, −1, 1 for count 1 to 4 (hidden,
        // shown, hidden, shown) with 0.3 s between steps. The loop breaks after the fourth step,
        // leaving the skull at alpha 1 for the fade that follows.
        float theta = 0f;

        yield return new WaitForSeconds(1f);
        int count = 0;
        while(true)
        {
            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
            theta = theta + 180f;

            weakPointerSkull.color = new Color(1,1,1, Mathf.Cos(theta * Mathf.Deg2Rad));
            count++;
            if(count>3)
            {
                break;
            }
            yield return new WaitForSeconds(0.3f);
        }
        while (true)
        {
            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
            // The skull fades at 1 alpha per second; once its alpha drops to 0.3, the pointer also
            // starts unfilling, so the two fades overlap.
            weakPointerSkull.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            if(weakPointerSkull.color.a <= 0f)
            {
                break;
            }

            if(weakPointerSkull.color.a <= 0.3f)
            {
                weakPointer.fillAmount -= 3f * Time.deltaTime * Util.userTimeScale;
            }
            yield return null;
        }
        // Empties whatever pointer fill is left before hiding it.
        while (true)
        {
            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
            weakPointer.fillAmount -= 3f * Time.deltaTime * Util.userTimeScale;
            if(weakPointer.fillAmount <= 0f)
            {
                break;
            }
            yield return null;
        }

        weakPointer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades both buttons and arrows in from alpha 0, the arrows twice as fast. When the arrow
    /// reaches 1 after about 1.67 s, the buttons are near 0.5. After a 2 s hold, the fade-out at
    /// the same rates takes about 1.67 s for both, ending when the button alpha reaches 0.
    /// </summary>
    IEnumerator ButtonGuideUpdate()
    {
        yield return new WaitForSeconds(1.5f);

        rightButtonImage.gameObject.SetActive(true);
        leftButtonImage.gameObject.SetActive(true);

        rightButtonImage.color = new Color(1, 1, 1, 0);
        leftButtonImage.color = new Color(1, 1, 1, 0);

        rightArrow.color = new Color(1, 1, 1, 0);
        leftArrow.color = new Color(1, 1, 1, 0);

        while (true)
        {
            rightButtonImage.color += new Color(0, 0, 0, 1) * 0.3f * Time.deltaTime * Util.userTimeScale;
            leftButtonImage.color += new Color(0, 0, 0, 1) * 0.3f * Time.deltaTime * Util.userTimeScale;

            rightArrow.color += new Color(0, 0, 0, 1) * 0.6f * Time.deltaTime * Util.userTimeScale;
            leftArrow.color += new Color(0, 0, 0, 1) * 0.6f * Time.deltaTime * Util.userTimeScale;

            // Also keeps the weak-point pointer positioned while this loop runs.
            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
            if (rightArrow.color.a >= 1f)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(2f);
        while (true)
        {
            rightButtonImage.color -= new Color(0, 0, 0, 1) * 0.3f * Time.deltaTime * Util.userTimeScale;
            leftButtonImage.color -= new Color(0, 0, 0, 1) * 0.3f * Time.deltaTime * Util.userTimeScale;

            rightArrow.color -= new Color(0, 0, 0, 1) * 0.6f * Time.deltaTime * Util.userTimeScale;
            leftArrow.color -= new Color(0, 0, 0, 1) * 0.6f * Time.deltaTime * Util.userTimeScale;

            weakPointer.GetComponent<RectTransform>().position = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(weakPointTransform.position));
            if (rightButtonImage.color.a <= 0f)
            {
                break;
            }
            yield return null;
        }
    }

    public void GetFlower()
    {
        StartCoroutine("GetFlowerUpdate");
        isGetFlower = true;
    }

    /// <summary>
    /// Scale steps are a fixed fraction per frame, not per second, and unscaled, so they also run
    /// while paused. Growth starts at x = 1: 1.2, 1.36, 1.488, 1.59, then snaps to 1.5. Shrinking
    /// toward 0.9 takes about nine frames to drop below 1, then snaps to the rest scale (1, 1.1,
    /// 1).
    /// </summary>
    IEnumerator GetFlowerUpdate()
    {
        Vector3 oldScale = new Vector3(1, 1.1f, 1);
        Vector3 destScale = new Vector3(1.5f, 1.5f, 1.5f);
        Vector3 lerpScale = new Vector3(2.0f, 2f, 2f);
        Vector3 lerpSmallScale = new Vector3(0.9f, 0.9f, 1f);

        radiusText.color = Color.yellow;
        while (true)
        {
            radiusText.GetComponent<RectTransform>().localScale = Vector3.Lerp(radiusText.GetComponent<RectTransform>().localScale, lerpScale, 0.2f);
            if (radiusText.GetComponent<RectTransform>().localScale.x >= destScale.x)
            {
                radiusText.GetComponent<RectTransform>().localScale = destScale;
                break;
            }
            yield return null;
        }
        radiusText.color = Color.white;
        while (true)
        {
            radiusText.GetComponent<RectTransform>().localScale = Vector3.Lerp(radiusText.GetComponent<RectTransform>().localScale, lerpSmallScale, 0.2f);
            if (radiusText.GetComponent<RectTransform>().localScale.x < oldScale.x)
            {
                radiusText.GetComponent<RectTransform>().localScale = oldScale;
                break;
            }
            yield return null;
        }

        isGetFlower = false;
        radiusText.color = Color.white;
    }

    /// <summary>
    /// This only opens the pause state; resuming needs OnPauseButton called while paused.
    /// </summary>
    public void OnBackButtonClicked()
    {
        if (isPause || gameMgr.IsGameOver)
        {
            return;
        }

        OnPauseButton();
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background; the game pauses unless it is
    /// already paused or over.
    /// </summary>
    public void OnApplicationPause(bool _pause)
    {
        if (_pause && !isPause && !gameMgr.IsGameOver)
        {
            OnPauseButton();
        }
    }

    public void SetSlowTimer()
    {
        clockObject.gameObject.SetActive(true);
        audioMgr.PlayEffect("Slow");
        audioMgr.SetSlow();
        // WaitForSeconds counts scaled time, so pausing delays the BGM pitch reset beyond 6 s.
        StartCoroutine("BGMRestore");
    }
    IEnumerator BGMRestore()
    {
        yield return new WaitForSeconds(6f);
        audioMgr.bgmChannel.pitch = 1;
    }
    /// <summary>
    /// Messages are dropped once the in-game panel is inactive, for example after the result screen
    /// replaces it.
    /// </summary>
    public void SetActMessage(float sec = 1f, params string[] _str)
    {
        if (!inGameParent.activeSelf)
        {
            return;
        }

        actMessage.SetText(sec, _str);
    }

    public void OnMeteorEvent(MeteorType _meteorType)
    {
        if (!inGameParent.activeSelf)
        {
            return;
        }

        meteorEventWarning.gameObject.SetActive(true);
        meteorEventWarning.Init(_meteorType);
    }

    /// <summary>
    /// The best check uses the run's best from before this update. With a saved best of 500 and a
    /// run best of 498, radius 510 shows BEST! and raises the run best to 510. Because 510 exceeds
    /// 500, the message stays off for the rest of that run.
    /// </summary>
    public void OnRadiusChange(float _radius)
    {
        if (_radius > gameMgr.BestRadiusScore)
        {
            if (gameMgr.BestRadiusScore <= DataManager.Instance.BestRadius)
            {
                SetActMessage(2f, "BEST!");
            }
            gameMgr.BestRadiusScore = _radius;
        }

        radiusText.color = Color.white;
        radiusText.text = _radius.ToString("N0") + "KM²";

        // Counts the digits of the integer part: 12345 gives 5, so the font size is 95 − 20 = 75.
        // Four digits give 85, and int's ten digits give 25. Radii of three digits or fewer,
        // including 0, leave fontSize unchanged.
        int digitsCount = 0;
        int intval = (int)_radius;
        while (intval > 0)
        {
            intval /= 10;
            digitsCount++;
        }

        if (digitsCount > 3)
        {
            radiusText.fontSize = 95 - 10 * (digitsCount - 3);
            radiusText.fontSize = Mathf.Clamp(radiusText.fontSize, 20, 100);
        }

        // Float modulo is 0 only for exact hundreds such as 300f; a value like 300.5 skips the
        // pulse.
        if (_radius % 100f == 0 && !isGetFlower)
        {
            StartCoroutine("RadiusScaleAnimation");
        }
    }

    /// <summary>
    /// The starting scale is captured first, so the text returns to whatever scale it had. Each
    /// frame it moves 10% toward the overshoot target, snapping to (1.3, 1.4, 1.3) once that
    /// magnitude is exceeded, then shrinks toward 0.9 until below the starting magnitude.
    /// </summary>
    IEnumerator RadiusScaleAnimation()
    {
        Vector3 oldScale = radiusText.GetComponent<RectTransform>().localScale;
        Vector3 destScale = new Vector3(1.3f, 1.4f, 1.3f);
        Vector3 lerpScale = new Vector3(1.5f, 1.6f, 1.5f);
        Vector3 lerpSmallScale = new Vector3(0.9f, 0.9f, 0.9f);

        while (true)
        {
            radiusText.GetComponent<RectTransform>().localScale = Vector3.Lerp(radiusText.GetComponent<RectTransform>().localScale, lerpScale, 0.1f);
            if (radiusText.GetComponent<RectTransform>().localScale.magnitude > destScale.magnitude)
            {
                radiusText.GetComponent<RectTransform>().localScale = destScale;
                break;
            }
            yield return null;
        }
        while (true)
        {
            radiusText.GetComponent<RectTransform>().localScale = Vector3.Lerp(radiusText.GetComponent<RectTransform>().localScale, lerpSmallScale, 0.1f);
            if (radiusText.GetComponent<RectTransform>().localScale.magnitude < oldScale.magnitude)
            {

                radiusText.GetComponent<RectTransform>().localScale = oldScale;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Repeated ×0.1 counts digits minus one: 12345 goes 1234.5, 123.45, 12.345, 1.2345, 0.12345,
    /// so count is 4 and x = 516 − 120 = 396. Amounts 0 to 9, and negatives, give count 0 and x =
    /// 516.
    /// </summary>
    public void OnMoneyChange(int _money)
    {
        moneyText.text = _money.ToString("N0");

        float floatMoney = _money;
        int count = 0;
        while (true)
        {
            floatMoney *= 0.1f;
            if (floatMoney < 1.0f)
            {
                break;
            }
            count++;
        }

        moneyTextTransform.anchoredPosition = new Vector2(516 - 30 * count, moneyTextTransform.anchoredPosition.y);

    }

    /// <summary>
    /// With Time.timeScale at 0, Time.deltaTime is 0 too, so every deltaTime-driven fade in this
    /// class stalls while paused.
    /// </summary>
    public void OnPauseButton()
    {
        if (isPause)
        {
            pauseButton.enabled = true;
            pauseParent.SetActive(false);

            onResume();

            isPause = false;

            Time.timeScale = 1f;
            Util.userTimeScale = 1f;
        }
        else if (isPause == false)
        {
            // Pausing disables the pause button; resuming goes through the true branch above.
            pauseButton.enabled = false;
            pauseParent.SetActive(true);

            onPause();

            isPause = true;

            Time.timeScale = 0f;
            Util.userTimeScale = 0;
            // A 0.001 s duration asks the message widget to show "pause" only briefly.
            SetActMessage(0.001f, "pause");
        }
    }

    public void OnGameOver()
    {
        // The pause button is disabled for the whole game-over sequence; OnOneMoreButton enables
        // it again.
        oneMoreButton.enabled = true;
        pauseButton.enabled = false;
        StartCoroutine("OnGameOverDirection");
    }

    IEnumerator OnGameOverDirection()
    {

        yield return new WaitForSeconds(1.5f);

        // Util.userTimeScale 0 halts the game logic scaled by it, while Time.timeScale 1 keeps
        // Unity time running, so the WaitForSeconds below and later tweens still advance.
        Util.userTimeScale = 0f;
        onPause();
        Time.timeScale = 1;
        // When gameMgr.isOneMore is set, the result screen opens directly; otherwise the fore
        // canvas is shown and the game-over sound plays a second later.
        if (gameMgr.isOneMore)
        {
            OnEndGameButton();
        }
        else
        {
            foreCanvas.gameObject.SetActive(true);

            yield return new WaitForSeconds(1f);
            audioMgr.PlayEffect("GameOver");

        }
    }

    public void OnOneMoreButton()
    {
        // Restores the reward callback if it is null when the button is pressed.
        if(ADSManager.Instance.onReward == null)
        {
            ADSManager.Instance.onReward = OnOneMoreAdSuccess;
        }

        pauseButton.enabled = true;
        ADSManager.Instance.ShowRewardVideo();
        // Disabling the button after starting the ad keeps it from being pressed twice for one
        // game over.
        oneMoreButton.enabled = false;
    }

    /// <summary>
    /// Runs as ADSManager's reward callback. It raises onOneMore, clears the game-over flag and
    /// plays the DOTween animation on foreParent.
    /// </summary>
    public void OnOneMoreAdSuccess()
    {
        onOneMore.Invoke();
        gameMgr.IsGameOver = false;
        foreParent.GetComponent<DOTweenAnimation>().DOPlay();
    }

    /// <summary>
    /// When reached from OnGameOverDirection, Time.timeScale is already 1, so ActivateResult's
    /// deltaTime timing advances while userTimeScale stays 0.
    /// </summary>
    public void OnEndGameButton()
    {
        foreCanvas.gameObject.SetActive(false);
        Util.userTimeScale = 0f;
        StartCoroutine("ActivateResult");

        onEndGame.Invoke();
    }

    public void OnCompleteForeAnimation()
    {
        foreCanvas.gameObject.SetActive(false);
        // Only the continue path restores both time scales and raises onResume; otherwise time
        // stays as it is.
        if (gameMgr.isOneMore)
        {
            Util.userTimeScale = 1f;
            Time.timeScale = 1;
            onResume();
        }
    }

    /// <summary>
    /// Re-parents the earth and pushes the planet groups outward. It then chooses targets, zoom,
    /// far plane and hidden planets from the earth model's scale magnitude and tweens everything in
    /// before switching to the result panel.
    /// </summary>
    IEnumerator ActivateResult()
    {
        planets.SetActive(true);
        rightPlanets.gameObject.SetActive(true);
        leftPlanets.gameObject.SetActive(true);

        earthObject.GetComponent<Transform>().SetParent(planets.GetComponent<Transform>());

        // Both groups start 20 collider radii out to the sides, so the lerp below slides them
        // inward toward their targets.
        rightPlanets.GetComponent<Transform>().localPosition += new Vector3(20 * earthObject.GetComponent<SphereCollider>().radius, 0, 0);
        leftPlanets.GetComponent<Transform>().localPosition -= new Vector3(20 * earthObject.GetComponent<SphereCollider>().radius, 0, 0);

        float time = 0f;

        Vector3 earthScale = earthModelObject.GetComponent<Transform>().localScale;

        // DOMove sets a world position 10 collider radii along −z.
        Vector3 destPos = new Vector3(0, 0, -earthObject.GetComponent<SphereCollider>().radius * 10);
        // With RotateMode.LocalAxisAdd, the 25° roll is added to the camera's current rotation.
        Vector3 destEulerAngles = new Vector3(0, 0, 25);
        Vector3 destPosRight = new Vector3(1, 0f, 0);
        Vector3 destPosLeft = new Vector3(-1, 0f, 0);

        float maxOrtho = Camera.main.orthographicSize * 1.1f;

        Camera.main.far = 10000;

        // The brackets use the vector magnitude, which is about 1.732 times a uniform scale. For
        // example, scale (3, 3, 3) has magnitude about 5.196 and falls in the under-7 branch:
        // right target (5, 0, 0), left (0, 0, 0), ortho 55, planets 1 to 3 hidden.
        if (earthScale.magnitude < 2f)
        {
            destPosRight = new Vector3(0, 0f, 0);
            destPosLeft = new Vector3(0, 0f, 0);
            maxOrtho = 12f;
        }
        else if (earthScale.magnitude < 3f)
        {
            destPosRight = new Vector3(1, 0f, 0);
            destPosLeft = new Vector3(-1, 0f, 0);
            maxOrtho = 22;
        }
        else if (earthScale.magnitude < 5f)
        {
            destPosRight = new Vector3(0, 0f, 0);
            destPosLeft = new Vector3(5, 0f, 0);

            maxOrtho = 33;
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
        }
        else if (earthScale.magnitude < 7f)
        {
            destPosRight = new Vector3(5, 0f, 0);
            destPosLeft = new Vector3(0, 0f, 0);

            maxOrtho = 55;
            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
        }
        else if (earthScale.magnitude < 10f)
        {
            destPosRight = new Vector3(10, 0f, 0);
            destPosLeft = new Vector3(0, 0f, 0);

            maxOrtho = 80;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
        }
        else if (earthScale.magnitude < 14f)
        {
            destPosRight = new Vector3(-10, 0f, 0);
            destPosLeft = new Vector3(-10, 0f, 0);

            maxOrtho = 120;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
        }
        else if (earthScale.magnitude < 20f)
        {
            destPosRight = new Vector3(0, 0f, 0);
            destPosLeft = new Vector3(-25, 0f, 0);

            maxOrtho = 150;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
        }
        else if (earthScale.magnitude < 25f)
        {
            destPosRight = new Vector3(10, 0f, 0);
            destPosLeft = new Vector3(-30, 0f, 0);
            maxOrtho = 200;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
        }
        else if (earthScale.magnitude < 30f)
        {
            destPosRight = new Vector3(-10, 0f, 0);
            destPosLeft = new Vector3(-50, 0f, 0);

            maxOrtho = 200;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
            planetList[5].SetActive(false);
        }
        else if (earthScale.magnitude < 40f)
        {
            destPosRight = new Vector3(-20, 0f, 0);
            destPosLeft = new Vector3(-50, 0f, 0);

            maxOrtho = 300;
            // From magnitude 30 upward, the far plane goes from 10000 to 50000 so the distant
            // camera still renders the scene.
            Camera.main.far = 50000;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
            planetList[5].SetActive(false);
            planetList[6].SetActive(false);
        }
        else if (earthScale.magnitude < 50f)
        {
            destPosRight = new Vector3(-20, 0f, 0);
            destPosLeft = new Vector3(-90, 0f, 0);

            maxOrtho = 400;
            Camera.main.far = 50000;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
            planetList[5].SetActive(false);
            planetList[6].SetActive(false);
            planetList[7].SetActive(false);
        }
        else if (earthScale.magnitude < 60f)
        {
            destPosRight = new Vector3(-120, 0f, 0);
            destPosLeft = new Vector3(-20, 0f, 0);

            maxOrtho = 600;
            Camera.main.far = 50000;

            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
            planetList[5].SetActive(false);
            planetList[6].SetActive(false);
            planetList[7].SetActive(false);
        }
        else if (earthScale.magnitude < 80f)
        {
            destPosRight = new Vector3(20, 0f, 0);
            destPosLeft = new Vector3(-80, 0f, 0);

            maxOrtho = 700;
            Camera.main.far = 50000;

            planetList[0].SetActive(false);
            planetList[1].SetActive(false);
            planetList[2].SetActive(false);
            planetList[3].SetActive(false);
            planetList[4].SetActive(false);
            planetList[5].SetActive(false);
            planetList[6].SetActive(false);
            planetList[7].SetActive(false);
        }
        else if (earthScale.magnitude < 110f)
        {
            destPosRight = new Vector3(100, 0f, 0);
            destPosLeft = new Vector3(-100, 0f, 0);

            maxOrtho = 1000;
            Camera.main.far = 50000;

            for (int i = 0; i < 8; i++)
            {
                planetList[i].SetActive(false);
            }
        }
        else
        {
            destPosRight = new Vector3(200, 0f, 0);
            destPosLeft = new Vector3(-200, 0f, 0);

            maxOrtho = 1300;
            Camera.main.far = 50000;
            for (int i = 0; i < 8; i++)
            {
                planetList[i].SetActive(false);
            }
        }

        earthModelObject.GetComponent<Transform>().DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuad);
        earthObject.GetComponent<Transform>().DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuad);
        Camera.main.GetComponent<Transform>().DOMove(destPos, 0.5f).SetEase(Ease.InQuad);
        Camera.main.GetComponent<Transform>().DOLocalRotate(destEulerAngles, 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad);
        Camera.main.DOOrthoSize(maxOrtho, 0.5f).SetEase(Ease.InQuad);

        // Spins the earth at speed 5 while the result screen is shown.
        PlanetRotate comp = earthObject.gameObject.AddComponent<PlanetRotate>();
        comp.ownTransform = earthObject.GetComponent<Transform>();
        comp.speed = 5f;
        time = 0;
        // Runs for 0.9 s of scaled time, moving each group 10% of its remaining distance per
        // frame. The number of steps depends on frame rate, so the groups end near, not exactly
        // at, their targets.
        while (true)
        {
            time += Time.deltaTime;
            rightPlanets.GetComponent<Transform>().localPosition = Vector3.Lerp(rightPlanets.GetComponent<Transform>().localPosition, destPosRight, 0.1f);
            leftPlanets.GetComponent<Transform>().localPosition = Vector3.Lerp(leftPlanets.GetComponent<Transform>().localPosition, destPosLeft, 0.1f);

            if (time > 0.9f)
            {
                break;
            }
            yield return null;
        }

        inGameParent.SetActive(false);
        resultParent.SetActive(true);
    }
}
