/*
 * Runs a UI clock that blinks its background and ticks its hand every half second, then hides
 * itself. Each enable restarts the coroutine with fresh counters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClockObject : MonoBehaviour
{
    [SerializeField]
    private Image clockBackground;
    [SerializeField]
    private Image arrow;
    private RectTransform arrowTransform;

    private void Awake()
    {
        arrowTransform = arrow.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        StartCoroutine("ClockUpdate");
    }

    IEnumerator ClockUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.5f);
        
        float time = 0;
        float offsetTime = 0;
        float theta = 0;

        while (true)
        {
            yield return waitSec;

            // Alpha toggles between 1 and 0.2, so the background completes one blink per second.
            if (clockBackground.color.a == 1)
            {
                clockBackground.color = new Color(1, 1, 1, 0.2f);
            }
            else
            {
                clockBackground.color = new Color(1, 1, 1, 1);
            }

            theta += 30;
            offsetTime += 0.5f;
            arrowTransform.localEulerAngles = new Vector3(0, 0, -theta);
            // Two half-second ticks make one second. The loop ends after 12 ticks, when the hand
            // has turned 360 degrees.
            if (offsetTime >= 1)
            {
                offsetTime = 0;
                time++;
            }

            if (time >= 6)
                break;
        }
        gameObject.SetActive(false);
    }
}
