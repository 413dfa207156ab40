using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game scene built through the host's own code in this process, for jobs that hang on chance
/// in a short run: a test puts an item or a meteor where the pet is and runs frames.
/// </summary>
public static class InPlay
{
    public static GameManager Game => Object.FindObjectOfType<GameManager>();
    public static PlayerController Pet => Object.FindObjectOfType<PlayerController>();

    /// <summary>Launches, presses Play, touches away the how-to and waits until the menu is gone.</summary>
    public static void Start(int seed = 1)
    {
        PlayerPrefs.Open(HostRun.NewPrefs());
        // As on a fresh launch, the saved game is read anew and the clock starts at 0, whatever
        // an earlier test left.
        typeof(DataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Time).GetProperty("time").SetValue(null, 0f);
        Random.InitState(seed);
        Engine.SetMouse(false, Vector3.zero);
        Program.Start();
        Program.Run(2);
        Object.FindObjectOfType<MenuManager>().OnPlayButtonClick();
        Program.Run(0.5f);
        Engine.SetMouse(true, new Vector3(540, 1700, 0));
        Program.Run(0.1f);
        Engine.SetMouse(false, Vector3.zero);
        Program.Run(1.5f);
    }

    /// <summary>Lets the item of that class fall from just above the pet.</summary>
    public static ItemObject DropItem<T>() where T : ItemObject
    {
        var creator = Object.FindObjectOfType<ItemCreator>();
        var item = creator.itemPool.First(i => i is T);
        var others = creator.itemPool.Where(i => i != item).ToList();
        creator.itemPool.RemoveAll(i => i != item);
        creator.CreateItemObject(Above(0.8f));
        creator.itemPool.AddRange(others);
        return item;
    }

    /// <summary>Lets a meteor of that type fall from _height above the pet, _degrees to its right.</summary>
    public static MeteorObject DropMeteor(MeteorType type, float height, float degrees = 0)
    {
        var creator = Object.FindObjectOfType<MeteorCreator>();
        var meteor = creator.meteorPool.First(m => m.meteorType == type);
        creator.meteorPool = new Queue<MeteorObject>(new[] { meteor }.Concat(creator.meteorPool.Where(m => m != meteor)));
        var centre = Pet.earthCollider.transform.position;
        var dir = Quaternion.Euler(0, 0, -degrees) * (Pet.transform.position - centre).normalized;
        creator.CreateMeteorObject(3f, centre + dir * (Pet.earthCollider.radius + height), Pet.transform.localScale.magnitude * 0.8f);
        return meteor;
    }

    public static Vector3 Above(float height) => Pet.transform.position + new Vector3(0, height, 0);
}
