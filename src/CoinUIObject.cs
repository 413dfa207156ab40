/*
 * Animates a pooled UI coin. Init(CoinCreator) wires the pool once, and Init(Vector2) places and
 * restarts the coin. AppearDirection pops it up, spins it out and returns it to CoinCreator's UI
 * queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinUIObject : MonoBehaviour
{
    private CoinCreator coinCreator;
    private Image coinImage;
    private RectTransform coinTransform;

    private void Awake()
    {
        coinImage = GetComponent<Image>();
        coinTransform = GetComponent<RectTransform>();
    }

    public void Init(CoinCreator _coinCreator)
    {
        coinCreator = _coinCreator;
    }

    public void Init(Vector2 _spawnPos)
    {
        coinTransform.localScale = new Vector3(0, 0, 0);
        coinImage.color = new Color(1, 1, 1, 1);

        coinTransform.position = new Vector3(_spawnPos.x, _spawnPos.y, -1);
        // Local z is set as well, since a world z of -1 need not give -1 relative to the parent.
        coinTransform.anchoredPosition3D = new Vector3(coinTransform.anchoredPosition3D.x, coinTransform.anchoredPosition3D.y, -1);

        StartCoroutine("AppearDirection");
    }

    private IEnumerator AppearDirection()
    {
        yield return new WaitForSeconds(0.1f);

        Vector3 destVec = new Vector3(0.1f, 1.1f, 1);
        float theta = 180;

        while (true)
        {
            coinTransform.anchoredPosition += new Vector2(0, 100) * Time.deltaTime * Util.userTimeScale;
            // Lerping 20% of the gap per frame from zero gives y = 1.1 × (1 − 0.8ⁿ), which first
            // exceeds 1 at frame 11.
            coinTransform.localScale = Vector3.Lerp(coinTransform.localScale, destVec, 0.2f);

            if (coinTransform.localScale.y > 1)
                break;

            yield return null;
        }

        destVec = new Vector3(-1.1f, 1, 1);

        while (true)
        {
            // Alpha drops by 2 per scaled second, so the coin fades in about half a second.
            coinImage.color -= new Color(0, 0, 0, 1) * 2 * Time.deltaTime * Util.userTimeScale;
            coinTransform.anchoredPosition += new Vector2(0, 100) * Time.deltaTime * Util.userTimeScale;
            // The x scale follows sin θ from 180 degrees, so it starts at 0 and turns negative,
            // flipping the image for a spin; θ grows 500 degrees per scaled second.
            coinTransform.localScale = new Vector3(Mathf.Sin(theta * Mathf.Deg2Rad), 1, 1);

            theta += 500 * Time.deltaTime * Util.userTimeScale;

            if (coinImage.color.a < 0.01f)
            {
                coinImage.color = new Color(1, 1, 1, 0);
                break;
            }

            yield return null;
        }

        coinCreator.coinUIList.Remove(this);
        coinCreator.coinUIQueue.Enqueue(this);

        gameObject.SetActive(false);
    }
}
