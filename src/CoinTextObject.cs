/*
 * Animates a pooled floating coin text. Each enable resets it to opaque and unit scale, then fades
 * it out while it drifts upward. When it is done, it returns itself to the CoinCreator pool: it
 * leaves the active list, joins the queue and deactivates.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinTextObject : MonoBehaviour
{
    CoinCreator coinCreator;
    Text coinText;
    RectTransform textTransform;

    private void Awake()
    {
        // Looked up here as a fallback; Init replaces it with the creator passed in.
        coinCreator = FindObjectOfType<CoinCreator>();
        coinText = GetComponent<Text>();
        textTransform = GetComponent<RectTransform>();
    }

    public void Init(CoinCreator _coinCreator)
    {
        coinCreator = _coinCreator;
    }

    private void OnEnable()
    {
        coinText.color = new Color(coinText.color.r, coinText.color.g, coinText.color.b, 1);
        textTransform.localScale = new Vector3(1, 1, 1);
        StartCoroutine("DisappearUpdate");
    }

    IEnumerator DisappearUpdate()
    {
        Color offsetCol = new Color(0, 0, 0, 1);
        Vector2 offsetVec = new Vector2(0, 1);

        while (true)
        {
            coinText.color -= offsetCol * Time.deltaTime * Util.userTimeScale;
            textTransform.anchoredPosition += offsetVec * 10 * Time.deltaTime * Util.userTimeScale;

            // The loop stops just above zero and sets alpha to exactly 0, so the colour never ends
            // up with a negative alpha.
            if (coinText.color.a <= 0.01f)
            {
                coinText.color = new Color(coinText.color.r, coinText.color.g, coinText.color.b, 0);
                break;
            }

            yield return null;
        }
        coinCreator.coinTextList.Remove(this);
        coinCreator.coinTextQueue.Enqueue(this);
        gameObject.SetActive(false);
    }
}
