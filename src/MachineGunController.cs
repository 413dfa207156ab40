using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the bullet pool that BulletObject returns itself to.
/// </summary>
public class MachineGunController : MonoBehaviour
{
    public List<BulletObject> bulletList = new List<BulletObject>();
    public Queue<BulletObject> bulletQueue = new Queue<BulletObject>();
}
