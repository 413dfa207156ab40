/*
 * Runs the host for menu behaviour: loading screen then menu with its music, the quit window
 * opened by Escape, the rate button's link and short lockout, the rate popup's timing on a first
 * launch, and the pet's tap dialogue under two seeds. Each case reads the echoed output by command
 * index.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheLoadingScreenThenTheMenuWithItsMusic()
    {
        var s = HostRun.Run("show\nwait 2\nshow\n");
        // Index 0 is everything printed before the first command, which includes the intro scene.
        Assert.Contains("[scene] intro", s[0]);
        Assert.Contains("LoadingText: Loading", s[1]);
        Assert.Contains("Pet: pet 1", s[1]);
        Assert.Contains("[scene] game", s[2]);
        Assert.Contains("[sound] Main", s[2]);
        Assert.Contains("MenuMoney: 0", s[3]);
        Assert.Contains("word METEOR on MenuEarth", s[3]);
    }

    [Fact]
    public void EscapeOpensTheExitWindowWhichNoClosesAndOkQuits()
    {
        var s = HostRun.Run("wait 2\nkey Escape\nshow\nclick No\nwait 0.1\nshow\nkey Escape\nclick OK\nshow\n");
        Assert.Contains("ExitQuestion: Quit the game?", s[3]);
        Assert.DoesNotContain("ExitQuestion", s[6]);
        Assert.Contains("[quit]", s[8]);
        // The final "show" is never echoed because OK has already quit the host, so the output
        // splits into only nine parts.
        Assert.Equal(9, s.Length);
    }

    [Fact]
    public void TheRateButtonOpensItsAddressAndWaitsBeforeTheNextTap()
    {
        var s = HostRun.Run("wait 2\nclick RateFacebook\nclick RateFacebook\nwait 2\nclick RateFacebook\n");
        Assert.Contains("[open] https://www.facebook.com/", s[2]);
        Assert.Contains("button RateFacebook is disabled", s[3]);
        // After the two-second wait the button accepts taps again and opens the link once more.
        Assert.Contains("[open] https://www.facebook.com/", s[5]);
    }

    [Fact]
    public void TheRatePopupOpensOnTheFifthMenuVisitOfAFirstLaunch()
    {
        // Menu visits count once a best radius is saved: until then each visit reloads the count.
        const string toResults = HostRun.Play + "wait 25\nclick NoThanks\nwait 3\nclick Home\nwait 1\n";
        const string visit = "click Play\nwait 1\nclick Pause\nclick Menu\nwait 1\nshow\n";
        // toResults takes commands 1–9 and each visit six, so the third and fourth visits end with
        // "show" at 27 and 33; "Go" (34) opens the market link and "Exit" closes the popup before
        // the "show" at 37.
        var s = HostRun.Run(toResults + visit + visit + visit + visit + "click Go\nclick Exit\nwait 0.1\nshow\n", seed: 4);
        Assert.DoesNotContain("RateQuestion", s[27]);
        Assert.Contains("RateQuestion", s[33]);
        Assert.Contains("[open] market://details?id=com.example.smallbang", s[34]);
        Assert.DoesNotContain("RateQuestion", s[37]);
    }

    [Fact]
    public void TappingThePetRollsANewLineOnlyWhenItsLineIsACatchOne()
    {
        var caught = HostRun.Run("wait 4\nshow\nclick Pet\nshow\n", seed: 4);
        // With seed 4 the pet's opening line is a catch line, and a tap replaces it; with seed 1
        // the line is an ordinary one, and it stays after a tap.
        Assert.Contains("Dialog: Tap me! Tap me!", caught[2]);
        Assert.Contains("Dialog: One more round?", caught[4]);
        var calm = HostRun.Run("wait 4\nshow\nclick Pet\nshow\n", seed: 1);
        Assert.Contains("Dialog: Watch out for meteors!", calm[2]);
        Assert.Contains("Dialog: Watch out for meteors!", calm[4]);
    }
}
