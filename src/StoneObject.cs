/*
 * A pooled stone fired by a StoneLauncher. Init links the launcher and transforms, and Activate
 * enables the trigger and starts ChaseUpdate, which spins the stone and flies it upward. Hitting a
 * Meteor-layer collider plays a particle burst, deactivates the meteor, stops the flight and fades
 * the sprite out. Both the timeout and the fade end in Deactivate, which moves the stone from the
 * launcher's active list to its queue.
 */
using UnityEngine;
using System.Collections;

public class StoneObject : MonoBehaviour
{
    public ParticleSystem stoneParticle;
    public SphereCollider stoneTrigger;

    private StoneLauncher launcher;
    private Transform earthTransform;
    private Transform playerTransform;
    private SpriteRenderer spriteRenderer;
    private Transform stoneTransform;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        stoneTransform = GetComponent<Transform>();
    }

    public void Init(Transform _earthTransform, Transform _playerTransform, StoneLauncher _launcher)
    {
        earthTransform = _earthTransform;
        playerTransform = _playerTransform;
        launcher = _launcher;
    }

    public void Activate()
    {
        stoneTrigger.enabled = true;
        spriteRenderer.color = new Color(1, 1, 1, 1);
        StartCoroutine("ChaseUpdate");
    }

    IEnumerator ChaseUpdate()
    {
        // Movement follows world up, not the stone's own rotation.
        Vector3 moveDir = new Vector3(0, 1, 0);
        moveDir.Normalize();
        // Speed grows with the player's size: at unit scale the magnitude is about 1.73, so the
        // stone flies at about 17.3 units per second.
        float speed = 10 * playerTransform.localScale.magnitude;
        float time = 0;

        while (true)
        {
            stoneTransform.localEulerAngles += new Vector3(0, 0, 1) * 5000 * Time.deltaTime * Util.userTimeScale;
            stoneTransform.position += moveDir * speed * Time.deltaTime * Util.userTimeScale;
            // The four-second lifetime uses raw deltaTime, so it runs out even when userTimeScale
            // is zero.
            time += Time.deltaTime;
            if (time > 4)
                Deactivate();
            yield return null;
        }
    }

    IEnumerator DisappearUpdate()
    {
        while (true)
        {
            spriteRenderer.color -= new Color(0, 0, 0, 1) * 2f * Time.deltaTime * Util.userTimeScale;
            if (spriteRenderer.color.a <= 0)
            {
                spriteRenderer.color = new Color(1, 1, 1, 0);
                // Waits until the particle burst has finished before returning the stone to the
                // pool.
                if (!stoneParticle.isPlaying)
                    break;
            }
            yield return null;
        }
        Deactivate();
    }

    public void OnTriggerEnter(Collider _trig)
    {
        if(_trig.gameObject.layer.Equals(LayerMask.NameToLayer("Meteor")))
        {
            stoneParticle.GetComponent<Transform>().localScale = stoneTransform.localScale * 0.5f;
            stoneParticle.Play();
            _trig.GetComponent<MeteorObject>().Deactivate();
            StopCoroutine("ChaseUpdate");
            // With the trigger off, one stone can remove only one meteor.
            stoneTrigger.enabled = false;
            StartCoroutine("DisappearUpdate");
        }
    }

    public void Deactivate()
    {
        launcher.stoneList.Remove(this);
        launcher.stoneQueue.Enqueue(this);
        gameObject.SetActive(false);
    }
}
