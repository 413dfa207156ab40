/*
 * Blinks a warning sprite, then hides itself. The blink lasts longer the slower the given speed is
 * compared with the GameManager's maximum meteor speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RedMeteorWarning : MonoBehaviour {
    private GameManager gameMgr;
    private SpriteRenderer warningImage;
    private float speed;
    private float maxSpeed;
    private bool maxAlpha = false;

    private void Awake() {
        gameMgr = FindObjectOfType<GameManager>();
        warningImage = GetComponent<SpriteRenderer>();
    }

    public void Init(float _speed) {
        // Awake has not run on an object that has never been active, so Init repeats its lookups
        // in that case.
        if(gameMgr == null) {
            gameMgr = FindObjectOfType<GameManager>();
            warningImage = GetComponent<SpriteRenderer>();
        }
        speed = _speed;
        maxSpeed = gameMgr.meteorSpeedMax;
        warningImage.color = new Color(1f, 1f, 1f, 0f);
    }

    private void OnEnable() {
        StartCoroutine("BlinkUpdate");
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    private IEnumerator BlinkUpdate() {
        float time = 0f;
        while (true) {
            time += Time.deltaTime;

            if(maxAlpha == false) {
                warningImage.color += new Color(0, 0, 0, 1) * 5 * Time.deltaTime * Util.userTimeScale;
                if(warningImage.color.a >= 1) {
                    maxAlpha = true;
                }
            }

            else {
                warningImage.color -= new Color(0, 0, 0, 1) * 5 * Time.deltaTime * Util.userTimeScale;
                if(warningImage.color.a <= 0) {
                    maxAlpha = false;
                }
            }

            // The blink lasts 5 + 2 × (maxSpeed − speed) seconds: 9 seconds with maxSpeed 10 and
            // speed 8, and 5 at full speed. Alpha moves 5 per second, so each fade takes 0.2
            // seconds at userTimeScale 1.
            if(time > 5+2*(maxSpeed-speed)) {
                break;
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
