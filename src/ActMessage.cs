/*
 * Shows a timed message panel that cycles through strings while the radius score text is hidden.
 * SetText fills the list, shows the first string and restarts MessageUpdate. MessageUpdate moves
 * to the next string every scaled second and wraps around. When the total duration has passed, it
 * clears the text, hides the panel and shows the score text again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActMessage : MonoBehaviour
{
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Text radiusScoreText;

    List<string> strList;

    private float sec;

    private void Awake()
    {
        strList = new List<string>();
    }

    public void SetText(float _sec, params string[] _str)
    {
        // Stopping first means a repeated call restarts the cycle instead of running two loops on
        // the same text.
        StopCoroutine("MessageUpdate");        //혹시 모르니
        strList.Clear();         //스트링리스트 초기화
        strList.AddRange(_str);
        radiusScoreText.gameObject.SetActive(false);

        gameObject.SetActive(true);
        // At least one string is needed, because index 0 is read immediately.
        messageText.text = strList[0];
        sec = _sec;
        StartCoroutine("MessageUpdate");
    }

    //메세지를 1초마다 순환하도록 변경.
    IEnumerator MessageUpdate()
    {
        float time = 0, frameTime = 0;
        int nowIdx = 0;
        messageText.text = strList[nowIdx];

        // With a time scale of zero or less the cycle is skipped, and the panel closes after 0.1
        // seconds.
        if (Util.userTimeScale > 0)
        {
            while (true)
            {
                yield return null;

                if (frameTime >= 1)
                {
                    nowIdx++;
                    frameTime = 0;
                }

                if (nowIdx >= strList.Count)          //다시돌아감
                    nowIdx = 0;

                messageText.text = strList[nowIdx];

                time += Time.deltaTime * Util.userTimeScale;
                frameTime += Time.deltaTime * Util.userTimeScale;
                if (time >= sec)
                    break;
            }
        }

        yield return new WaitForSeconds(0.1f);
        messageText.text = null;
        gameObject.SetActive(false);
        radiusScoreText.gameObject.SetActive(true);
        strList.Clear();
    }
}
