/*
 * Attaches menu words to the earth on contact. When a collider tagged Word enters the trigger,
 * that collider is disabled so the contact fires only once. After 0.2 seconds the word's transform
 * is parented to the earth, so from then on it moves with the earth.
 */
using System.Collections;
using UnityEngine;

public class MenuEarthObject : MonoBehaviour
{
    private Transform menuEarthTransform;

    private void Awake()
    {
        menuEarthTransform = GetComponent<Transform>();
    }

    public void OnTriggerEnter(Collider _trig)
    {
        if (_trig.gameObject.CompareTag("Word"))
        {
            float z = _trig.GetComponent<Transform>().eulerAngles.z;

            Vector3 dirVec = _trig.GetComponent<Transform>().position - menuEarthTransform.position;
            Quaternion q = Quaternion.LookRotation(_trig.GetComponent<Transform>().position + dirVec.normalized, new Vector3(0, 1, 0));
            q.z = z * Mathf.Deg2Rad;
            _trig.GetComponent<Transform>().eulerAngles = new Vector3(_trig.GetComponent<Transform>().eulerAngles.x, _trig.GetComponent<Transform>().eulerAngles.y, z);
            _trig.enabled = false;
            // SetParent keeps the world position by default, so the word stays where it is and
            // only starts following the earth from then on.
            StartCoroutine("SetParentUpdate", _trig.GetComponent<Transform>());
        }
    }

    IEnumerator SetParentUpdate(Transform _tr)
    {
        yield return new WaitForSeconds(0.2f);
        _tr.SetParent(menuEarthTransform);
    }
}
