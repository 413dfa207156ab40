/*
 * Shows a cross-promotion panel for another game. Awake posts this game's id to a web server. On
 * success it reads an image link and a store link from the JSON reply, downloads the image and
 * reveals the buttons. Start uses a countdown kept in ObscuredPrefs to decide whether the panel
 * appears, then sets DataManager.Instance.crossMarketing, which both Awake and Start check before
 * doing anything.
 */
using System.Collections;
using UnityEngine;
using Boomlagoon.JSON;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class CrossMarketingManager : MonoBehaviour {
    public RawImage img;
    public GameObject crossCanvas;
    public GameObject buttonX;
    public GameObject buttonCheck;

    [SerializeField]
    private string GetDataURL = "http://203.0.113.10/get_url";                 //데이터 받아오기 위해 웹서버에 Post request하는 주소
    JSONObject json = new JSONObject();
    
    private const string key = "game_id";
    private const int value = 19;

    private string MarketURL;                                                   //마켓 이동 주소

    private const string WILL_SHOW_AFTER_RETENSION_KEY = "ShowAfterRetension";
    public int willShowAfterRetension;                                          // 리텐션 후 크로스프로모션이 보여질 시점 (리텐션 0일 떄 보여주기를 원하면 1)

    private int width = 800;
    private int height = 1200;                                                   //보여질 광고 사진의 크기




    // Use this for initialization
    //json post 요청
    void Awake() {
        if(!DataManager.Instance.crossMarketing) {
            StartCoroutine("post");
        }
    }

    void Start() {
		// Example with willShowAfterRetension 2 and no stored value. The first such session stores
		// 2 and lowers it to 1, and the second lowers it to 0. The third reads 0 and shows the
		// panel. After that it shows whenever this branch runs, because a value at or below 0 is
		// not lowered further.
		if(!DataManager.Instance.crossMarketing && Application.internetReachability!=NetworkReachability.NotReachable){
            if (getwillShowAfterRetensionPref() <= 0) {
                DataManager.Instance.crossMarketing = true;
                crossCanvas.gameObject.SetActive(true);
            }
            else {
                decreaseShowAfterRetensionPref();
            }
		}
        // Set even when the panel was not shown or there is no connection, so this check runs at
        // most once while the flag stays set.
        DataManager.Instance.crossMarketing = true;
    }
    
    //X버튼이 눌러졌을 때 실행
    public void GoMarket() {
        Debug.Log("GoMarket");
        // MarketURL is filled only once the post request succeeds; before that it is unset.
        Application.OpenURL(MarketURL);
    }
    // UI가 튕겨나가는 에니메이션
    public void UIOut() {
        crossCanvas.GetComponent<Transform>().DOLocalMoveX(1500f, 1f).SetRelative(true).SetEase(Ease.InBack);
    }
    //URL로 Post Request를 보내는 코루틴
    IEnumerator post() {
        WWWForm form = new WWWForm();
        form.AddField(key, value);
        WWW www = new WWW(GetDataURL, form);
        yield return www;

        if (www.error == null) {
            JSONObject json = JSONObject.Parse(www.text);
            StartCoroutine(GetTexture(json.GetString("game_img")));
            MarketURL = json.GetString("game_android_url");
            StopCoroutine("post");
        }
        else {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
    //img를 받아오는 코루틴
    IEnumerator GetTexture(string link) {
        WWW www = new WWW(link);
        yield return www;

        if (www.error == null) {
            img.texture = www.texture;
            // The buttons appear only after the image arrives, even if Start has already activated
            // the canvas.
            buttonX.SetActive(true);
            buttonCheck.SetActive(true);
            img.GetComponent<DOTweenAnimation>().DOPlay();

        }
        else {
            yield return null;
        }
        www.Dispose();
    }

    private int getwillShowAfterRetensionPref() {
        if (!ObscuredPrefs.HasKey(WILL_SHOW_AFTER_RETENSION_KEY)) {
            ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, willShowAfterRetension);
        }
        return ObscuredPrefs.GetInt(WILL_SHOW_AFTER_RETENSION_KEY);
    }
    private void decreaseShowAfterRetensionPref() {
        if (!ObscuredPrefs.HasKey(WILL_SHOW_AFTER_RETENSION_KEY)) {
            ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, willShowAfterRetension);
        }
        ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, ObscuredPrefs.GetInt(WILL_SHOW_AFTER_RETENSION_KEY) - 1);
    }
}
