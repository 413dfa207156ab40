/*
 * Moves a pooled coin toward the earth and handles its collection. The five-argument Init wires
 * the shared managers once, and Init(float) starts each reuse. The coin leaves CoinCreator's
 * active list for its queue and is disabled when it reaches the earth, finishes fading or touches
 * the player. Touching the player also adds money and sets off the coin text, the UI coin, the
 * particle and the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinObject : MonoBehaviour
{
    public ParticleSystem destroyParticle;

    private GameManager gameMgr;
    private AudioManager audioMgr;
    private CoinCreator coinCreator;

    private Transform playerTransform;
    private Transform earthTransform;

    private SpriteRenderer spriteRenderer;
    private Transform coinTransform;

    private float speed;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        coinTransform = GetComponent<Transform>();
    }

    public void Init(GameManager _gameMgr, AudioManager _audioMgr, CoinCreator _coinCreator, Transform _playerTransform, Transform _earthTransform)
    {
        gameMgr = _gameMgr;
        audioMgr = _audioMgr;
        coinCreator = _coinCreator;
        playerTransform = _playerTransform;
        earthTransform = _earthTransform;

        // Registers the coin sound under the key that OnCollideWithPlayer plays.
        audioMgr.AddEffect("GetCoinObject", "coin");
    }

    public void Init(float _speed)
    {
        speed = _speed;
        GetComponent<BoxCollider>().enabled = true;

        spriteRenderer.color = new Color(1, 1, 1, 1);

        // Stopping a fade left from an earlier use keeps it from lowering alpha or pooling the
        // coin a second time.
        StopCoroutine("DisappearUpdate");
        StartCoroutine("MoveUpdate");
    }

    private IEnumerator MoveUpdate()
    {
        Vector3 moveDir = earthTransform.localPosition - coinTransform.localPosition;
        Vector3 bet = new Vector3();

        while (true)
        {
            moveDir = earthTransform.localPosition - coinTransform.localPosition;
            bet = moveDir;
            moveDir.Normalize();

            coinTransform.localPosition += moveDir * speed * Time.deltaTime * Util.userTimeScale;

            // The check uses the distance measured before this frame's step, so the coin despawns
            // once it is within the earth collider's radius.
            if (bet.magnitude < earthTransform.GetComponent<SphereCollider>().radius)
            {
                coinCreator.coinList.Remove(this);
                coinCreator.coinQueue.Enqueue(this);

                gameObject.SetActive(false);
                break;
            }

            var rad = Mathf.Atan2(moveDir.y, moveDir.x);

            // Adding 90 degrees turns the sprite along its path: heading straight down, (0, -1),
            // gives atan2 -90 degrees and a z angle of 0.
            coinTransform.localEulerAngles = new Vector3(0, 0, rad * Mathf.Rad2Deg + 90);

            yield return null;
        }
    }

    private IEnumerator DisappearUpdate()
    {
        Color offsetCol = new Color(0, 0, 0, 1);

        while (true)
        {
            // Alpha falls by 1 per scaled second, so the fade takes about one second.
            spriteRenderer.color -= offsetCol * Time.deltaTime * Util.userTimeScale;

            if (spriteRenderer.color.a <= 0.01f)
            {
                spriteRenderer.color = new Color(1, 1, 1, 0);
                break;
            }

            yield return null;
        }
        coinCreator.coinList.Remove(this);
        coinCreator.coinQueue.Enqueue(this);
        gameObject.SetActive(false);
    }

    public void OnCollideWithPlayer()
    {
        coinCreator.SpawnCoinText();
        coinCreator.SpawnCoinUI(coinTransform.position);
        
        destroyParticle.Play();

        audioMgr.PlayEffect("GetCoinObject");

        // The amount is the player's getCoin value, read at the moment of collection.
        gameMgr.Money += playerTransform.GetComponent<PlayerController>().getCoin;
        
        StopCoroutine("MoveUpdate");

        spriteRenderer.color = new Color(1, 1, 1, 0);
        coinTransform.localScale = new Vector3(-1, 1, 1);

        coinCreator.coinList.Remove(this);
        coinCreator.coinQueue.Enqueue(this);

        gameObject.SetActive(false);
    }

    public void OnTriggerEnter(Collider _trig)
    {
        if (_trig.gameObject.CompareTag("Player"))
        {
            OnCollideWithPlayer();
            // The collider stays off until Init(float) enables it on the next spawn.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
