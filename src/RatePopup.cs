/*
 * Pops in a rating prompt by scaling it from zero to full size over one second on each enable. Its
 * buttons open the store page or destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RatePopup : MonoBehaviour {
    private Transform popupTransform;

    private void Awake() {
        popupTransform = GetComponent<Transform>();
    }

    private void OnEnable() {
        popupTransform.localScale = new Vector3(0, 0, 0);

        popupTransform.DOScale(new Vector3(1, 1, 1), 1).SetEase(Ease.OutSine);
    }

    public void OnGoButtonClicked() {
        Application.OpenURL("market://details?id=com.example.smallbang");
    }

    public void OnExitButtonClicked() {
        Destroy(gameObject);
    }
}
