/*
 * Builds every shared prefab once under Engine.PrefabRoot. Prefabs loaded by path (the meteor
 * models, the explosion and the red meteor warning) are registered under their Resources path, so
 * a later load of that path returns them. The rest are kept in the static fields for scripts to
 * instantiate. GotchaPrefab.Make builds the prize-draw screen in the same pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the scripts instantiate or load, built under the engine's inactive prefab holder.
/// </summary>
public static class Prefabs
{
    public static GameObject Coin, CoinUI, CoinText, Item, Missile, ExitWindow, RatePopup, Gotcha;

    public static void Make()
    {
        var root = Engine.PrefabRoot;

        // Resources.LoadAll("Model/Meteor") sorts these by name, in MeteorType's order.
        string[] meteors = { "0_White", "1_Blue", "2_Green", "3_Red" };
        foreach (var name in meteors)
        {
            // Each meteor model gets an empty mesh with a unit-size bounding box at the origin,
            // plus a renderer, and is registered as Model/Meteor/0_White and so on.
            var model = Build.Obj("Meteor" + name, root);
            model.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
            model.AddComponent<MeshRenderer>();
            Engine.RegisterPrefab("Model/Meteor/" + name, model);
        }

        var explosion = Build.Obj("ExplosionParticle", root);
        explosion.AddComponent<ParticleSystem>();
        Engine.RegisterPrefab("Particle/ExplosionParticle", explosion);

        var warning = Build.Obj("RedMeteorWarning", root);
        warning.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/question");
        warning.AddComponent<RedMeteorWarning>();
        Engine.RegisterPrefab("UI/RedMeteorWarning", warning);

        Coin = Build.Obj("Coin", root);
        Coin.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/question");
        Coin.AddComponent<BoxCollider>().isTrigger = true;
        // The coin's particle system lives on a child object, so every copy of the coin carries
        // its own.
        Coin.AddComponent<CoinObject>().destroyParticle = Build.Obj("CoinParticle", Coin.transform).AddComponent<ParticleSystem>();

        CoinUI = Build.UI("CoinUI", root);
        CoinUI.AddComponent<Image>();
        CoinUI.AddComponent<CoinUIObject>();

        CoinText = Build.UI("CoinText", root, 0, 0, 200, 80);
        CoinText.AddComponent<Text>().color = Color.yellow;
        CoinText.AddComponent<CoinTextObject>();

        Item = Build.Obj("Item", root);
        Item.AddComponent<SpriteRenderer>();
        // Item has no sprite of its own; its SpriteAnimator shows whatever frames are put in
        // spriteList.
        Item.AddComponent<SpriteAnimator>();

        Missile = Build.Obj("Missile", root);
        Missile.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/question");
        Missile.AddComponent<SphereCollider>();
        var missile = Missile.AddComponent<MissileObject>();
        Build.Set(missile, "destroyParticle", Build.Obj("MissileParticle", Missile.transform).AddComponent<ParticleSystem>());

        ExitWindow = Build.UI("ExitWindow", root, 0, 0, 800, 500);
        // The exit window gets a foreground and a Window child holding the question and the OK and
        // No buttons, each wired to the exit window by method name.
        var exit = ExitWindow.AddComponent<ExitWindow>();
        Build.Set(exit, "foreGround", Build.Image("ExitForeground", ExitWindow.transform).gameObject);
        var window = Build.UI("Window", ExitWindow.transform);
        Build.Set(exit, "windowObject", window);
        Build.Text("ExitQuestion", window.transform, 0, 100, "Quit the game?");
        Build.Button("OK", window.transform, -150, -100, exit, "OnOkButtonClicked");
        Build.Button("No", window.transform, 150, -100, exit, "OnNoButtonClicked");

        Gotcha = GotchaPrefab.Make();

        RatePopup = Build.UI("RatePopup", root, 0, 0, 800, 600);
        // The Go and Exit buttons call RatePopup methods by name.
        var rate = RatePopup.AddComponent<RatePopup>();
        Build.Text("RateQuestion", RatePopup.transform, 0, 150, "Enjoying the game? Rate it!");
        Build.Button("Go", RatePopup.transform, -150, -150, rate, "OnGoButtonClicked");
        Build.Button("Exit", RatePopup.transform, 150, -150, rate, "OnExitButtonClicked");
    }
}
