/*
 * Shows a timed warning. Init picks the sprite and on-screen message for the meteor type, plays a
 * warning sound and starts a coroutine. The coroutine pulses the image's alpha for about four
 * seconds, then clears the sprite and hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MeteorEventWarning : MonoBehaviour {
    [SerializeField]
    private AudioManager audioMgr;
    [SerializeField]
    private UIManager uiMgr;
    [SerializeField]
    private Image warningImage;
    [SerializeField]
    private Sprite redMeteorWarning;
    [SerializeField]
    private Sprite whiteMeteorWarning;

    private MeteorType meteorType;
    private bool maxAlpha = false;

    private void Awake() {
        // The audio manager is always taken from the UI manager, overriding any inspector value.
        audioMgr = uiMgr.audioMgr;
    }

    public void Init(MeteorType _meteorType) {
        meteorType = _meteorType;

        if(meteorType == MeteorType.eWhite) {
            uiMgr.SetActMessage(4f, "SNOW", "WARNING");
            warningImage.sprite = whiteMeteorWarning;
        }
        else if(meteorType == MeteorType.eRed) {
            uiMgr.SetActMessage(4f, "FIRE", "WARNING");
            warningImage.sprite = redMeteorWarning;
        }
        // Alpha starts at full, so on the first frame maxAlpha flips and the pulse begins by
        // fading out. maxAlpha is not reset between calls.
        warningImage.color = new Color(1f, 1f, 1f, 1f);
        audioMgr.AddEffect("Warning", "Warning");
        StartCoroutine(WarningUpdate());
    }

    private IEnumerator WarningUpdate() {
        float time = 0;
        audioMgr.PlayEffect("Warning");
        while (true) {
            time += Time.deltaTime;

            if(maxAlpha == false) {
                if(warningImage.color.a < 1) {
                    // At userTimeScale 1 alpha moves by one per second, so each fade takes about a
                    // second. The four-second limit counts plain Time.deltaTime.
                    warningImage.color += new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
                }

                else if(warningImage.color.a >= 1) {
                    maxAlpha = true;
                }
            }

            else if(maxAlpha == true) {
                if(warningImage.color.a > 0) {
                    warningImage.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
                }

                else if(warningImage.color.a <= 0) {
                    maxAlpha = false;
                }
            }

            if(time > 4f) {
                break;
            }
            yield return null;
        }
        warningImage.sprite = null;
        gameObject.SetActive(false);
    }
}
