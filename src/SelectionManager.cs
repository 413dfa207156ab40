/*
 * Runs a horizontal character picker. Awake spawns 31 cards 300 units apart inside a scrolling
 * container, and Start launches two endless coroutines that share the selection state.
 * TargetUpdate finds the card nearest the center marker and, when that card changes, refreshes the
 * name, ability, rarity and select/buy button. PosLerp eases the container so the selected card
 * drifts to the center while the user is not touching. The button either stores an owned character
 * and loads the game scene, or starts a purchase through IapManager, whose callbacks reopen the
 * collection scene or hide the restore loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public struct DelayFunc
{
    public Action act;
    public float delay;

    /// <summary>
    /// Stores an action together with the delay it is paired with, overwriting both fields.
    /// </summary>
    public void Set(Action _act, float _delay)
    {
        act = _act;
        delay = _delay;
    }
}

public class SelectionManager : MonoBehaviour
{
    [SerializeField] private Button selectBuyButton;
    [SerializeField] private Button restoreButton;
    [SerializeField] private Image checkImage;
    [SerializeField] private Text buyText;
    [SerializeField] private Text priceText;
    [SerializeField] private Text rarityText;
    [SerializeField] private Text abilityText;
    [SerializeField] private Text characterName;
    [SerializeField] private RectTransform charactersTransform;
    [SerializeField] private GameObject prSelectionCharacter;
    [SerializeField] private RectTransform centerTransform;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private GameObject loadingScreen;

    /// <summary>
    /// Index i holds the card for character ID i + 1, so every lookup by ID subtracts one.
    /// </summary>
    private List<SelectionCharacter> charList;

    private bool isLerp = false;

    private AudioManager audioMgr;

    private float deltaPower;

    /// <summary>
    /// curSelect is the highlighted card index and nearSelect is the card closest to center;
    /// TargetUpdate refreshes the UI whenever the two differ.
    /// </summary>
    private int curSelect;
    private int nearSelect;

    /// <summary>
    /// isTouch is true while the pointer is held and pauses the centering in PosLerp; isStart stays
    /// false until the first selection refresh has run.
    /// </summary>
    private bool isTouch = false;
    private bool isStart = false;

    private static Dictionary<string, int> aid;

    private void Awake()
    {
        audioMgr = AudioManager.Instance;

        audioMgr.AddEffect("select", "selection_check");
        audioMgr.AddEffect("move", "selection_move");

        charList = new List<SelectionCharacter>();

        // Cards are laid out at x = (i - 1) * 300, so card 1 sits at 0 and card 31 at 9000, with
        // every card starting in the non-target state.
        for (int i=1; i<=31; i++)
        {
            var obj = Instantiate(prSelectionCharacter, charactersTransform);

            charList.Add(obj.GetComponent<SelectionCharacter>());

            obj.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((i - 1) * 300, 90, 0);
            obj.GetComponent<SelectionCharacter>().Init(i);
            obj.GetComponent<SelectionCharacter>().SetNonTarget();
        }

        IapManager.Instance.onCompleteRestore += OnCompleteRestore;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            restoreButton.gameObject.SetActive(false);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            restoreButton.gameObject.SetActive(true);
        }

        // curSelect is forced to differ from nearSelect so the first TargetUpdate frame refreshes
        // the UI for the saved character. For ID 1, nearSelect = 0 and curSelect = 1; for ID 5,
        // nearSelect = 4 and curSelect = 0.
        if (DataManager.Instance.CurCharacterID - 1 == 0)
        {
            curSelect = 1;
        }
        else
        {
            curSelect = 0;
        }

        nearSelect = DataManager.Instance.CurCharacterID - 1;

        isStart = false;
    }

    private void Start()
    {
        // Assignment replaces any handler already on this callback, so only this scene's handler
        // runs after a successful purchase.
        IapManager.Instance.onCharacterPurchaseSucceed = ActivateButtonWithDelay;

        StartCoroutine("PosLerp");
        StartCoroutine("TargetUpdate");
    }

    private void Update()
    {
        if( Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("game");
        }
    }

    /// <summary>
    /// Marks all 31 IDs as owned in PlayerPrefs and in the in-memory list, then opens the
    /// collection scene.
    /// </summary>
    public void OnGetButton()
    {
        DataManager.Instance.characterList.Clear();

        for (int i = 1; i <=31; i++)
        {
            PlayerPrefs.SetInt(i.ToString(), 1);
            DataManager.Instance.characterList.Add(i);
        }

        SceneManager.LoadScene("collection");
    }

    public void OnRestoreButton()
    {
        loadingScreen.SetActive(true);
        StartCoroutine("RestoreLoadingWithDelay");
    }

    /// <summary>
    /// The loading screen hides after two seconds, or earlier if IapManager raises
    /// onCompleteRestore first.
    /// </summary>
    IEnumerator RestoreLoadingWithDelay()
    {
        yield return new WaitForSeconds(2f);

        OnCompleteRestore();
    }

    public void OnCompleteRestore()
    {
        loadingScreen.SetActive(false);
    }

    public void OnBuySelectButton()
    {
        // An owned character is selected as the current one and the game scene loads. Otherwise a
        // priced character triggers a purchase.
        if (DataManager.Instance.characterList.Contains(curSelect + 1))
        {
            audioMgr.PlayEffect("select");

            DataManager.Instance.CurCharacterID = curSelect + 1;

            StartCoroutine("LoadGameScene");
        }
        else
        {
            if (charList[curSelect].charInfo.Price > 0)
            {
                // Only these IDs map to a purchase argument (13 → 4 up to 31 → 9); any other
                // priced ID makes no call.
                switch (curSelect + 1)
                {
                    case 13:
                        IapManager.Instance.buy(4);
                        break;

                    case 20:
                        IapManager.Instance.buy(5);
                        break;

                    case 23:
                        IapManager.Instance.buy(6);
                        break;

                    case 27:
                        IapManager.Instance.buy(7);
                        break;

                    case 30:
                        IapManager.Instance.buy(8);
                        break;

                    case 31:
                        IapManager.Instance.buy(9);
                        break;
                }
            }

            // Disables the button for one second, so repeated presses in that window are ignored.
            if (selectBuyButton.enabled)
            {
                selectBuyButton.enabled = false;
                StartCoroutine("ReActivate");
            }
        }
    }

    IEnumerator ReActivate()
    {
        yield return new WaitForSeconds(1f);
        selectBuyButton.enabled = true;
    }

    /// <summary>
    /// Runs after a successful purchase: the button is enabled again and the collection scene
    /// reloads.
    /// </summary>
    public void ActivateButtonWithDelay()
    {
        selectBuyButton.enabled = true;
        SceneManager.LoadScene("collection");
    }

    public void OnBackButton()
    {
        StartCoroutine("LoadGameScene");
    }

    /// <summary>
    /// Shows the loading screen first, then starts the asynchronous load of the game scene and
    /// yields once.
    /// </summary>
    IEnumerator LoadGameScene()
    {
        loadingScreen.SetActive(true);

        SceneManager.LoadSceneAsync("game");
        yield return null;
    }

    private IEnumerator TargetUpdate()
    {
        while(true)
        {
            // Before the first refresh, the distance search is skipped so the saved character set
            // in Awake is applied unchanged.
            if (isStart)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
                {
                    isTouch = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    isTouch = false;
                }

                // Finds the card nearest the center marker in world space; because the comparison
                // is strict, a tie keeps the lower index.
                var dis = 999999f;

                for (int i = 0; i < charList.Count; ++i)
                {
                    Vector3 bet = charList[i].GetComponent<Transform>().position - centerTransform.position;

                    if (bet.magnitude < dis)
                    {
                        dis = bet.magnitude;
                        nearSelect = i;
                    }
                }
            }

            if (nearSelect != curSelect)
            {
                isStart = true;

                audioMgr.PlayEffect("move");

                charList[curSelect].SetNonTarget();
                curSelect = nearSelect;
                charList[curSelect].SetTarget();

                // A locked card shows "???" with name and rarity at alpha 0.2. The button starts
                // green with the check mark, then turns pink with the price if the card has a
                // price, or is hidden if it is free.
                if (!DataManager.Instance.characterList.Contains(curSelect + 1))
                {
                    characterName.text = "???";

                    characterName.color = new Color(characterName.color.r, characterName.color.g, characterName.color.b, 0.2f);
                    rarityText.color = new Color(rarityText.color.r, rarityText.color.g, rarityText.color.b, 0.2f);

                    if( Util.GetCharacterInfo(curSelect + 1).Type != "NONE" )
                    {
                        abilityText.text = Util.GetCharacterInfo(curSelect + 1).Type;
                    }
                    else
                    {
                        abilityText.text = string.Empty;
                    }
                    
                    selectBuyButton.gameObject.GetComponent<Image>().color = new Color32(1, 224, 141, 255);
                    checkImage.gameObject.SetActive(true);
                    buyText.gameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);

                    if (charList[curSelect].GetComponent<SelectionCharacter>().charInfo.Price > 0)
                    {
                        selectBuyButton.gameObject.SetActive(true);
                        selectBuyButton.gameObject.GetComponent<Image>().color = new Color32(255, 16, 117, 255);
                        checkImage.gameObject.SetActive(false);
                        buyText.gameObject.SetActive(true);
                        priceText.gameObject.SetActive(true);

                        priceText.text = charList[curSelect].GetComponent<SelectionCharacter>().charInfo.Price.ToString();
                    }
                    else
                    {
                        selectBuyButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    characterName.text = charList[curSelect].GetComponent<SelectionCharacter>().charInfo.Name;

                    characterName.color = new Color(characterName.color.r, characterName.color.g, characterName.color.b, 1f);

                    if (Util.GetCharacterInfo(curSelect + 1).Type != "NONE")
                    {
                        abilityText.text = Util.GetCharacterInfo(curSelect + 1).Type;
                    }
                    else
                    {
                        abilityText.text = string.Empty;
                    }

                    selectBuyButton.gameObject.SetActive(true);
                    selectBuyButton.gameObject.GetComponent<Image>().color = new Color32(1, 224, 141, 255);
                    checkImage.gameObject.SetActive(true);
                    buyText.gameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);
                }

                // Rarity codes other than N, U and R leave the previous rarity text in place.
                switch (charList[curSelect].GetComponent<SelectionCharacter>().charInfo.Rarity)
                {
                    case "N":
                        rarityText.text = "NORMAL";
                        rarityText.color = new Color32(133, 210, 255, 255);
                        break;
                    case "U":
                        rarityText.text = "UNIQUE";
                        rarityText.color = new Color32(255, 219, 0, 255);
                        break;
                    case "R":
                        rarityText.text = "LEGENDARY";
                        rarityText.color = new Color32(225, 16, 117, 255);
                        break;
                }
            }



            yield return null;
        }

    }

    private IEnumerator PosLerp()
    {
        var addPos = new Vector3();

        while (true)
        {
            // Centering is suspended only while a drag is in progress after start-up, so the
            // initial snap to the saved character still runs.
            if (isTouch && isStart)
            {
                yield return null;
                continue;
            }

            // Lerp to p + addPos moves the container by addPos * t each frame. At 60 fps, t is
            // about 0.0167 * 8 ≈ 0.13, closing roughly 13% of the remaining gap per frame.
            // Unscaled time keeps this moving even when the time scale is zero.
            addPos =  centerTransform.position - charList[curSelect].GetComponent<Transform>().position;

            charactersTransform.position = Vector3.Lerp(charactersTransform.position, charactersTransform.position + addPos, Time.unscaledDeltaTime * 8);

            yield return null;
        }
    }


}
