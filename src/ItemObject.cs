/*
 * Base class for pickup items that drift toward the planet. Init with references is called by the
 * creator, and Init with a type is called from subclass Awake to load two sprites and add a
 * collider. Activate places the item and starts MoveUpdate. Touching the player runs the subclass
 * effect, returns the item to the creator's pool and plays particles and sound. Touching the
 * planet makes it blink for three seconds before it is returned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemObject : MonoBehaviour
{
    public ItemType itemType;
    protected GameManager gameMgr;
    protected AudioManager audioMgr;
    protected ItemCreator creator;
    protected UIManager uiMgr;
    protected SpriteRenderer spriteRenderer;
    protected Sprite itemImage;
    protected Transform playerTransform;
    private SpriteAnimator spriteAnimator;
    private Transform earthTrasform;
    private Transform itemTransform;
    private Vector3 moveDir;
    private SphereCollider sphereCollider;

    // 아이템 먹었을 때, 파티클들
    private ParticleSystem coinitemParticle;
    private ParticleSystem slowitemParticle;

    public virtual void Awake()
    {
        // Reads the audio manager through gameMgr, so gameMgr must already be set by Init; the
        // creator ensures this by keeping the object inactive until after Init.
        audioMgr = gameMgr.audioMgr;
        spriteAnimator = GetComponent<SpriteAnimator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        itemTransform = GetComponent<Transform>();
        
    }

    public void Init(GameManager _gameMgr, AudioManager _audioMgr, ItemCreator _itemCreator, 
        UIManager _uiMgr,Transform _earthTransform, Transform _playerTransform,
        ParticleSystem _coinitemParticle, ParticleSystem _slowitemParticle)
    {
        gameMgr = _gameMgr;
        audioMgr = _audioMgr;
        creator = _itemCreator;
        uiMgr = _uiMgr;
        earthTrasform = _earthTransform;
        playerTransform = _playerTransform;
        coinitemParticle = _coinitemParticle;
        slowitemParticle = _slowitemParticle;
        // Registers the pickup sound under the key that OnCollisionEnter plays; this runs on every
        // call to Init.
        audioMgr.AddEffect("Coin_Slow_Shield", "item_slow_shield_coin");
    }

    public void Init(ItemType _type)
    {
        for (int i = 0; i < 2; ++i)
        {
            // Loads frames 0 and 1 for the type's numeric value; a type whose value is 2 loads
            // "Sprite/Item/2_0" and "Sprite/Item/2_1".
            spriteAnimator.spriteList.Add(Resources.Load<Sprite>("Sprite/Item/" + ((int)_type).ToString() + "_" + i.ToString()));
        }

        sphereCollider = gameObject.AddComponent<SphereCollider>();
        // The collider is made 10% smaller than its default radius, so a pickup needs slightly
        // closer contact.
        sphereCollider.radius *= 0.9f;
        spriteRenderer.color = new Color(1, 1, 1, 1);
        itemType = _type;
    }

    public void Activate(Vector2 _spawnPos)
    {
        // Deactivate turns the collider off, so a pooled item must turn it back on before it can
        // be touched.
        GetComponent<SphereCollider>().enabled = true;
        itemTransform.position = new Vector3(_spawnPos.x, _spawnPos.y, 0f);
        spriteRenderer.color = new Color(1, 1, 1, 1);
        StartCoroutine("MoveUpdate");
    }
    private IEnumerator MoveUpdate()
    {
        while (true)
        {
            moveDir = earthTrasform.position - itemTransform.position;
            moveDir.Normalize();
            // Each frame the item moves along the unit vector toward the planet by half of
            // gameMgr.meteorSpeedMin per second, scaled by Util.userTimeScale.
            itemTransform.position += moveDir * 0.5f * gameMgr.meteorSpeedMin * Time.deltaTime * Util.userTimeScale;
            // Spins at 30 degrees per second, scaled by Util.userTimeScale.
            itemTransform.localEulerAngles += new Vector3(0, 0, 30) * Time.deltaTime * Util.userTimeScale;
            itemTransform.localScale = playerTransform.localScale;
            yield return null;
        }
    }

    public virtual void ActivateEffect()
    {

    }

    public virtual void DeactivateEffect()
    {

    }

    public void Deactivate()
    {
        StopCoroutine("MoveUpdate");
        spriteRenderer.color = new Color(1, 1, 1, 1);
        // Moves the item from the creator's active list back into its pool, so the creator can
        // spawn it again.
        creator.itemList.Remove(this);
        creator.itemPool.Add(this);
        this.gameObject.SetActive(false);
        GetComponent<SphereCollider>().enabled = false;
    }

    public void OnCollisionEnter(Collision _col)
    {
        if (_col.gameObject.CompareTag("Player"))
        {
            // Stops this player collider from hitting the item again while the rest of the pickup
            // code runs.
            Physics.IgnoreCollision(_col.collider, GetComponent<SphereCollider>());
            ActivateEffect();
            // The effect runs before the item is pooled; the particles below still read the item's
            // transform, which stays valid while the object is inactive.
            Deactivate();

            switch(itemType)
            {
                case ItemType.ChangeToCoin:
                    coinitemParticle.GetComponent<Transform>().localScale = itemTransform.localScale * 0.5f;
                    coinitemParticle.GetComponent<Transform>().position = itemTransform.position;
                    coinitemParticle.Play();
                    break;
                case ItemType.Slow:
                    slowitemParticle.GetComponent<Transform>().localScale = itemTransform.localScale * 0.5f;
                    slowitemParticle.GetComponent<Transform>().position = itemTransform.position;
                    slowitemParticle.Play();
                    break;
            }

            switch(itemType)
            {
                case ItemType.Slow:
                case ItemType.Shield:
                case ItemType.ChangeToCoin:
                    audioMgr.PlayEffect("Coin_Slow_Shield");
                    break;
            }
        }
        else if (_col.gameObject.CompareTag("Earth"))
        {
            StopCoroutine("MoveUpdate");
            // The item stops at the planet and blinks before it is pooled.
            StartCoroutine("DisappearItem");
        }
    }

    private IEnumerator DisappearItem()
    {
        yield return new WaitForSeconds(1.0f);
        float time = 0f;
        float alpha = 1f;
        bool isAlphaMax = true;
        spriteRenderer.color = new Color(1, 1, 1, 1);
        while (true)
        {
            if (time > 3f)
                break;
            // The three-second limit counts plain deltaTime, while the fading below is scaled by
            // Util.userTimeScale.
            time += Time.deltaTime;
            if (alpha > 0 && isAlphaMax)
            {
                // At a scale of 1, alpha goes from 1 to 0 in one second and back up in the next,
                // so the item blinks about one and a half times before Deactivate.
                alpha -= 1f * Time.deltaTime * Util.userTimeScale;
                if (alpha <= 0f)
                    isAlphaMax = false;
            }
            else if (alpha < 1 && !isAlphaMax)
            {
                alpha += 1f * Time.deltaTime * Util.userTimeScale;
                if (alpha >= 1f)
                    isAlphaMax = true;
            }
            spriteRenderer.color = new Color(1, 1, 1, alpha);
            yield return null;
        }
        Deactivate();
    }
}
