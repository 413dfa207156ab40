/*
 * Runs the host twice on one prefs file to check the cross-promotion window: none on the first
 * launch, then shown on the next with the served image, where its X opens the market link and the
 * window is gone after a trip back to the menu. A second case points the host at an address nobody
 * answers and checks the failure is logged while play still starts normally.
 */
using System.IO;
using Xunit;

public class CrossPromotionTests
{
    [Fact]
    public void TheCountdownFallsEachLaunchThenThePromoOpensWithTheServedImageAndXOpensTheMarket()
    {
        var prefs = HostRun.NewPrefs();
        // Index 2 is the "show" after the two-second menu wait; the prefs file stores keys as
        // tab-separated lines, so the countdown having reached 0 is read straight from the text.
        var first = HostRun.Run("wait 2\nshow\n", prefs: prefs);
        Assert.DoesNotContain("PromoImage", first[2]);
        Assert.Contains("obscured.ShowAfterRetension\t0", File.ReadAllText(prefs));

        var second = HostRun.Run("wait 2\nshow\nclick PromoX\nclick Play\nwait 1\nclick Pause\nclick Menu\nwait 1\nshow\n", prefs: prefs);
        Assert.Contains("PromoImage: image 128x128", second[2]);
        Assert.Contains("PromoX", second[2]);
        Assert.Contains("[open] market://details?id=com.example.game19", second[3]);
        // Index 9 is the final "show", after Play, Pause and Menu have brought the menu back.
        Assert.DoesNotContain("PromoImage", second[9]);
    }

    [Fact]
    public void AnUnreachableServerIsLoggedAndTheMenuStillWorks()
    {
        var prefs = HostRun.NewPrefs();
        // The started process inherits this environment, so the host reads this address; the
        // variable is cleared in finally so later runs use the default.
        System.Environment.SetEnvironmentVariable("CROSS_PROMO_URL", "http://127.0.0.1:9/get_url");
        try
        {
            var s = HostRun.Run("wait 2\nclick Play\nwait 1\nshow\n", prefs: prefs);
            Assert.Contains("WWW Error: ", s[1]);
            Assert.Contains("RadiusText: 100KM²", s[4]);
        }
        finally { System.Environment.SetEnvironmentVariable("CROSS_PROMO_URL", null); }
    }
}
