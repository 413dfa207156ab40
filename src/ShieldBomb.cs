/*
 * Plays the shield burst. Each enable places the bomb on the player at z 1, hides it at zero
 * scale, plays its sound and starts BombUpdate. BombUpdate fades the bomb in while growing it
 * toward four times the player's scale, or twice that for SHIELD characters. It then fades the
 * bomb out and deactivates it. While active, any Meteor-tagged collider that touches the trigger
 * is deactivated.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 폭발 객체 역할을 수행
/// </summary>
public class ShieldBomb : MonoBehaviour {
    [SerializeField]
    private Transform playerTransform;
    AudioManager audioMgr;

    SpriteRenderer spriteRenderer;
    Transform bombTransform;

    private void Awake()
    {
        audioMgr = AudioManager.Instance;
        spriteRenderer = GetComponent<SpriteRenderer>();
        bombTransform = GetComponent<Transform>();
        // Registers the clip under the key that OnEnable plays.
        audioMgr.AddEffect("ShieldBomb", "shield_bomb");
    }
    private void OnEnable()
    {
        spriteRenderer.color = new Color(1, 1, 1, 0);
        bombTransform.position = playerTransform.position;
        // Subtracting z minus 1 sets z to exactly 1 whatever the player's depth.
        bombTransform.position -= new Vector3(0, 0, bombTransform.position.z - 1);
        bombTransform.localScale = new Vector3(0, 0, 0);
        bombTransform.localEulerAngles = new Vector3(0, 0, 0);
        audioMgr.PlayEffect("ShieldBomb");
        StartCoroutine("BombUpdate");
    }

    IEnumerator BombUpdate()
    {
        Vector3 destVec = new Vector3(4.0f, 4.0f, 4.0f) * playerTransform.localScale.x;

        if (playerTransform.GetComponent<PlayerController>().characterInfo.Type == "SHIELD")
        {
            destVec *= 2.0f;
        }

        //이펙트 적용 및 커짐.
        while (true)
        {
            spriteRenderer.color += new Color(0, 0, 0, 1) * 10.0f * Time.deltaTime * Util.userTimeScale;
            // The target lies one unit past destVec, so the 5 percent steps cross destVec after a
            // finite number of frames instead of only approaching it.
            bombTransform.localScale = Vector3.Lerp(bombTransform.localScale, destVec + new Vector3(1, 1, 1), 0.05f);
            if (bombTransform.localScale.x >= destVec.x)
            {
                spriteRenderer.color = new Color(1, 1, 1, 1);
                bombTransform.localScale = destVec;
                break;
            }
            yield return null;
        }

        //서서히 사라짐
        while (true)
        {
            // From full alpha, the fade-out takes about one scaled second.
            spriteRenderer.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            if (spriteRenderer.color.a <= 0.01f)
            {
                gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    public void OnTriggerEnter(Collider _trig)
    {
        if (_trig.CompareTag("Meteor"))
            _trig.gameObject.GetComponent<MeteorObject>().Deactivate();
    }
}
