/*
 * Drives the pause menu. On each enable it shows the on or off icon for music and effects from the
 * saved DataManager settings. Its buttons flip those settings together with the live AudioManager
 * and open how-to and credit overlays, which a touch closes. Menu and resume both call the UI
 * manager's pause toggle first; menu then reloads the game scene and resume hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseUI : MonoBehaviour {
    //pauseUI를 관리하는 스크립트 입니다.

    public AudioManager audioMgr;
    public UIManager uiMgr;
    [SerializeField]
    private Image bgmOnImage;
    [SerializeField]
    private Image bgmOffImage;
    [SerializeField]
    private Image effectOnImage;
    [SerializeField]
    private Image effectOffImage;
    [SerializeField]
    private Image howToImage;
    [SerializeField]
    private Image creditImage;

    private void Awake() {
        // The live AudioManager singleton replaces any inspector reference.
        audioMgr = AudioManager.Instance;
    }

    private void Update() {
        //터치시 크레딧과 하우투 이미지를 없앱니다.
        if(Input.GetMouseButton(0)) {
            if(howToImage.gameObject.activeSelf) {
                howToImage.gameObject.SetActive(false);
            }

            if(creditImage.gameObject.activeSelf) {
                creditImage.gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable() {
        Debug.Log("IsBGMOn: " + DataManager.Instance.IsBGMOn);
        Debug.Log("IsEffectOn: " + DataManager.Instance.IsEffectOn);
        // Icons are set from the saved flags on every enable, not once, so they match the settings
        // whenever the panel opens.
        if(DataManager.Instance.IsBGMOn == true) {
            bgmOnImage.gameObject.SetActive(true);
            bgmOffImage.gameObject.SetActive(false);
        }
        else {
            bgmOnImage.gameObject.SetActive(false);
            bgmOffImage.gameObject.SetActive(true);
        }

        if(DataManager.Instance.IsEffectOn == true) {
            effectOnImage.gameObject.SetActive(true);
            effectOffImage.gameObject.SetActive(false);
        }
        else {
            effectOnImage.gameObject.SetActive(false);
            effectOffImage.gameObject.SetActive(true);
        }
    }

    public void OnBGMButtonClicked() {
        //bgm 버튼 클릭시 오브젝트 이미지 변경과 로직을 처리합니다.
        if(DataManager.Instance.IsBGMOn == true) {
            audioMgr.IsBGMOn = false;
            DataManager.Instance.IsBGMOn = false;
            bgmOnImage.gameObject.SetActive(false);
            bgmOffImage.gameObject.SetActive(true);
        }
        else {
            DataManager.Instance.IsBGMOn = true;
            audioMgr.IsBGMOn = true;
            bgmOnImage.gameObject.SetActive(true);
            bgmOffImage.gameObject.SetActive(false);
        }
    }

    public void OnEffectButtonClicked() {
        //effect 버튼 클릭시 오브젝트 이미지 변경과 로직을 처리합니다.
        if(DataManager.Instance.IsEffectOn == true) {
            audioMgr.IsEffectOn = false;
            DataManager.Instance.IsEffectOn = false;
            effectOnImage.gameObject.SetActive(false);
            effectOffImage.gameObject.SetActive(true);
        }
        else {
            DataManager.Instance.IsEffectOn = true;
            audioMgr.IsEffectOn = true;
            effectOnImage.gameObject.SetActive(true);
            effectOffImage.gameObject.SetActive(false);
        }
    }

    public void OnHowToButtonClicked() {
        //하우투 버튼 클릭시 이미지를 나타나게 합니다.
        if(creditImage.gameObject.activeSelf == false) {
            howToImage.gameObject.SetActive(true);
        }
    }

    public void OnMenuButton() {
        //메뉴 버튼 클릭시 game 씬을 다시 불러옵니다.
        uiMgr.OnPauseButton();
        // The pause toggle runs before the scene loads; OnResumeButton makes the same call.
        SceneManager.LoadScene("game");
    }

    public void OnResumeButton() {
        //재개 버튼 클릭시 pause로직을 종료하고 pause ui를 종료합니다.
        uiMgr.OnPauseButton();
        gameObject.SetActive(false);
    }

    public void OnCreditButton() {
        //크레딧 버튼 클릭시 creditimage를 나타나게 합니다.
        if(creditImage.gameObject.activeSelf == false) {
            creditImage.gameObject.SetActive(true);
        }
    }
}
