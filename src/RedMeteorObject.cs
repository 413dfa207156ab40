/*
 * Adds the red-meteor behaviour: a warning marker on the planet surface while the meteor
 * approaches, and on impact an explosion that grows, deactivates stuck meteors within reach, and
 * ends the game if the player's trigger touches it. Init loads and instantiates the particle and
 * the warning. Awake hooks onActivate and onCollideGround. Explosion chains into DestroyExplosion,
 * which shrinks the meteor to zero and deactivates it. OnDisable resets state and lowers
 * gameMgr.redMeteorCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RedMeteorObject : MonoBehaviour
{
    private GameManager gameMgr;
    private AudioManager audioMgr;
    private MeteorCreator meteorCreator;
    private ParticleSystem explosionParticleResources;
    private ParticleSystem explosionParticle;
    private GameObject redMeteorWarning;
    private Material particleMaterial;
    private Transform backgroundTransform;
    private Transform earthTransform;
    private SphereCollider earthCollider;
    private Transform meteorTransform;
    private MeteorObject meteorObject;
    private SphereCollider meteorCollider;

    private bool isExplode;

    /// <summary>
    /// earthTransform must come from Init before this runs. The handlers are added once per
    /// component, which lasts through pool reuse.
    /// </summary>
    void Awake()
    {
        earthCollider = earthTransform.GetComponent<SphereCollider>();
        meteorTransform = GetComponent<Transform>();
        meteorObject = GetComponent<MeteorObject>();
        meteorCollider = meteorObject.meteorTrigger;

        meteorObject.onCollideGround += OnCollideGround;
        meteorObject.onActivate += OnActivate;
    }

    public void Init(GameManager _gameMgr, AudioManager _audioMgr, MeteorCreator _meteorCreator, Transform _backgroundTransform, Transform _earthTransform)
    {
        gameMgr = _gameMgr;
        audioMgr = _audioMgr;
        meteorCreator = _meteorCreator;
        backgroundTransform = _backgroundTransform;
        earthTransform = _earthTransform;
        explosionParticleResources = Resources.Load<ParticleSystem>("Particle/ExplosionParticle");

        var redMeteorWarningResources = Resources.Load<GameObject>("UI/RedMeteorWarning");

        audioMgr.AddEffect("RedMeteorWarning", "RedMeteorWarning");
        audioMgr.AddEffect("Explosion", "Explosion");

        explosionParticle = Instantiate(explosionParticleResources);
        explosionParticle.gameObject.SetActive(false);

        redMeteorWarning = Instantiate(redMeteorWarningResources);
        redMeteorWarning.GetComponent<Transform>().SetParent(backgroundTransform, true);
        redMeteorWarning.gameObject.SetActive(false);
    }

    public void OnActivate()
    {
        if (!gameMgr.isSafeMode)
        {
            audioMgr.PlayEffect("RedMeteorWarning");
            redMeteorWarning.GetComponent<Transform>().localScale = meteorTransform.localScale;
            redMeteorWarning.GetComponent<RedMeteorWarning>().Init(meteorObject.speed);

            // Places the marker at the planet's radius in the meteor's direction, pushed to z =
            // -radius. Example: meteor at (0,20), planet at the origin, radius 5 gives (0,5,-5).
            // The rotation reset keeps the marker upright.
            var bet = meteorTransform.localPosition - earthTransform.localPosition;
            bet.Normalize();
            bet *= earthCollider.radius;
            bet = new Vector3(bet.x, bet.y, -earthCollider.radius);
            redMeteorWarning.GetComponent<Transform>().localPosition = bet;
            redMeteorWarning.GetComponent<Transform>().eulerAngles = new Vector3(0, 0, 0);

            StartCoroutine("WarningPosUpdate");
            StartCoroutine("Activate");
        }
    }

    /// <summary>
    /// Repeats the OnActivate placement each frame until Explosion stops it.
    /// </summary>
    IEnumerator WarningPosUpdate()
    {
        while (true)
        {
            var bet = meteorTransform.localPosition - earthTransform.localPosition;
            bet.Normalize();
            bet *= earthCollider.radius;
            bet = new Vector3(bet.x, bet.y, -earthCollider.radius);
            redMeteorWarning.GetComponent<Transform>().localPosition = bet;
            redMeteorWarning.GetComponent<Transform>().eulerAngles = new Vector3(0, 0, 0);
            yield return null;
        }
    }

    IEnumerator Activate()
    {
        // The marker stays hidden for 0.2 s, during which WarningPosUpdate already positions it.
        yield return new WaitForSeconds(0.2f);
        redMeteorWarning.gameObject.SetActive(true);
    }

    IEnumerator Explosion()
    {
        // The target is 4× the scale plus 1 on y: (1,1,1) becomes (4,5,4). Halving the gap each
        // frame gives x = 2.5, 3.25, 3.625, 3.81, 3.91, 3.95, so it snaps on the sixth frame. It
        // then holds for 0.5 s.
        Vector3 destVec = meteorTransform.localScale * 4;
        destVec += new Vector3(0, 1, 0);
        redMeteorWarning.SetActive(false);
        explosionParticle.gameObject.SetActive(true);
        explosionParticle.Play();
        StopCoroutine("WarningPosUpdate");
        if (!gameMgr.isSafeMode)
        {
            audioMgr.PlayEffect("Explosion");
        }

        while (true)
        {
            meteorTransform.localScale = Vector3.Lerp(meteorTransform.localScale, destVec, 0.5f);
            if (meteorTransform.localScale.x >= destVec.x - 0.05f)
            {
                meteorTransform.localScale = destVec;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine("DestroyExplosion");
                break;
            }
            yield return null;
        }
    }

    IEnumerator DestroyExplosion()
    {
        while (true)
        {
            // Every axis shrinks by speed × 5 per second, and only x is tested: from (4,5,4) at
            // speed 2 it takes 0.4 s. Deactivate then fires OnDisable.
            meteorTransform.localScale -= new Vector3(1, 1, 1) * meteorObject.speed * 5 * Time.deltaTime * Util.userTimeScale;
            if (meteorTransform.localScale.x <= 0)
            {
                meteorObject.Deactivate();
                redMeteorWarning.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Every 0.05 s, each stuck meteor whose centre lies within the trigger radius × x scale is
    /// deactivated.
    /// </summary>
    IEnumerator DestroyStuckUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.05f);
        while (true)
        {
            for (int i = 0; i < meteorCreator.stuckList.Count; i++)
            {
                var bet = meteorCreator.stuckList[i].GetComponent<Transform>().position - meteorTransform.position;
                var dis = bet.magnitude;
                if (dis < meteorCollider.radius * meteorTransform.localScale.x)
                {
                    meteorCreator.stuckList[i].GetComponent<MeteorObject>().Deactivate();
                }
            }
            yield return waitSec;
        }
    }

    /// <summary>
    /// isExplode makes repeated impacts do nothing. MoveUpdate belongs to MeteorObject, so it is
    /// stopped through that component. The particle is parented to the meteor and turned to face
    /// away from the planet, and the meteor is moved under the background.
    /// </summary>
    public void OnCollideGround()
    {
        if (!isExplode)
        {
            meteorObject.StopCoroutine("MoveUpdate");
            explosionParticle.GetComponent<Transform>().SetParent(meteorTransform, true);
            explosionParticle.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
            explosionParticle.GetComponent<Transform>().localPosition = new Vector3(0, 0, 0);
            var bet = meteorTransform.position - earthTransform.position;
            float rad = Mathf.Atan2(bet.y, bet.x);
            meteorTransform.SetParent(backgroundTransform);
            explosionParticle.GetComponent<Transform>().rotation = Quaternion.AngleAxis(rad * Mathf.Rad2Deg, Vector3.forward);

            StartCoroutine("Explosion");
            StartCoroutine("DestroyStuckUpdate");

            isExplode = true;
        }
    }

    public void OnTriggerEnter(Collider _trig)
    {
        // The game ends only once the explosion has begun and the player's trigger enters.
        if(isExplode && _trig.isTrigger && _trig.gameObject.CompareTag("Player"))
        {
            gameMgr.IsGameOver = true;
        }
    }

    public void OnDisable()
    {
        isExplode = false;
        StopCoroutine("Explosion");
        StopCoroutine("DestroyExplosion");
        StopCoroutine("DestroyStuckUpdate");
        StopCoroutine("WarningPosUpdate");

        if (explosionParticle != null)
        {
            explosionParticle.gameObject.SetActive(false);
        }

        // The count is kept from going below zero.
        if (gameMgr.redMeteorCount > 0)
        {
            gameMgr.redMeteorCount--;
        }
        else
        {
            gameMgr.redMeteorCount = 0;
        }
        redMeteorWarning.gameObject.SetActive(false);
    }
}
