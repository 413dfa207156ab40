/*
 * Runs an egg-hatching display. Init colours the egg by rarity and picks a random character id
 * from 2 to 31 of matching rarity, loading its sprite hidden. Open hides the cover and starts the
 * egg tweens. OnCompleteAnimation shows the character, plays its Birth tweens and runs BirthJump.
 * Other coroutines fade the crust or the whole egg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EggObject : MonoBehaviour
{
    [SerializeField]
    private Image eggCrust;
    [SerializeField]
    private Image eggAss;
    [SerializeField]
    private Image eggCover;

    public Image dinoImage;

    public int id;
    private List<int> idList;

    /// <summary>
    /// Rarity 0 draws from characters rated U or R with a yellow egg, and 1 from those rated N with
    /// a white egg; any other value leaves idList empty, so the pick below throws.
    /// </summary>
    public void Init(int _rarity)
    {
        idList = new List<int>();

        switch(_rarity)
        {
            case 0:
                eggCrust.color = Color.yellow;
                eggAss.color = Color.yellow;
                eggCover.color = Color.yellow;

                for(int i = 2; i <= 31; i++)
                {
                    if (Util.GetCharacterInfo(i).Rarity == "U" || Util.GetCharacterInfo(i).Rarity == "R")
                        idList.Add(i);
                }
                break;

            case 1:
                eggCrust.color = Color.white;
                eggAss.color = Color.white;
                eggCover.color = Color.white;

                for (int i = 2; i <= 31; i++)
                {
                    if (Util.GetCharacterInfo(i).Rarity == "N")
                        idList.Add(i);
                }
                break;
        }

        id = idList[Random.Range(0, idList.Count)];

        // Sprites load from Resources by id with a _0 suffix, such as Sprite/Character/5_0 for id
        // 5.
        dinoImage.sprite = Resources.Load<Sprite>("Sprite/Character/" + id + "_0");
        dinoImage.SetNativeSize();
        dinoImage.DOFlip();

        dinoImage.gameObject.SetActive(false);
    }

    public void FadeOut()
    {
        StartCoroutine("FadeOutCrust");
    }

    public void Open()
    {
        eggCover.gameObject.SetActive(false);

        GetComponent<DOTweenAnimation>().DOPlay();
        eggCrust.GetComponent<DOTweenAnimation>().DOPlay();
    }

    public void OnCompleteAnimation()
    {
        dinoImage.gameObject.SetActive(true);

        dinoImage.GetComponent<DOTweenAnimation>().DOPlayAllById("Birth");
        StartCoroutine("BirthJump");
    }

    IEnumerator FadeOutCrust()
    {
        float time = 0;

        while (true)
        {
            // These fades use plain Time.deltaTime and ignore Util.userTimeScale.
            time += Time.deltaTime;
            eggCrust.color -= new Color(0, 0, 0, 1) * Time.deltaTime;

            // After one second the colour is set to white at alpha 0, which also clears the rarity
            // tint from Init.
            if (time > 1.0f)
            {
                eggCrust.color = new Color(1, 1, 1, 0);
                break;
            }
            yield return null;
        }
    }

    IEnumerator BirthJump()
    {
        dinoImage.GetComponent<Transform>().localPosition = new Vector3(dinoImage.GetComponent<Transform>().localPosition.x, dinoImage.GetComponent<Transform>().localPosition.y, 0);

        Vector3 oldPos = dinoImage.GetComponent<Transform>().localPosition;
        float theta = 0;

        while (true)
        {
            // θ rises 150 degrees per second, so the jump peaks at 90 degrees after 0.6 seconds
            // and ends past 187 degrees after about 1.25 seconds.
            theta += 150 * Time.deltaTime;

            if (theta > 120f)
            {
                // From 120 degrees the egg's bottom flattens toward zero y scale, closing 4% of
                // the gap per frame.
                eggAss.GetComponent<Transform>().localScale = Vector3.Lerp(eggAss.GetComponent<Transform>().localScale, new Vector3(1, 0, 1), 0.04f);
            }

            if (theta > 187f)
            {                
                break;
            }
            // At θ = 90 the character is 200 units above its start; a last step near 187 degrees
            // leaves it up to about 24 units below.
            dinoImage.GetComponent<Transform>().localPosition = oldPos + new Vector3(0, 200 * Mathf.Sin(theta * Mathf.Deg2Rad), 0);
            yield return null;
        }

        // Six yoyo loops of a 0.15-unit relative shift sway the character left and back three
        // times, ending where it started.
        dinoImage.GetComponent<Transform>().DOMoveX(-0.15f, 1, false).SetLoops(6, LoopType.Yoyo).SetRelative();
    }

    IEnumerator FadeOutUpdate()
    {
        eggAss.gameObject.SetActive(false);
        eggCrust.gameObject.SetActive(false);

        while (true)
        {
            if(eggCover.color.a > 0.1f)
            {
                eggCover.color -= new Color(0, 0, 0, 1) * Time.deltaTime;
            }
            else
            {
                break;
            }
            yield return null;
        }
    }

    public void DisappearEgg()
    {
        StartCoroutine("DisappearUpdate");
    }

    private IEnumerator DisappearUpdate()
    {
        yield return new WaitForSeconds(5f);

        while (true)
        {
            // After the five-second wait, the crust and the bottom fade together at 1 alpha per
            // second until the crust's alpha reaches zero.
            if (eggCrust.color.a > 0)
            {
                eggAss.color -= new Color(0, 0, 0, 1) * Time.deltaTime;
                eggCrust.color -= new Color(0, 0, 0, 1) * Time.deltaTime;
            }
            else
            {
                break;
            }
            yield return null;
        }
    }
}
