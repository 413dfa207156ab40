/*
 * Builds the intro scene's objects: the audio object, an ADSManager given the analytics component
 * on its own object, and an IntroManager wired by field name to the intro and loading parents
 * under the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "intro" scene: the loading screen, and the ad manager that is kept across loads.
/// </summary>
public static class IntroScene
{
    public static void Make()
    {
        var audio = Build.Audio();

        var ads = Build.Obj("ADSManager", null);
        var analytics = ads.AddComponent<GoogleAnalyticsV3>();
        ads.AddComponent<ADSManager>().analytics = analytics;

        var canvas = Build.Canvas("IntroCanvas", out _, 3000);
        var intro = Build.Obj("Intro", null).AddComponent<IntroManager>();
        var introParent = Build.UI("IntroParent", canvas);
        var loading = Build.UI("LoadingParent", canvas);
        // The loading parent starts hidden and the intro parent shown. The Energy and Battery
        // images share one position, so they overlap.
        loading.SetActive(false);
        Build.Set(intro, "introParent", introParent);
        Build.Set(intro, "loadingParent", loading);
        Build.Set(intro, "energyImage", Build.Image("Energy", introParent.transform, 0, -200));
        Build.Set(intro, "batteryImage", Build.Image("Battery", introParent.transform, 0, -200));
        Build.Set(intro, "percentText", Build.Text("Percent", introParent.transform, 0, -300, ""));
        Build.Set(intro, "power", Build.UI("Power", introParent.transform));
        Build.Set(intro, "dinoImage", Build.Image("Pet", loading.transform, 0, 0));
        Build.Set(intro, "loadingText", Build.Text("LoadingText", loading.transform, 0, -200, "Loading"));
        Build.Set(intro, "audioMgr", audio);
    }
}
