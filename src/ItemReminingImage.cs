/*
 * Keeps a fill image in step with GameManager.slowTime, recomputing it every half second once
 * Acitvate has reset it to full.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemReminingImage : MonoBehaviour
{
    [SerializeField]
    private GameManager gameMgr;
    [SerializeField]
    private Image itemReminingTimeImage;

    public void Acitvate()
    {
        itemReminingTimeImage.fillAmount = 1;
        StartCoroutine("ReminingUpdate");
    }

    IEnumerator ReminingUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.5f);
        while (true)
        {
            yield return waitSec;
            // Maps slowTime onto six seconds: for example, 1.5 gives 0.75. At 6 the fill reaches 0
            // and the object hides, which also ends this coroutine.
            itemReminingTimeImage.fillAmount = (6 - gameMgr.slowTime) / 6f;
            if (itemReminingTimeImage.fillAmount <= 0)
                gameObject.SetActive(false);
        }
    }
}
