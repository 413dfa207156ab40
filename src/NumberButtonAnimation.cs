/*
 * Endlessly pulses this object between its starting scale and 1.2, each half-cycle taking 0.2
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class NumberButtonAnimation : MonoBehaviour {

	void Start() {
        transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }
}
