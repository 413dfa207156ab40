/*
 * Runs a pickup that appears on the planet's surface, follows that surface, and is collected when
 * the player touches it. OnEnable plays a sound, sets the scale to zero and starts SpawnAnimation
 * and LightBlink. SpawnAnimation grows the flower past the player's scale and settles it back,
 * then starts FlowerUpdate, which keeps the flower on the planet every frame. OnCollideWithPlayer
 * stops that tracking, enlarges the planet and starts GrowUpdate, which grows the planet over 50
 * frames and then hides the flower. Game over and the UI's onOneMore event also hide it.
 */
using System.Collections;
using UnityEngine;

public class FlowerObject : MonoBehaviour
{
    public AudioManager audioMgr;
    public GameManager gameMgr;
    public UIManager uiMgr;

    public EarthObject earthObject;
    public Transform earthTransform;
    public Transform playerTransform;
    public SpriteAnimator spriteAnimator;

    public SpriteRenderer backLight;

    public ParticleSystem destroyParticle;

    private SpriteRenderer playerSpriteRenderer;
    private Transform flowerTransform;

    /// <summary>
    /// playerTransform, gameMgr and uiMgr must already be assigned before this runs, because all
    /// three are dereferenced here; the earthObject found here can later be replaced through Init.
    /// </summary>
    void Awake()
    {
        audioMgr = AudioManager.Instance;
        earthObject = FindObjectOfType<EarthObject>();
        playerSpriteRenderer = playerTransform.GetComponent<SpriteRenderer>();
        flowerTransform = GetComponent<Transform>();

        // Both events go to OnGameOver, so either one hides the flower.
        gameMgr.onGameOver += OnGameOver;
        uiMgr.onOneMore += OnGameOver;

        audioMgr.AddEffect("FlowerSpawn", "flower_appeared");
        audioMgr.AddEffect("FlowerGet", "flower");
    }

    /// <summary>
    /// earthTransform is set only here or from the inspector, and FlowerUpdate reads it every
    /// frame.
    /// </summary>
    public void Init(EarthObject _earthObject, Transform _earthObjectTransform)
    {
        earthObject = _earthObject;
        earthTransform = _earthObjectTransform;
    }

    /// <summary>
    /// Runs on every reactivation, so a reused flower replays its spawn sequence; the collider is
    /// switched on again because OnCollideWithPlayer switched it off.
    /// </summary>
    void OnEnable()
    {
        audioMgr.PlayEffect("FlowerSpawn");
        flowerTransform.localScale = new Vector3(0, 0, 0);
        StartCoroutine("SpawnAnimation");
        StartCoroutine("LightBlink");
        GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Each frame moves the flower onto a sphere at 97% of the planet collider's radius, keeping
    /// its direction from the centre, sets z to 0, copies the player's scale, and turns local up
    /// away from the centre. Example: planet at the origin, flower at (3,4,0), radius 10 gives
    /// position (5.82,7.76,0) and rotation atan2(0.8,0.6)=53.13° minus 90 = -36.87°.
    /// </summary>
    IEnumerator FlowerUpdate()
    {
        while (true)
        {
            var betWithPlayer = (earthTransform.position - playerTransform.position);
            var betWithFlower = (flowerTransform.position - earthTransform.position);

            betWithPlayer += new Vector3(0, playerTransform.GetComponent<SpriteRenderer>().bounds.extents.y, 0);

            betWithFlower.Normalize();
            betWithFlower *= earthObject.GetComponent<SphereCollider>().radius * 0.97f;
            flowerTransform.position = earthTransform.position + betWithFlower;
            flowerTransform.position = new Vector3(flowerTransform.position.x, flowerTransform.position.y, 0);
            flowerTransform.localScale = playerTransform.localScale;

            // Measured again after z is zeroed, so the angle matches the final position.
            betWithFlower = flowerTransform.position - earthTransform.position;
            var rad = Mathf.Atan2(betWithFlower.y, betWithFlower.x);
            flowerTransform.eulerAngles = new Vector3(0, 0, rad * Mathf.Rad2Deg - 90);
            yield return null;
        }
    }

    /// <summary>
    /// Fades alpha down and up by Util.userTimeScale per second, giving a two-second cycle at scale
    /// 1. The three-second limit counts unscaled deltaTime, and the loop stops wherever alpha is at
    /// that moment: at scale 1 it falls from 1 to 0, rises back to 1, and is near 0 again at the
    /// third second.
    /// </summary>
    IEnumerator LightBlink()
    {
        float alpha = 1f;
        bool alphaMax = true;
        float time = 0f;
        while (true)
        {
            if (alpha > 0f && alphaMax)
            {
                alpha -= Time.deltaTime * Util.userTimeScale;
                if (alpha <= 0f)
                    alphaMax = false;
            }
            if (alpha < 1f && !alphaMax)
            {
                alpha += Time.deltaTime * Util.userTimeScale;
                if (alpha >= 1f)
                    alphaMax = true;
            }

            backLight.color = new Color(1, 1, 1, alpha);

            time += Time.deltaTime;
            if (time > 3f)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// destScale is read once at the start. Each frame closes 10% of the gap, so the number of
    /// frames depends on the frame count, not on time. Starting from zero, the first phase needs
    /// the remaining gap below 0.05/1.2 of the target, which is 0.9^31, about 31 frames. The second
    /// phase starts from 1.2 and stops below 1.05, which is 0.9^14, about 14 frames.
    /// </summary>
    IEnumerator SpawnAnimation()
    {
        var destScale = playerTransform.localScale;

        while (true)
        {
            flowerTransform.localScale = Vector3.Lerp(flowerTransform.localScale, destScale * 1.2f, 0.1f);

            if (flowerTransform.localScale.magnitude > (destScale * 1.15f).magnitude)
            {
                flowerTransform.localScale = destScale * 1.2f;
                break;
            }

            yield return null;
        }

        while (true)
        {
            flowerTransform.localScale = Vector3.Lerp(flowerTransform.localScale, destScale, 0.1f);

            if (flowerTransform.localScale.magnitude < (destScale * 1.05f).magnitude)
            {
                flowerTransform.localScale = destScale;
                break;
            }

            yield return null;
        }

        // Surface tracking begins only after the spawn scaling ends.
        StartCoroutine("FlowerUpdate");
    }

    /// <summary>
    /// The planet radius goes up by 100. The particle is sized to 70% of the flower's current scale
    /// before the flower is shrunk to zero, and Stop before Play restarts the burst. The collider
    /// stays off until GrowUpdate turns it back on.
    /// </summary>
    public void OnCollideWithPlayer()
    {
        StopCoroutine("FlowerUpdate");
        StopCoroutine("SpawnAnimation");
        earthObject.Radius += 100;
        audioMgr.PlayEffect("FlowerGet");

        destroyParticle.GetComponent<Transform>().localScale = flowerTransform.localScale * 0.7f;
        destroyParticle.Stop();
        destroyParticle.Play();
        flowerTransform.localScale = new Vector3(0, 0, 0);
        GetComponent<BoxCollider>().enabled = false;

        uiMgr.GetFlower();
        StartCoroutine("GrowUpdate");
    }

    /// <summary>
    /// Calls Grow once per frame for 50 frames. meteorSpeedMin rises by 0.4 per second of that
    /// span, about 0.33 at 60 fps (50/60 s × 0.4). Deactivating the object at the end also stops
    /// its coroutines.
    /// </summary>
    IEnumerator GrowUpdate()
    {
        int cnt = 0;
        while (cnt < 50)
        {
            earthObject.Grow();
            gameMgr.meteorSpeedMin += 0.4f * Time.deltaTime;
            cnt++;
            yield return null;
        }
        GetComponent<BoxCollider>().enabled = true;
        gameObject.SetActive(false);
    }

    public void OnGameOver()
    {
        gameObject.SetActive(false);
    }
}
