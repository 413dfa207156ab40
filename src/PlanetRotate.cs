using UnityEngine;

/// <summary>
/// Spins a planet on the result screen at speed degrees per scaled second.
/// </summary>
public class PlanetRotate : MonoBehaviour
{
    public Transform ownTransform;
    public float speed;

    private void Update()
    {
        ownTransform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
