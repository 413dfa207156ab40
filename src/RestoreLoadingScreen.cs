using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RestoreLoadingScreen : MonoBehaviour {
    public Image dinoImage;
    public Text watingText;
    //캐릭터의 이동 모습을 sprite화 시켜 넣는 리스트
    private List<Sprite> spriteList;

    //코루틴 구현을 위한 캐릭터 이동 모습 변수
    private int nowAni;

    void Awake() {
        //캐릭터의 이동 모습을 sprite화 시켜 리스트에 넣어 줌 
        spriteList = new List<Sprite>();

        var sb = new System.Text.StringBuilder();
        // The character ID is read once in Awake, so a later character change does not update this
        // screen.
        for (int i = 0; i < 2; i++) {
            sb = new System.Text.StringBuilder();
            sb.Append("Sprite/Character/");
            sb.Append(DataManager.Instance.CurCharacterID.ToString());
            sb.Append("_");
            sb.Append(i.ToString());
            spriteList.Add(Resources.Load<Sprite>(sb.ToString()));
        }

        //캐릭터 스프라이트 변경과 코루틴 구현을 위한 변수 초기화
        dinoImage.sprite = spriteList[0];
        // Resizes the image to each frame's own size.
        dinoImage.SetNativeSize();
        watingText.text = "WAIT";
        nowAni = 0;
    }

    void OnEnable() {
        //캐릭터 움직임 모습과 Text의 점 애니메이션 코루틴 구현
        StartCoroutine("AniUpdate");
        StartCoroutine("TextAniUpdate");
    }


    /// <summary>
    /// nowAni is not reset, so the animation resumes from the last frame when re-enabled.
    /// </summary>
    void OnDisable() {
        StopCoroutine ("AniUpdate");
        StopCoroutine ("TextAniUpdate");

    }

    //캐릭터의 움직임을 0.2초 간격의 순차적인 sprite변경으로 구현
    IEnumerator AniUpdate() {
        WaitForSeconds waitSec = new WaitForSeconds(0.2f);
        while (true) {
            yield return waitSec;
            nowAni++;
            // With two frames, the sprite alternates every 0.2 seconds.
            if (nowAni >= spriteList.Count)
                nowAni = 0;

            dinoImage.sprite = spriteList[nowAni];
            dinoImage.SetNativeSize();
        }
    }

    //Text는 0.1초 간격으로 점 한개씩 찍음 (점은 3개(  .. 같은 방식으로))
    IEnumerator TextAniUpdate() {
        WaitForSeconds waitSec = new WaitForSeconds(0.1f);
        int cnt = 0;
        while (true) {
            yield return waitSec;
            // cnt cycles 1, 2, 3, 0, showing "WAIT." to "WAIT..." and then "WAIT", which repeats
            // every 0.4 seconds.
            cnt++;
            if (cnt > 3)
                cnt = 0;
            watingText.text = "WAIT";
            for (int i = 0; i < cnt; i++)
                watingText.text += ".";

        }
    }

}
