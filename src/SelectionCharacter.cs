/*
 * One slot of a character picker. Init must run first; it looks up the character info and loads
 * the character sprite and a question-mark sprite. SetTarget and SetNonTarget show the character
 * sprite if the id is in DataManager's owned list, or a faint question mark if not. Each starts a
 * resize coroutine by name and stops its opposite, so two resizes do not run together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionCharacter : MonoBehaviour {
    [SerializeField]
    private Image characterImage;

    public CharacterInfo charInfo;

    private Sprite mainSprite;
    private Sprite nonSprite;

    private bool isHave;

    public void Init(int _id) {
        charInfo = Util.GetCharacterInfo(_id);

        mainSprite = Resources.Load<Sprite>("Sprite/Character/" + charInfo.ID.ToString() + "_0");
        nonSprite = Resources.Load<Sprite>("Sprite/question");
    }

    public void SetTarget() {
        characterImage.color = new Color(1, 1, 1, 1);

        if (DataManager.Instance.characterList.Contains(charInfo.ID)) {
            characterImage.sprite = mainSprite;
            characterImage.SetNativeSize();
            StopCoroutine("ScaleSmallUpdate");
            StartCoroutine("ScaleBigUpdate");
        }

        else {
            characterImage.sprite = nonSprite;
            characterImage.SetNativeSize();
            StopCoroutine("QuestionScaleSmallUpdate");
            StartCoroutine("QuestionScaleBigUpdate");
            // Unowned slots end at white with 0.2 alpha whether targeted or not, so only their
            // scale marks the selection.
            characterImage.color = new Color(1f, 1f, 1f, 0.2f);
        }

    }

    public void SetNonTarget() {
        // Owned slots are dimmed to near black when not selected.
        characterImage.color = new Color(0.1f, 0.1f, 0.1f, 1);
        if (DataManager.Instance.characterList.Contains(charInfo.ID)) {
            characterImage.sprite = mainSprite;
            characterImage.SetNativeSize();
            StopCoroutine("ScaleBigUpdate");
            StartCoroutine("ScaleSmallUpdate");
        }
        else {
            characterImage.sprite = nonSprite;
            characterImage.SetNativeSize();
            StopCoroutine("QuestionScaleBigUpdate");
            StartCoroutine("QuestionScaleSmallUpdate");
            characterImage.color = new Color(1f, 1f, 1f, 0.2f);
        }
    }

    private IEnumerator ScaleBigUpdate() {
        while(true) {
            // Each frame closes half the gap to 1.85 until the scale passes 1.8, then snaps to
            // 1.4. From scale 1 the steps are 1.425, 1.6375, 1.74375, 1.796875 and 1.8234, so
            // there are five frames of overshoot before it settles.
            GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, new Vector3(1.85f, 1.85f, 1.85f), 0.5f);
            if(GetComponent<Transform>().localScale.magnitude >= new Vector3(1.8f,1.8f,1.8f).magnitude) {
                break;
            }
            yield return null;
        }
        GetComponent<Transform>().localScale = new Vector3(1.4f, 1.4f, 1.4f);
    }

    private IEnumerator ScaleSmallUpdate() {
        Vector3 vec = new Vector3(0.7f, 0.7f, 0.7f);
        while (true) {
            // A lerp factor of 1 jumps straight to 0.65, already below 0.7, so the loop ends on
            // its first frame and the scale settles at 0.7. The question-mark versions work the
            // same way: 0.15 then 0.2, and 0.55 then 0.4.
            GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, new Vector3(0.65f, 0.65f, 0.65f), 1f);
            if (GetComponent<Transform>().localScale.magnitude <= vec.magnitude) {
                break;
            }
            yield return null;
        }
        GetComponent<Transform>().localScale = vec;
    }

    private IEnumerator QuestionScaleSmallUpdate() {
        Vector3 vec = new Vector3(0.2f, 0.2f, 0.2f);
        while (true) {
            GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, new Vector3(0.15f, 0.15f, 0.15f), 1f);
            if (GetComponent<Transform>().localScale.magnitude <= vec.magnitude) {
                break;
            }
            yield return null;
        }
        GetComponent<Transform>().localScale = vec;
    }

    private IEnumerator QuestionScaleBigUpdate() {
        Vector3 vec = new Vector3(0.4f, 0.4f, 0.4f);
        while (true) {
            GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, new Vector3(0.55f, 0.55f, 0.55f), 1f);
            if (GetComponent<Transform>().localScale.magnitude >= vec.magnitude) {
                break;
            }
            yield return null;
        }
        GetComponent<Transform>().localScale = vec;
    }
}
