/*
 * Cycles spriteList on the SpriteRenderer, one frame per 0.2 s of Time.deltaTime, ignoring
 * Util.userTimeScale; with an empty list it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the frames of spriteList in turn on the object's SpriteRenderer.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public List<Sprite> spriteList = new List<Sprite>();
    private const float FrameTime = 0.2f;

    private SpriteRenderer spriteRenderer;
    private float time;
    private int nowAni;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (spriteList.Count == 0)
            return;

        time += Time.deltaTime;
        if (time >= FrameTime)
        {
            time = 0;
            nowAni = (nowAni + 1) % spriteList.Count;
        }
        // The modulo keeps the index in range if spriteList has shrunk since the last step.
        spriteRenderer.sprite = spriteList[nowAni % spriteList.Count];
    }
}
