/*
 * Checks play from the host and from in-process runs: the how-to holding time until a touch,
 * turning the world by touching a side, landings and the flower growing the planet's radius,
 * meteor fall and sink speeds, game over opening the continue screen, and pausing from three
 * sources with the sound switches saved across a restart.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Reads the radius from the screen text, stripping separators: "1,234KM²" gives 1234; with no
    /// match the empty group makes int.Parse throw.
    /// </summary>
    static int Radius(string screen) => int.Parse(Regex.Match(screen, @"RadiusText: ([\d,]+)KM²").Groups[1].Value.Replace(",", ""));

    [Fact]
    public void ADifficultyButtonStartsPlayAndTheHowToHoldsTimeUntilATouch()
    {
        // Index 4 is the "show" after eight seconds on the how-to, where the radius is still the
        // starting 100 and no meteor exists; index 7 follows the touch and eight more seconds.
        var s = HostRun.Run("wait 2\nclick Difficulty3\nwait 8\nshow\ntouch 0.1\nwait 8\nshow\n");
        Assert.Contains("RadiusText: 100KM²", s[4]);
        Assert.Contains("HowToText", s[4]);
        Assert.DoesNotContain("meteor ", s[4]);
        Assert.DoesNotContain("HowToText", s[7]);
        Assert.Contains("meteor ", s[7]);
        Assert.Contains("buttons: Pause", s[7]);
    }

    [Fact]
    public void TouchingASideTurnsTheWorldAndLandingsGrowThePlanet()
    {
        var s = HostRun.Run(HostRun.Play + "wait 3.5\nshow\ntouch left 1\nshow\nwait 5\nshow\n");
        // One second of touching left moves the flower from 180 to 90 degrees, so the walk turns
        // about 90 degrees a second.
        Assert.Contains("flower: 180° left", s[6]);
        Assert.Contains("flower: 90° left", s[8]);
        Assert.Contains("Message: BEST!", s[10]);
        Assert.Contains("[sound] RedMeteorWarning", s[9]);
        var later = HostRun.Run(HostRun.Play + "wait 12.5\nshow\n");
        // After 12.5 seconds the landings have grown the radius past 100 but below 200.
        Assert.InRange(Radius(later[6]), 101, 199);
    }

    [Fact]
    public void AMeteorFallsItsSpeedEachSecondAndALandedBlueOneSinksAtHalfThatAfterAPause()
    {
        InPlay.Start();
        // CreateMeteorObject is given speed 3, so in one second the height should drop by about 3.
        var meteor = InPlay.DropMeteor(MeteorType.eBlue, 6);
        var centre = InPlay.Pet.earthCollider.transform;
        float Height() => (meteor.transform.position - centre.position).magnitude;
        float start = Height();
        Program.Run(1);
        Assert.InRange(start - Height(), 2.9f, 3.1f);
        for (int i = 0; i < 120 && !meteor.CompareTag("Earth"); i++) Engine.Frame();
        var ui = Object.FindObjectOfType<UIManager>();
        // Pausing and resuming with a frame between checks the sinking resumes afterward.
        ui.OnPauseButton();
        Engine.Frame();
        ui.OnPauseButton();
        Program.Run(0.3f);
        start = Height();
        Program.Run(0.5f);
        // Half a second of sinking at half the fall speed (1.5 per second) gives 0.75.
        Assert.InRange(start - Height(), 0.7f, 0.8f);
    }

    [Fact]
    public void ReachingTheFlowerAddsAHundred()
    {
        var s = HostRun.Run(HostRun.Play + "wait 3.5\nshow\ntouch left 2\nwait 2.5\nshow\n");
        Assert.Contains("flower: 180° left", s[6]);
        // Splitting into lines makes this match a whole "[sound] flower" line rather than part of
        // a longer one.
        Assert.Contains("[sound] flower", s[7].Split('\n'));
        // The flower adds 100 to the starting 100, leaving room for up to 10 more from landings.
        Assert.InRange(Radius(s[9]), 200, 210);
    }

    [Fact]
    public void AFallingMeteorOnThePetOpensTheContinueScreen()
    {
        // With seed 4 a meteor hits the pet within 25 seconds, so the game-over sound is printed
        // during that wait (index 5) and the continue screen at the "show" after it.
        var s = HostRun.Run(HostRun.Play + "wait 25\nshow\n", seed: 4);
        Assert.Contains("ContinueText: Continue?", s[6]);
        Assert.Contains("buttons: OneMore, NoThanks", s[6]);
        Assert.Contains("[sound] gameover", s[5]);
    }

    [Fact]
    public void PauseFromTheButtonEscapeOrBackgroundWithSwitchesKeptAcrossARestart()
    {
        var prefs = HostRun.NewPrefs();
        var s = HostRun.Run(HostRun.Play + "wait 2\nclick Pause\nshow\nclick BGM\nclick Effect\nclick HowToButton\nshow\n"
            + "touch 0.1\nclick Credit\nshow\ntouch 0.1\nclick Resume\nwait 0.5\nshow\nkey Escape\nshow\nclick Resume\n"
            + "background\nforeground\nshow\nclick Menu\nwait 1\nshow\nquit\n", prefs: prefs);
        Assert.Contains("Message: pause", s[7]);
        Assert.Contains("buttons: BGM, Effect, HowToButton, Credit, Resume, Menu", s[7]);
        Assert.Contains("PauseHowToText", s[11]);
        Assert.Contains("CreditText", s[14]);
        Assert.DoesNotContain("PauseHowToText", s[14]);
        Assert.Contains("buttons: Pause", s[18]);
        Assert.Contains("Message: pause", s[20]);
        Assert.Contains("Message: pause", s[24]);
        Assert.Contains("MenuMoney: 0", s[27]);
        // BGM was switched off while paused, so returning to the menu (index 26) plays no menu
        // music.
        Assert.DoesNotContain("[sound] Main", s[26]);

        var again = HostRun.Run(HostRun.Play + "click Pause\n", prefs: prefs);
        Assert.DoesNotContain("[sound] Main", again[1]);
        // Index 5 is the "click Pause" of the new run; both switches read back off from the shared
        // prefs file.
        Assert.Contains("IsBGMOn: False", again[5]);
        Assert.Contains("IsEffectOn: False", again[5]);
    }
}
