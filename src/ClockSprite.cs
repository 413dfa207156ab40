/*
 * Plays a short clock sprite effect above the player. On enable it becomes opaque and is placed at
 * the top of the player's sprite. It then fades out while rising and switches itself off.
 */
using System.Collections;
using UnityEngine;

public class ClockSprite : MonoBehaviour
{
    private Transform clockTransform;

    [SerializeField]
    private SpriteRenderer clockRenderer;
    [SerializeField]
    private SpriteRenderer arrowRenderer;

    [SerializeField]
    private SpriteRenderer playerSpriteRenderer;

    private void Awake()
    {
        clockTransform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        clockRenderer.color = new Color(1, 1, 1, 1);
        arrowRenderer.color = new Color(1, 1, 1, 1);
        // Half the sprite's height puts the clock at the player's top edge when the pivot is
        // centred.
        clockTransform.localPosition = new Vector3(0, playerSpriteRenderer.sprite.bounds.extents.y, -1);
        StartCoroutine("SpriteUpdate");
    }

    IEnumerator SpriteUpdate()
    {
        while(true)
        {
            // Alpha drops one unit per scaled second, so at scale 1 the fade lasts about a second
            // and the clock rises about one unit; a scale of zero freezes it.
            clockRenderer.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            arrowRenderer.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            clockTransform.position += new Vector3(0, 1, 0) * Time.deltaTime * Util.userTimeScale;
            if (clockRenderer.color.a <= 0)
                break;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
