/*
 * Floats a score text above a world object and fades it out. Each frame the object's position is
 * mapped from the main camera, through viewport space, into the UI camera, so the text follows the
 * object. A growing offset then lifts the text, and the object hides itself once the text is fully
 * transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlusScoreText : MonoBehaviour {
    public Transform flowerTransform;
    public Camera uiCamera;

    private Text ownText;
    private RectTransform textTransform;

    private void Awake() {
        ownText = GetComponent<Text>();
        textTransform = GetComponent<RectTransform>();
    }

    private void OnEnable() {
        Vector3 transVec = uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(flowerTransform.position)); 
        // Depth is zeroed to keep the text in the canvas plane; the (-20, 100) nudge places it up
        // and to the left.
        transVec.z = 0f;
        textTransform.position = transVec;

        textTransform.anchoredPosition3D = new Vector3(textTransform.anchoredPosition3D.x, textTransform.anchoredPosition3D.y, 0f);
        textTransform.anchoredPosition += new Vector2(-20f, 100f);
        
        ownText.color = new Color(ownText.color.r, ownText.color.g, ownText.color.b, 1);

        StartCoroutine("ColorUpdate");

    }

    private IEnumerator ColorUpdate() {
        Vector3 add = new Vector3(0f, 0f, 0f);
        while (true) {

            Vector3 transVec = uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(flowerTransform.position));
            transVec.z = 0f;
            textTransform.position = transVec;

            textTransform.anchoredPosition3D = new Vector3(textTransform.anchoredPosition3D.x, textTransform.anchoredPosition3D.y, 0f);
            textTransform.anchoredPosition += new Vector2(-20f, 100f);

            // The position is rebuilt from the object every frame, so add is the total rise so
            // far, growing by 100 units per second at userTimeScale 1. Alpha falls by 1 per
            // second, giving about a one-second life.
            add += new Vector3(0, 1, 0) * 100 * Time.deltaTime * Util.userTimeScale;
            textTransform.localPosition += add;
            //Text 컬러를 서서히 투명하게 만듦
            ownText.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            //텍스트를 위로 서서히 올림
            textTransform.anchoredPosition += new Vector2(0, 1) * 100 * Time.deltaTime * Util.userTimeScale;
            if (ownText.color.a <= 0) {
                break;
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
