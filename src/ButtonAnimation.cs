/*
 * Gives a UI button press feedback with DOTween. On press it shrinks to 0.9, tilts 5 degrees and
 * fades the listed images to half alpha over 0.1 seconds. On release every tween goes back. The
 * destroy flag makes both handlers return without doing anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonAnimation : MonoBehaviour
{
    public List<Image> imageList;
    public bool destroy;

    private Button button;
    private Transform buttonTransform;

    private void Awake()
    {
        button = GetComponent<Button>();
        buttonTransform = GetComponent<Transform>();
    }

    public void OnButtonDown()
    {
        if (destroy)
            return;

        buttonTransform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f).SetEase(Ease.OutQuad);
        buttonTransform.DORotate(new Vector3(0, 0, 5), 0.1f).SetEase(Ease.OutQuad);
        for (int i = 0; i < imageList.Count; i++)
        {
            // Only alpha changes; RGB is read from the current colour, so existing tints stay.
            imageList[i].DOColor(new Color(imageList[i].color.r, imageList[i].color.g, imageList[i].color.b, 0.5f), 0.1f);
        }
    }

    public void OnButtonUp()
    {
        if (destroy)
            return;

        buttonTransform.DOScale(new Vector3(1, 1, 1), 0.1f).SetEase(Ease.OutQuad);
        buttonTransform.DORotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.OutQuad);
        for (int i = 0; i < imageList.Count; i++)
        {
            imageList[i].DOColor(new Color(imageList[i].color.r, imageList[i].color.g, imageList[i].color.b, 1), 0.1f);
        }
    }
}
