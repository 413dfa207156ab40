/*
 * Runs a timed black hole power-up in two phases joined by the active flag. Enabling plays a
 * DOTween animation sized to the player, and OnCompleteAnimation, when called while active, starts
 * SuckUpdate. SuckUpdate fades the hole in, spins it and shrinks it while moving nearby meteors
 * from MeteorCreator's list into its own. At zero scale the tween plays backwards, and Deactivate
 * releases the captured meteors and disables the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlackholeToiletObject : MonoBehaviour
{
    [SerializeField]
    private Transform blackhole;
    [SerializeField]
    private MeteorCreator meteorCreator;
    [SerializeField]
    private Transform playerTransform;

    [SerializeField]
    private AudioSource audioSource;

    private UIManager uiMgr;

    private List<MeteorObject> meteorList;
    private Transform toiletTransform;

    private bool active;

    private void Awake()
    {
        meteorList = new List<MeteorObject>();
        toiletTransform = GetComponent<Transform>();
        uiMgr = FindObjectOfType<UIManager>();

        uiMgr.onEndGame += OnEndGame;
    }

    public void OnEnable()
    {
        // The tween's end value follows the player's x scale, so a player at scale 2 gets a tween
        // ending at 2 and a hole of scale 12.
        toiletTransform.GetComponent<DOTweenAnimation>().endValueFloat = playerTransform.localScale.x;
        toiletTransform.GetComponent<DOTweenAnimation>().DORestart(false);

        blackhole.localScale = new Vector3(6, 6, 6) * toiletTransform.GetComponent<DOTweenAnimation>().endValueFloat;

        toiletTransform.GetComponent<DOTweenAnimation>().DOPlay();
        blackhole.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        active = true;

        audioSource.Play();
    }

    public void OnCompleteAnimation()
    {
        if (active)
        {
            StartCoroutine("SuckUpdate");
        }
    }

    private IEnumerator SuckUpdate()
    {
        Vector3 rotate = new Vector3(0, 0, -5);
        Vector3 scale = new Vector3(1, 1, 1);

        while (true)
        {
            if (blackhole.GetComponent<SpriteRenderer>().color.a < 0.9f)
            {
                // Alpha rises by 0.2 per scaled second, so reaching 0.9 from zero takes about 4.5
                // seconds.
                blackhole.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.2f) * Time.deltaTime * Util.userTimeScale;
            }

            rotate = rotate + new Vector3(0, 0, -0.5f);

            for (int i = 0; i < meteorCreator.meteorList.Count; i++)
            {
                Vector3 bet = blackhole.position - meteorCreator.meteorList[i].GetComponent<Transform>().position;
                Vector2 betVec2 = new Vector2(bet.x, bet.y);
                float dis = betVec2.magnitude;

                // Capture range scales with the hole: at scale (6, 6, 6) the magnitude is about
                // 10.4, so meteors within about 20.8 units in the XY plane are caught.
                if (dis <= blackhole.localScale.magnitude * 2)
                {
                    var obj = meteorCreator.meteorList[i];

                    obj.GetComponent<Transform>().SetParent(blackhole);
                    meteorList.Add(obj);
                    meteorCreator.meteorList.Remove(obj);

                    obj.speed = 0;
                    obj.StopAllCoroutines();

                    // Layer 0 keeps BulletObject's Meteor-layer check from hitting a captured
                    // meteor, and parenting makes it turn and shrink with the hole.
                    obj.gameObject.layer = 0;
                }
            }

            blackhole.eulerAngles += rotate * Time.deltaTime * Util.userTimeScale;
            // Shrinks one unit per scaled second, so a hole starting at scale 6 closes in about 6
            // seconds.
            blackhole.localScale -= scale * Time.deltaTime * Util.userTimeScale;

            if (blackhole.localScale.x <= 0)
            {
                blackhole.localScale = new Vector3(0, 0, 0);
                break;
            }
            yield return null;
        }

        toiletTransform.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        StartCoroutine("Deactivate");
    }

    private IEnumerator Deactivate()
    {
        active = false;

        var meteors = meteorList.ToArray();

        for (int i = 0; i < meteors.Length; i++)
        {
            meteors[i].GetComponent<Transform>().SetParent(null);

            // Restoring the Meteor layer makes the meteors hittable by bullets again.
            meteors[i].gameObject.layer = LayerMask.NameToLayer("Meteor");
            meteors[i].Deactivate();
        }
        meteorList.Clear();

        blackhole.SetParent(toiletTransform);

        // The wait lets the backward tween play out before the object is disabled.
        yield return new WaitForSeconds(3.5f);
        gameObject.SetActive(false);
    }

    public void OnEndGame()
    {
        gameObject.SetActive(false);
    }
}
