/*
 * Floats a heart image upward at 200 units per second while it fades and grows by half a unit of
 * scale per second. It destroys the object once about 1.5 seconds have passed. The timing uses raw
 * Time.deltaTime, so Util.userTimeScale has no effect here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GotchaKissHeart : MonoBehaviour
{
    [SerializeField]
    private Image heartImage;

    Transform heartTransform;

    private void Awake()
    {
        heartTransform = GetComponent<Transform>();
    }

    private void Start()
    {
        StartCoroutine("ActionUpdate");
        heartTransform.localScale = new Vector3(1, 1, 1);
    }

    IEnumerator ActionUpdate()
    {
        float time = 0;
        while (true)
        {
            heartTransform.localPosition += new Vector3(0, 200, 0) * Time.deltaTime;
            heartImage.color -= new Color(0, 0, 0, 1) * Time.deltaTime;
            heartTransform.localScale += new Vector3(1, 1, 1) * 0.5f * Time.deltaTime;
            if (time > 1.5f)
                break;
            yield return null;
            time += Time.deltaTime;
        }
        Destroy(gameObject);
        yield break;
    }
}
