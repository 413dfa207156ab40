/*
 * Drives the earth. From Start it spins around its local x axis, and after three seconds it grows
 * in small steps that also scale the player and the collider, shift the background and widen the
 * camera. The factor field scales all of this. On game over it reports radius achievements and a
 * leaderboard score; on end game it stops growth and reports the score only if it beats the stored
 * best.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EarthObject : MonoBehaviour
{
    const float speed = 30.0f;

    public UIManager uiMgr;
    public ItemCreator itemCreator;

    public Transform earthObjectTransform;
    public Transform backgroundTransform;
    public Transform playerTransform;

    private Camera mainCamera;
    private Transform centerTransform;
    private Transform earthTransform;
    private SphereCollider earthCollider;

    public System.Action<float> onRadiusChange;
    
    private float radius = 100;
    /// <summary>
    /// Multiplies the rotation and growth rates; a value of 0 halts both.
    /// </summary>
    public float factor = 1;

    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            // Every assignment raises onRadiusChange with the new value.
            onRadiusChange(value);
        }
    }

    private void Awake()
    {
        mainCamera = Camera.main;
        earthTransform = GetComponent<Transform>();
        earthCollider = GetComponent<SphereCollider>();

        uiMgr.onEndGame += OnEndGame;
        uiMgr.gameMgr.onGameOver += OnGameOver;
    }

    private void Start()
    {
        StartCoroutine("RotateUpdate");
        StartCoroutine("GrowUpdate");
    }
    
    private IEnumerator RotateUpdate()
    {
        Vector3 rotate = new Vector3(1, 0, 0);

        while (true)
        {
            earthTransform.Rotate(rotate * speed * Time.deltaTime * Util.userTimeScale * factor, Space.Self);
            
            yield return null;
        }
    }

    private IEnumerator MoveToCenter()
    {
        yield return new WaitForSeconds(1.0f);

        Vector3 destPos = new Vector3(0, 0, 0);

        while (true)
        {
            // Moves 10% of the remaining gap per frame, then snaps earthObjectTransform to the
            // origin once within 0.1.
            earthTransform.localPosition = Vector3.Lerp(earthTransform.localPosition, destPos, 0.1f);

            Vector3 bet = destPos - earthTransform.localPosition;
            float dis = bet.magnitude;

            if (dis < 0.1f)
            {
                earthObjectTransform.localPosition = destPos;
                break;
            }

            yield return null;
        }
    }
    
    private IEnumerator GrowUpdate()
    {
        yield return new WaitForSeconds(3f);

        WaitForSeconds waitSec = new WaitForSeconds(0.1f);

        while (true)
        {
            // Grow scales by the current frame's Time.deltaTime, not by the 0.1-second interval;
            // at 60 frames per second one call adds about 0.0015 to the earth scale.
            Grow();
            yield return waitSec;
        }
    }

    public void Grow()
    {
        earthObjectTransform.localScale += new Vector3(0.045f, 0.045f, 0.045f) * 2 * Time.deltaTime * Util.userTimeScale * factor;
        backgroundTransform.localPosition -= new Vector3(0, 0.1f, 0) * 2 * Time.deltaTime * Util.userTimeScale * factor;
        // The collider radius grows here too, and CoinObject uses that radius as its arrival
        // distance.
        earthCollider.radius += 0.222f * Time.deltaTime * Util.userTimeScale * factor;

        playerTransform.localScale += new Vector3(0.04f, 0.04f, 0.04f) * 2 * Time.deltaTime * Util.userTimeScale * factor;

        mainCamera.orthographicSize += 0.6f * Time.deltaTime * Util.userTimeScale * factor;
    }

    public void OnGameOver()
    {
        // The checks are independent, so a radius of 1200 reports the 200, 500 and 1000
        // achievements together; 777 must match exactly.
        if(radius >= 200)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_200", 100);
        }

        if (radius >= 500)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_500", 100);
        }

        if (radius >= 1000)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_1000", 100);
        }

        if (radius >= 2000)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_2000", 100);
        }

        if (radius >= 3000)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_3000", 100);
        }

        if (radius == 777)
        {
            SocialPlatformManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_RADIUS_777", 100);
        }

        // The radius is truncated to a whole number for the leaderboard.
        SocialPlatformManager.Instance.ReportLeaderBoardScore((long)radius);
    }

    public void OnEndGame()
    {
        StopCoroutine("GrowUpdate");

        if (radius > DataManager.Instance.BestRadius)
        {
            SocialPlatformManager.Instance.ReportLeaderBoardScore((long)radius);
        }
    }
}
