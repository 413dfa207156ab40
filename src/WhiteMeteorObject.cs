/*
 * Handles a white meteor once it is on the Earth layer. When the player bumps it while steering,
 * MoveLerp spins the background in the steering direction with a fading speed; NO SLIP characters
 * are exempt. Leaving contact stops the spin. ScaleLerp doubles the meteor's size and then chains
 * into MoveInside, which keeps pulling it toward the earth. On disable, it lowers
 * GameManager.whiteMeteorCount without going below zero and stops its coroutines.
 */
using UnityEngine;
using System.Collections;

public class WhiteMeteorObject : MonoBehaviour
{
    GameManager gameMgr;
    PlayerController playerController;
    Transform backgroundTransform;

    Transform meteorTransform;
    Transform earthTransform;

    Vector3 moveDir;
    bool slide;

    private void Start()
    {
        // Cached in Start, so ScaleLerp and MoveInside can only work after Start has run.
        meteorTransform = GetComponent<Transform>();
    }

    /// <summary>
    /// Must be called before the meteor can collide or be disabled, because the collision handlers,
    /// MoveLerp and OnDisable all read these references.
    /// </summary>
    public void Init(GameManager _gameMgr, Transform _backgroundTransform, Transform _earthTransform, PlayerController _playerController)
    {
        gameMgr = _gameMgr;
        backgroundTransform = _backgroundTransform;
        earthTransform = _earthTransform;
        playerController = _playerController;
    }

    private void OnCollisionEnter(Collision _col)
    {
        //흰 메테오 행성에 부딪혀서 안으로 들어감.
        if(gameObject.layer == LayerMask.NameToLayer("Earth"))
        {
            if (_col.gameObject.CompareTag("Player"))
            {
                if (_col.gameObject.GetComponent<PlayerController>().characterInfo.Type == "NO SLIP")
                {
                    return;
                }
                else
                {
                    // A controlOffset of 1 or -1 chooses the spin direction; any other value
                    // starts nothing.
                    if (playerController.controlOffset == 1)
                    {
                        // The slide flag prevents a second MoveLerp from starting while one is
                        // still running.
                        if (!slide)
                        {
                            StartCoroutine("MoveLerp", true);
                        }
                    }
                    else if (playerController.controlOffset == -1)
                    {
                        if (!slide)
                        {
                            StartCoroutine("MoveLerp", false);
                        }
                    }
                    else
                    {
                    }
                }
            }
        }
    }

    private void OnCollisionExit(Collision _col)
    {
        if (gameObject.layer == LayerMask.NameToLayer("Earth"))
        {
            if (_col.gameObject.CompareTag("Player"))
            {
                // Leaving the meteor cuts the slide short, so the flag is reset here.
                StopCoroutine("MoveLerp");
                slide = false;
            }
        }
    }

    //행성 안에서 잠깐 커져보임.
    IEnumerator ScaleLerp()
    {
        // The target is fixed at the start, and each half-step lerp closes half the remaining gap.
        // For example, growing from 1 toward 2 gives 1.5, 1.75, 1.875 and then 1.9375, which
        // passes 1.9 on the fourth frame.
        Vector3 destScale = meteorTransform.localScale * 2;
        while(true)
        {
            meteorTransform.localScale = Vector3.Lerp(meteorTransform.localScale, destScale, 0.5f);
            if(meteorTransform.localScale.x > destScale.x - 0.1f)
            {
                StartCoroutine("MoveInside");
                break;
            }
            yield return null;
        }
    }

    IEnumerator MoveInside()
    {
        while (true)
        {
            // The direction is recomputed every frame, and the loop has no exit; only disabling
            // the object or stopping the coroutine ends it.
            moveDir = earthTransform.position - meteorTransform.position;
            moveDir.Normalize();

            meteorTransform.position += moveDir * 0.1f * Time.deltaTime * Util.userTimeScale;
            yield return null;
        }
    }

    //행성이랑 부딪혔을때 왔다갔다 하는 Lerp
    IEnumerator MoveLerp(bool _isRight)
    {
        // Spins the background with a decaying speed of 30 degrees per second. The speed shrinks
        // by offset * 2 * dt each frame and never reaches zero, so the slide ends below 1 degree
        // per second.
        float offset = 30;
        slide = true;
        while(true)
        {
            if (_isRight) {
                // For example, at 60 fps and scale 1 the speed drops by about 3.3 percent per
                // frame, falling from 30 to 1 in roughly 100 frames, about 1.7 seconds.
                offset -= offset * 2 * Time.deltaTime * Util.userTimeScale;
                backgroundTransform.eulerAngles += new Vector3(0, 0, 1) * offset * Time.deltaTime * Util.userTimeScale;
            }
            else
            {
                offset -= offset * 2 * Time.deltaTime * Util.userTimeScale;
                backgroundTransform.eulerAngles -= new Vector3(0, 0, 1) * offset * Time.deltaTime * Util.userTimeScale;
            }

            if(offset <= 1)
            {
                break;
            }

            yield return null;
        }
        // Also cleared here, so a slide that finishes on its own allows the next one to start.
        slide = false;
    }

    private void OnDisable()
    {
        // Stays at zero instead of going negative when the count is already zero or less.
        if (gameMgr.whiteMeteorCount > 0)
        {
            gameMgr.whiteMeteorCount--;
        }
        else
        {
            gameMgr.whiteMeteorCount = 0;
        }
        // Also covers the case where only this component is disabled, since Unity keeps coroutines
        // running in that case.
        StopAllCoroutines();
    }
}
