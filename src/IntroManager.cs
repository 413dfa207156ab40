/*
 * Runs the loading screen: on start it shows the loading panel, begins an asynchronous load of the
 * "game" scene, and runs two looping coroutines, one alternating the current character's two
 * frames every 0.2 seconds and one cycling dots after "Loading" every 0.1 seconds. These loops
 * have no exit of their own; they run until the component is disabled, when all its coroutines are
 * stopped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    [SerializeField]
    private GameObject introParent;
    [SerializeField]
    private GameObject loadingParent;
    [SerializeField]
    private Image energyImage;
    [SerializeField]
    private Image dinoImage;
    [SerializeField]
    private Image batteryImage;
    [SerializeField]
    private Text percentText;
    [SerializeField]
    private Text loadingText;
    [SerializeField]
    private GameObject power;
    [SerializeField]
    private AudioManager audioMgr;

    private List<Sprite> dinoSprites;
    
    void Awake()
    {
        // Loads frames _0 and _1 of the current character, so LoadingUpdate can index only 0 and
        // 1.
        this.dinoSprites = new List<Sprite>();

        for (int i = 0; i < 2; i++)
        {
            this.dinoSprites.Add(Resources.Load<Sprite>("Sprite/Character/" + DataManager.Instance.CurCharacterID.ToString() + "_" + i));
        }

        this.dinoImage.SetNativeSize();
    }

    private void Start()
    {
        base.StartCoroutine("LoadingUpdate");
        base.StartCoroutine("Animation");
    }

    IEnumerator IntroUpdate()
    {
        int percent = 0; 

        while (true)
        {
            percent += 10;
            this.energyImage.fillAmount += 0.1f;
            this.percentText.text = percent.ToString() + "%";

            if (percent >= 100)
			{
				break;
			}

            yield return null;
        }
        
        yield return new WaitForSeconds(0.2f);

        while (true)
        {
            percent += 2;
            percent = Mathf.Clamp(percent, 100, 111);
            this.percentText.text = percent.ToString() + "%";

            this.power.SetActive(true);

            if (percent >= 111)
			{
				break;
			}

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator BatteryUpdate()
    {
        yield return new WaitForSeconds(2f);

        while (true)
        {
            this.batteryImage.color -= new Color(0f, 0f, 0f, 1f) * 2f * Time.deltaTime;

            if (this.batteryImage.color.a <= 0f)
            {
                break;
            }

            yield return null;
        }
    }

    private IEnumerator LoadingUpdate()
    {
        this.loadingParent.SetActive(true);

        // In the default single mode the loaded scene replaces this one when ready, which ends the
        // loops below.
        SceneManager.LoadSceneAsync("game");

        WaitForSeconds waitSec = new WaitForSeconds(0.2f);
        int nowAni = 0;

        while (true)
        {
            // The reset check comes before the lookup, so indices go 0, 1, 0, 1 and never reach 2.
            if (nowAni > 1)
            {
                nowAni = 0;
            }

            this.dinoImage.sprite = this.dinoSprites[nowAni];
            this.dinoImage.SetNativeSize();
            nowAni++;

            yield return waitSec;
        }
    }

    private IEnumerator Animation()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.1f);

        StringBuilder sb = new StringBuilder();
        string loadingStr = "Loading";
        int cnt = 1;

        while (true)
        {
            sb = new StringBuilder();
            sb.Append(loadingStr);

            for (int i = 0; i < cnt; i++)
            {
                sb.Append(".");
            }

            this.loadingText.text = sb.ToString();

            // cnt goes 1, 2, 3 and then wraps to 0, so the text reads "Loading.", "Loading..",
            // "Loading...", then plain "Loading" before repeating.
            cnt++;

            if (cnt > 3)
            {
                cnt = 0;
            }

            yield return waitSec;
        }
    }

    public void OnDisable()
    {
        // Stops the endless loops so they do not keep touching the UI once the object is disabled.
        base.StopAllCoroutines();
    }
}
