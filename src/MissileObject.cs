/*
 * Drives a pooled homing missile launched from a MissileLauncher at meteors. The seven-argument
 * Init wires references, and the Vector3 Init places the missile at the launcher, aims it and
 * starts ChaseUpdate. ChaseUpdate picks a target on its first frame from the active children of
 * meteorTransform, speeds up along the missile's own up axis, steers toward the target after
 * chaseTime, and deactivates the target when close. Deactivate returns the missile to missileQueue
 * and plays its particle; it is called when the missile becomes invisible, hits Earth or ends its
 * chase.
 */
using UnityEngine;
using System.Collections;

public class MissileObject : MonoBehaviour
{
    public Transform target;

    [SerializeField]
    private ParticleSystem destroyParticle;

    /// <summary>
    /// For the first 0.7 s after launch, and after each full alignment, the missile flies straight
    /// without steering.
    /// </summary>
    private const float chaseTime = 0.7f;


    private GameManager gameMgr;
    private AudioManager audioMgr;
    private MeteorCreator meteorCreator;
    private MissileLauncher launcher;
    private Transform playerTransform;
    private Transform meteorTransform;
    private SphereCollider earthCollider;
    private SpriteRenderer spriteRenderer;
    private Transform missileTransform;

    private Vector3 moveDir;
    private float speed;

    private float time;
    private bool findTarget;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        missileTransform = GetComponent<Transform>();
        // The particle is unparented, so it stays active after the missile's GameObject is
        // disabled.
        destroyParticle.GetComponent<Transform>().SetParent(null);
        speed = 1f;
        gameObject.SetActive(false);
    }

    public void Init(MeteorCreator _meteorCreator, AudioManager _audioMgr, GameManager _gameMgr, MissileLauncher _launcher, Transform _playerTransform, Transform _meteorTransform, SphereCollider _earthCollider)
    {
        gameMgr = _gameMgr;
        audioMgr = _audioMgr;
        meteorCreator = _meteorCreator;
        launcher = _launcher;
        playerTransform = _playerTransform;
        meteorTransform = _meteorTransform;
        earthCollider = _earthCollider;
    }

    public void Init(Vector3 _moveDir)
    {
        missileTransform.position = launcher.GetComponent<Transform>().position;
        missileTransform.localScale = playerTransform.localScale * 1.5f;
        moveDir = _moveDir;
        // Turns the missile's up axis along _moveDir, as ChaseUpdate does.
        missileTransform.rotation = Quaternion.AngleAxis(Mathf.Atan2(_moveDir.y, _moveDir.x) * Mathf.Rad2Deg - 90, Vector3.forward);

        findTarget = false;
        target = null;
        // Starting speed scales with the planet: radius 10 gives 5 units per second.
        speed = 0.5f * earthCollider.radius;

        time = 0f;
        StartCoroutine("ChaseUpdate");
    }

    public void OnBecameInvisible()
    {
        Deactivate();
    }

    IEnumerator ChaseUpdate()
    {
        Vector3 bet = default(Vector3);

        time = Time.time;
        float spawnTime = 0f;
        while (true)
        {
            spawnTime += Time.deltaTime;
            // The search runs once, because findTarget is set true at once. A candidate must be
            // active, not already in launcher.targetList, farther than 1.1 × planet radius, and
            // more than 1 unit above the missile in y. Registering it in targetList keeps other
            // missiles from choosing it.
            if (!findTarget)
            {
                findTarget = true;
                if (meteorTransform.childCount > 0)
                {
                    for (int i = 0; i < meteorTransform.childCount; i++)
                    {
                        if (!meteorTransform.GetChild(i).gameObject.activeSelf)
                            continue;

                        if (launcher.targetList.Contains(meteorTransform.GetChild(i)))
                            continue;

                        bet = meteorTransform.GetChild(i).position - missileTransform.position;
                        if (earthCollider.radius * 1.1f < bet.magnitude && bet.y > 1.0f)
                        {
                            if (target == null)
                            {
                                target = meteorTransform.GetChild(i);
                                launcher.targetList.Add(target);
                                bet = target.position - missileTransform.position;
                                moveDir = target.position - missileTransform.position;
                            }
                            else
                            {
                                // 이전 타겟보다 가깝다면 타겟 리셋
                                if (bet.magnitude < (missileTransform.position - target.position).magnitude)
                                {
                                    launcher.targetList.Remove(target);
                                    target = meteorTransform.GetChild(i);
                                    launcher.targetList.Add(target);
                                    bet = target.position - missileTransform.position;
                                    moveDir = target.position - missileTransform.position;
                                }
                            }
                        }
                    }
                }
            }
            else if (target != null && target.gameObject.activeSelf)
            {
                // bet was set at the end of the previous frame. A hit needs a distance under 30%
                // of the target's scale magnitude, about 0.52 for scale (1,1,1).
                if (bet.magnitude < target.localScale.magnitude * 0.3f)
                {
                    audioMgr.PlayEffect("MissileExplosion");
                    target.GetComponent<MeteorObject>().Deactivate();
                    break;
                }
            }

            // 타겟 투미(유도탄)
            if (Time.time - time >= chaseTime)
            {
                if (target != null)
                {
                    if (target.gameObject.activeSelf)
                        moveDir = target.position - missileTransform.position;
                    moveDir.Normalize();
                    float angle = Mathf.Atan2(moveDir.y, moveDir.x) * Mathf.Rad2Deg - 90;
                    Quaternion tarRot = Quaternion.AngleAxis(angle, Vector3.forward);
                    // The turn fraction speed/2 × deltaTime grows as the missile speeds up. Once
                    // the missile is aligned, the timer resets and steering pauses for another
                    // chaseTime.
                    missileTransform.rotation = Quaternion.Slerp(transform.rotation, tarRot,
                        speed / 2 * Time.deltaTime * Util.userTimeScale);

                    if (missileTransform.rotation == tarRot)
                        time = Time.time;
                }
            }

            // Speed rises by 20 units per second each second: from 5 to 25 after one second at
            // scale 1.
            speed += 20f * Time.deltaTime * Util.userTimeScale;

            moveDir.Normalize();
            // The missile moves along its own up axis, not moveDir, so only rotation changes its
            // path.
            missileTransform.position += missileTransform.up * speed * Time.deltaTime * Util.userTimeScale;

            if (target != null)
            {
                if (target.gameObject.activeSelf)
                {
                    bet = target.position - missileTransform.position;
                }
                else if (spawnTime > 5)
                {
                    Debug.Log("?");
                    break;
                }
            }
            yield return null;
        }

        Deactivate();
    }

    public void Deactivate()
    {

        // Deactivate can be reached more than once, from becoming invisible, from hitting Earth,
        // and after the loop; the pool check keeps the missile from being enqueued twice.
        if (!launcher.missileQueue.Contains(this))
            launcher.missileQueue.Enqueue(this);
        launcher.missileList.Remove(this);
        destroyParticle.GetComponent<Transform>().localPosition = missileTransform.localPosition;
        destroyParticle.GetComponent<Transform>().localScale = missileTransform.localScale;
        destroyParticle.Play();
        // The coroutine is stopped before deactivation, which also covers calls from outside the
        // loop.
        StopCoroutine("ChaseUpdate");
        gameObject.SetActive(false);
    }

    public void OnCollisionEnter(Collision _col)
    {
        if (_col.gameObject.CompareTag("Earth"))
        {
            Deactivate();
        }
    }

    void OnDisable()
    {
        target = null;
    }
}
