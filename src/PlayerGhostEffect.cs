/*
 * Draws trailing copies of the player sprite while the player dashes. Each frame the coroutine
 * either pulls the copies out behind the player, against the movement direction and spaced by
 * sprite width, or pulls them back to the player and clears them. EffectOn and EffectOff start and
 * stop this per-frame loop, which Start also begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGhostEffect : MonoBehaviour
{
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private SpriteRenderer playerSpriteRenderer;
    [SerializeField]
    private List<SpriteRenderer> effectSpriteList;

    private Transform effectTransform;
    private List<Sprite> sprites;
    public int loopCount = 0;

    private void Awake()
    {
        effectTransform = GetComponent<Transform>();
        sprites = new List<Sprite>();
        for(int i = 0; i < effectSpriteList.Count; ++i)
        {
            effectSpriteList[i].sprite = playerSpriteRenderer.sprite;
            // Initial alpha drops by 0.1 per copy: 0.4, 0.3, 0.2 and so on.
            effectSpriteList[i].color = new Color(1, 1, 1, 0.5f - (i + 1) * 0.1f);
        }
        
    }

    private void Start()
    {
        StartCoroutine("EffectUpdate");
    }

    public void EffectOn()
    {
        StartCoroutine("EffectUpdate");
    }

    public void EffectOff()
    {
        StopCoroutine("EffectUpdate");
    }

    private IEnumerator EffectUpdate()
    {
        while(true)
        {
            yield return null;
            // The trail shows only while dashing with a nonzero direction; controlOffset is 1 or
            // −1 for the two directions.
            if(playerController.dash && playerController.controlOffset != 0)
            {
                if (playerController.controlOffset == 1)
                {
                    for (int i = 0; i < effectSpriteList.Count; ++i)
                    {
                        effectSpriteList[i].flipX = false;
                    }
                }
                if (playerController.controlOffset == -1)
                {
                    for (int i = 0; i < effectSpriteList.Count; ++i)
                    {
                        effectSpriteList[i].flipX = true;
                    }
                }

                // 이펙트 스프라이트 수 만큼 반복
                for (int i = 0; i < effectSpriteList.Count; ++i)
                {
                    // While dashing, alpha drops by 0.15 per copy: 0.5, 0.35, 0.2.
                    effectSpriteList[i].color = new Color(1, 1, 1, 0.5f - i * 0.15f);
                    effectSpriteList[i].GetComponent<Transform>().localPosition
                        = Vector3.Lerp(effectSpriteList[i].GetComponent<Transform>().localPosition, new Vector3
                        (-playerController.controlOffset * (i + 1) * 
                        (playerSpriteRenderer.sprite.bounds.extents.x * (0.3f + 0.06f * i)), 0, 0), 0.2f);
                    effectSpriteList[i].sprite = playerSpriteRenderer.sprite;
                }
            }
            else
            {
                for (int i = 0; i < effectSpriteList.Count; ++i)
                {
                    effectSpriteList[i].GetComponent<Transform>().localPosition
                        = Vector3.Lerp(effectSpriteList[i].GetComponent<Transform>().localPosition, new Vector3
                        (0, 0, 0), 0.4f);
                    // A copy moves 40% closer to the player each frame and turns invisible once it
                    // is within 0.01 of the centre.
                    if ((effectSpriteList[i].GetComponent<Transform>().localPosition -
                        new Vector3(0, 0, 0)).magnitude < 0.01f)
                    {
                        effectSpriteList[i].color = new Color(1, 1, 1, 0);
                    }
                }
            }
        }
    }
}
