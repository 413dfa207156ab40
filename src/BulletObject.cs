/*
 * Moves a pooled bullet from the machine gun in a straight line and deactivates any Meteor-layer
 * object it touches, returning itself to MachineGunController's queue after five seconds or an
 * earlier Deactivate call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletObject : MonoBehaviour
{
    private MachineGunController gunController;
    private PlayerController playerController;
    private Transform bulletTransform;
    private EarthObject earthObject;

    private Vector3 moveDir;

    private void Awake()
    {
        gunController = FindObjectOfType<MachineGunController>();
        playerController = FindObjectOfType<PlayerController>();
        earthObject = FindObjectOfType<EarthObject>();
        bulletTransform = GetComponent<Transform>();
    }

    public void Init(Vector3 _moveDir)
    {
        // Starts two units along the firing direction from the gun and takes the player's scale,
        // so bullets grow with the player.
        bulletTransform.position = gunController.GetComponent<Transform>().position + _moveDir * 2;
        bulletTransform.localScale = playerController.GetComponent<Transform>().localScale;

        moveDir = _moveDir;

        bulletTransform.eulerAngles = gunController.GetComponent<Transform>().eulerAngles;
        // Only the gun's z rotation is kept.
        bulletTransform.eulerAngles = new Vector3(0, 0, bulletTransform.eulerAngles.z);

        StartCoroutine("MoveUpdate");
        StartCoroutine("LifeUpdate");
    }

    private IEnumerator MoveUpdate()
    {
        while (true)
        {
            // Travels 40 units per scaled second when moveDir has length 1.
            bulletTransform.position += moveDir * 40 * Time.deltaTime * Util.userTimeScale;
            yield return null;
        }
    }

    private IEnumerator LifeUpdate()
    {
        yield return new WaitForSeconds(5f);

        Deactivate();
    }

    public void Deactivate()
    {
        // Stops both MoveUpdate and LifeUpdate, so an early call also cancels the pending
        // five-second timeout.
        StopAllCoroutines();

        gunController.bulletList.Remove(this);
        gunController.bulletQueue.Enqueue(this);

        gameObject.SetActive(false);
    }

    public void OnTriggerEnter(Collider _trig)
    {
        if (_trig.gameObject.layer == LayerMask.NameToLayer("Meteor"))
        {
            // The bullet stays active after a hit, so one bullet can pass through several meteors.
            _trig.GetComponent<MeteorObject>().Deactivate();
        }
    }
}
