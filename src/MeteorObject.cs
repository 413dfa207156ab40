/*
 * Drives one pooled meteor: it flies toward the planet, detects impact, then sticks to or sinks
 * into the planet according to its type, and finally goes back to the MeteorCreator pool. The
 * seven-argument Init wires shared references. The typed Init sets the type, attaches red or white
 * behaviour and takes the colliders. Activate places the meteor and starts MoveUpdate and
 * GroundCheckUpdate. On impact GroundCheckUpdate raises onCollideGround and hands over to
 * MergeUpdate. Deactivate moves the meteor out of stuckList or meteorList into meteorPool. OnPause
 * and OnResume stop and restart the impact and merge coroutines.
 */
using UnityEngine;
using System.Collections;
using System;

public class MeteorObject : MonoBehaviour
{
    private GameManager gameMgr;
    private UIManager uiMgr;
    private AudioManager audioMgr;
    private MeteorCreator meteorCreator;
    private EarthObject earthObject;
    private PlayerController playerController;
    private Transform backgroundTransform;
    private Transform earthTransform;
    private SphereCollider earthCollider;

    public SphereCollider groundCollider;
    public SphereCollider meteorTrigger;
    private Transform meteorTransform;

    private Mesh meteorMesh;

    public Action<float> onBestRadiusChange;
    public Action<int> onMoneyChange;
    public Action onCollideGround;
    public Action onActivate;

    public MeteorType meteorType;
    public float speed;
    public bool init;

    private Vector3 rotateDir = new Vector3(1, 0, 1);
    private Vector3 moveDir;
    private bool isFirstCollision;

    void Awake()
    {
        meteorTransform = GetComponent<Transform>();
        meteorMesh = GetComponent<MeshFilter>().mesh;
        init = false;
    }

    /// <summary>
    /// The init flag keeps the pause and resume subscriptions to one per meteor across reuse. This
    /// overload must run before the typed Init, because that one passes these fields to the added
    /// components.
    /// </summary>
    public void Init(GameManager _gameMgr, UIManager _uiMgr, AudioManager _audioMgr, MeteorCreator _meteorCreator, EarthObject _earthObject, PlayerController _playerController, Transform _backgroundTransform)
    {
        if (!init)
        {
            gameMgr = _gameMgr;
            uiMgr = _uiMgr;
            audioMgr = _audioMgr;
            meteorCreator = _meteorCreator;
            earthObject = _earthObject;
            playerController = _playerController;
            backgroundTransform = _backgroundTransform;
            earthTransform = earthObject.GetComponent<Transform>();
            earthCollider = earthObject.GetComponent<SphereCollider>();

            uiMgr.onPause += OnPause;
            uiMgr.onResume += OnResume;
        }

        init = true;
    }

    /// <summary>
    /// The object is made inactive before AddComponent, and Unity defers an added component's Awake
    /// until its GameObject becomes active. RedMeteorObject's Awake therefore runs after its Init
    /// has set earthTransform.
    /// </summary>
    public void Init(MeteorType _type, SphereCollider _col, SphereCollider _trig)
    {
        meteorType = _type;
        gameObject.SetActive(false);

        switch (meteorType)
        {
            case MeteorType.eBlue:
                break;
            case MeteorType.eGreen:
                break;
            case MeteorType.eRed:
                var obj = gameObject.AddComponent<RedMeteorObject>();
                obj.Init(gameMgr, audioMgr, meteorCreator, backgroundTransform, earthTransform);
                break;
            case MeteorType.eWhite:
                var obj2 = gameObject.AddComponent<WhiteMeteorObject>();
                obj2.Init(gameMgr, backgroundTransform, earthTransform, playerController);
                break;
        }

        groundCollider = _col;
        meteorTrigger = _trig;
    }

    /// <summary>
    /// Scale is reset to 1 before applying _size, so a scale left over from an earlier use does not
    /// carry into the next one. Rotate is relative and adds to the current rotation: spawning at
    /// (10,0,0) with the planet at the origin adds 180°. onActivate is raised last, so listeners
    /// see the final position and speed.
    /// </summary>
    public void Activate(float _speed, Vector3 _spawnPos, float _size)
    {
        gameObject.SetActive(true);

        gameObject.tag = "Meteor";
        gameObject.layer = LayerMask.NameToLayer("Meteor");

        speed = _speed;
        meteorTransform.position = _spawnPos;
        meteorTransform.localScale = new Vector3(1, 1, 1);
        meteorTransform.localScale *= _size;
        groundCollider.enabled = false;
        meteorTrigger.enabled = true;

        moveDir = earthTransform.position - meteorTransform.position;
        moveDir.Normalize();
        var rad = Mathf.Atan2(moveDir.y, moveDir.x);
        // Rotate takes degrees, so rad is converted.
        meteorTransform.Rotate(0, 0, rad * Mathf.Rad2Deg, Space.Self);

        StartCoroutine("MoveUpdate");
        StartCoroutine("GroundCheckUpdate");

        isFirstCollision = false;

        if (onActivate != null)
            onActivate();
    }

    /// <summary>
    /// Removes the meteor from whichever active list holds it. The pool check stops a double
    /// enqueue when the meteor is deactivated from more than one place, such as a missile and
    /// DestroyStuckUpdate.
    /// </summary>
    public void Deactivate()
    {
        if (meteorCreator.stuckList.Contains(this))
        {
            meteorCreator.stuckList.Remove(this);
        }
        else if (meteorCreator.meteorList.Contains(this))
        {
            meteorCreator.meteorList.Remove(this);
        }

        if (!meteorCreator.meteorPool.Contains(this))
            meteorCreator.meteorPool.Enqueue(this);

        meteorTransform.SetParent(meteorCreator.GetComponent<Transform>());
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The step per frame is speed × deltaTime × userTimeScale × meteorSpeed: speed 2 with
    /// meteorSpeed 1.5 at 60 fps moves 0.05 units. The spin is about the x and z axes.
    /// </summary>
    IEnumerator MoveUpdate()
    {
        while (true)
        {
            moveDir = earthTransform.position - meteorTransform.position;
            moveDir.Normalize();
            // Direction is recomputed every frame because the planet can move; deltaTime
            // makes the step independent of frame rate.
            meteorTransform.position += moveDir * speed * Time.deltaTime * Util.userTimeScale * gameMgr.meteorSpeed;
            meteorTransform.Rotate(rotateDir * speed * 10 * Time.deltaTime * gameMgr.meteorSpeed * Util.userTimeScale);
            yield return null;
        }
    }

    /// <summary>
    /// Checks every 0.02 s instead of every frame. Impact counts when the meteor's centre is inside
    /// the collider radius, not when its edge touches: with radius 5, a centre at distance 5.0
    /// triggers it.
    /// </summary>
    IEnumerator GroundCheckUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.02f);
        while (true)
        {
            yield return waitSec;
            var bet = earthTransform.position - meteorTransform.position;
            var dis = bet.magnitude;
            if (dis <= earthCollider.radius)
            {
                earthObject.Radius += 1;
                if (onCollideGround != null)
                    onCollideGround();

                StartCoroutine("MergeUpdate");
                break;
            }
        }
    }

    /// <summary>
    /// On the first run the meteor is made part of the planet: the trigger goes off, the tag and
    /// layer become Earth, movement stops, it moves from meteorList to stuckList, and it is
    /// parented to the planet. isFirstCollision skips this setup when OnResume restarts the
    /// coroutine.
    /// </summary>
    IEnumerator MergeUpdate()
    {

        WaitForSeconds waitSec = new WaitForSeconds(0.1f);
        if (meteorType == MeteorType.eWhite)
        {
            if (!isFirstCollision)
            {
                // The solid collider is switched on, so a white meteor acts as ground.
                groundCollider.enabled = true;
                meteorTrigger.enabled = false;
                gameObject.layer = LayerMask.NameToLayer("Earth");
                gameObject.tag = "Earth";
                StopCoroutine("MoveUpdate");
                meteorCreator.meteorList.Remove(this);
                meteorCreator.stuckList.Add(this);
                meteorTransform.SetParent(earthTransform);
                GetComponent<WhiteMeteorObject>().StartCoroutine("ScaleLerp");
                isFirstCollision = true;
            }

            while (true)
            {
                yield return waitSec;
                var bet = earthTransform.position - meteorTransform.position;
                // Checks whether the meteor's far edge, its distance plus mesh half-height × scale
                // magnitude, is inside 99% of the radius. Example: radius 10, distance 9,
                // extents.y 0.5, scale (1,1,1) gives 9 + 0.866 = 9.866 ≤ 9.9, so the meteor is
                // deactivated.
                var dis = bet.magnitude + meteorMesh.bounds.extents.y * meteorTransform.localScale.magnitude;
                if (dis <= earthCollider.radius * 0.99f)
                {
                    Deactivate();
                    break;
                }
            }
        }
        else if(meteorType == MeteorType.eGreen)
        {
            if (!isFirstCollision)
            {
                // Green meteors also become solid ground.
                groundCollider.enabled = true;
                meteorTrigger.enabled = false;
                gameObject.layer = LayerMask.NameToLayer("Earth");
                gameObject.tag = "Earth";
                StopCoroutine("MoveUpdate");
                meteorCreator.meteorList.Remove(this);
                meteorCreator.stuckList.Add(this);
                meteorTransform.SetParent(earthTransform);
                isFirstCollision = true;
            }

            while (true)
            {
                yield return waitSec;
                var bet = earthTransform.position - meteorTransform.position;
                var dis = bet.magnitude + meteorMesh.bounds.extents.y * meteorTransform.localScale.magnitude;
                if (dis <= earthCollider.radius * 0.99f)
                {
                    Deactivate();
                    break;
                }
            }
        }
        else if (meteorType == MeteorType.eBlue)
        {
            // Blue meteors leave groundCollider off, so they never become solid.
            if (!isFirstCollision)
            {
                meteorTrigger.enabled = false;
                gameObject.layer = LayerMask.NameToLayer("Earth");
                gameObject.tag = "Earth";
                StopCoroutine("MoveUpdate");
                meteorCreator.meteorList.Remove(this);
                meteorCreator.stuckList.Add(this);
                meteorTransform.SetParent(earthTransform);
                isFirstCollision = true;
            }

            yield return new WaitForSeconds(0.2f);

            float offset = 0f;
            if (meteorType == MeteorType.eGreen)
            {
                offset = 0.005f;
            }
            else if (meteorType == MeteorType.eBlue)
            {
                offset = 0.01f;
            }
            // After the 0.2 s wait the meteor sinks every frame at half its speed, with no
            // meteorSpeed factor, until its extents.magnitude-based edge is inside 99% of the
            // radius.
            while (true)
            {
                var moveDir = earthTransform.position - meteorTransform.position;
                moveDir.Normalize();
                meteorTransform.position += moveDir * speed * 0.5f * Time.deltaTime * Util.userTimeScale;
                var bet = meteorTransform.position - earthTransform.position;
                var dis = bet.magnitude + meteorMesh.bounds.extents.magnitude * meteorTransform.localScale.magnitude;
                if (dis <= earthCollider.radius * 0.99f)
                {
                    Deactivate();
                    break;
                }
                yield return null;
            }
        }
        else if (meteorType == MeteorType.eRed)
        {
            // Red meteors are only parented here; their explosion comes from RedMeteorObject
            // through onCollideGround, which is raised before this coroutine starts.
            if (!isFirstCollision)
            {
                meteorTransform.SetParent(earthTransform);
                isFirstCollision = true;
            }
        }
    }

    /// <summary>
    /// Only the impact and merge coroutines are stopped; MoveUpdate is left running.
    /// </summary>
    public void OnPause()
    {
        StopCoroutine("GroundCheckUpdate");
        StopCoroutine("MergeUpdate");
    }

    /// <summary>
    /// Pooled, inactive meteors are skipped. The "Earth" tag marks a meteor that has already
    /// landed, so it resumes merging; any other meteor resumes impact polling.
    /// </summary>
    public void OnResume()
    {
        if (!gameObject.activeSelf)
            return;

        if (gameObject.CompareTag("Earth"))
        {
            StartCoroutine("MergeUpdate");
        }
        else
        {
            StartCoroutine("GroundCheckUpdate");
        }
    }
}
