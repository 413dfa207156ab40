/*
 * Shows the shield sprite effect. On enable it activates the shield bomb and resets itself to
 * opaque and unit scale on top of the player sprite. It then rises and fades over about one scaled
 * second before deactivating.
 */
using UnityEngine;
using System.Collections;

public class ShieldObject : MonoBehaviour {

    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private GameObject shieldBomb;

    private SpriteRenderer shieldSpriteRenderer;
    private Transform shieldSpriteTransform;

    private void Awake()
    {
        shieldSpriteRenderer = GetComponent<SpriteRenderer>();
        shieldSpriteTransform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        shieldBomb.gameObject.SetActive(true);
        shieldSpriteRenderer.color = new Color(1, 1, 1, 1);
        // Half the player sprite's height places the shield at the top edge of the player when the
        // pivot is centred.
        shieldSpriteTransform.localPosition = new Vector3(0, playerController.GetComponent<SpriteRenderer>().sprite.bounds.extents.y, -1);
        shieldSpriteTransform.localScale = new Vector3(1, 1, 1);
        shieldBomb.gameObject.SetActive(true);
        StartCoroutine("ShieldSpriteUpdate");
    }

    IEnumerator ShieldSpriteUpdate()
    {
        Vector3 offsetVec = new Vector3(0, 1, 0);

        while (true)
        {
            shieldSpriteTransform.localPosition += offsetVec * Time.deltaTime * Util.userTimeScale;
            shieldSpriteRenderer.color -= new Color(0, 0, 0, 1) * Time.deltaTime * Util.userTimeScale;
            // With a time scale of zero, alpha stays above zero, so the effect lingers until the
            // scale is raised again.
            if (shieldSpriteRenderer.color.a <= 0)
                break;
            yield return null;
        }
        gameObject.SetActive(false);        //비활성화.
    }
}
