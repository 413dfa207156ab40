/*
 * Plays seed 4 through HostRun until the first loss and checks what follows: the rewarded-video
 * continue, the results count-up and saved best, free coins, the store, the social and share
 * buttons, and what survives a restart. Each script is a string of commands such as wait, click,
 * show and quit, and the assertions read entries of the returned array by index. Tests that
 * inspect saves pass their own file from HostRun.NewPrefs.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AfterRunTests
{
    // Seed 4 loses the first run about 20 s into play.
    const string ToContinue = HostRun.Play + "wait 25\n";
    /// <summary>
    /// Declines the continue offer and waits 3 s so the results screen is up before the next
    /// command.
    /// </summary>
    const string ToResults = ToContinue + "click NoThanks\nwait 3\n";

    /// <summary>
    /// Anchors on a newline so the in-game "Money:" line is read and "MenuMoney:" is not; the
    /// thousands comma is dropped, so "\nMoney: 1,111" gives 1111, and a screen with no match makes
    /// int.Parse throw.
    /// </summary>
    static int Money(string screen) => int.Parse(Regex.Match(screen, @"\nMoney: ([\d,]+)").Groups[1].Value.Replace(",", ""));

    [Fact]
    public void OneMorePlaysAVideoClearsTheMeteorsAndResumesThenTheNextLossGoesToTheResults()
    {
        var s = HostRun.Run(ToContinue + "show\nclick OneMore\nwait 1\nshow\nwait 6\nshow\nwait 30\nshow\n", seed: 4);
        Assert.Contains("meteor ", s[6]);
        Assert.Contains("[ads] rewarded video shown", s[7]);
        Assert.Contains("[ads] rewarded video finished", s[8]);
        Assert.Contains("buttons: Pause", s[9]);
        Assert.DoesNotContain("meteor ", s[9]);
        Assert.DoesNotContain("ContinueText", s[9]);
        Assert.Contains("meteor ", s[11]);
        Assert.DoesNotContain("ContinueText", s[13]);
        Assert.Contains("ResultScore", s[13]);
    }

    [Fact]
    public void ResultsCountUpToTheRadiusSaveTheBestAndReportItThenHomeShowsTheMenu()
    {
        var prefs = HostRun.NewPrefs();
        var s = HostRun.Run(ToContinue + "click NoThanks\nwait 0.95\nshow\nwait 1\nshow\nclick Home\nwait 1\nshow\n", seed: 4, prefs: prefs);
        // The final score is read from the last results screen and must match both the earlier
        // leaderboard report and the saved best.
        var final = Regex.Match(s[10], @"ResultScore: (\d+)KM²").Groups[1].Value;
        Assert.Contains("[social] score " + final + " on LEADERBOARD_ID_RADIUS", s[6]);
        // At 0.95 s into the count-up the shown score must be between 100 and 109.
        Assert.Matches(@"ResultScore: 10\dKM²", s[8]);
        Assert.Contains("BestScore: " + final + "KM²", s[10]);
        // Read straight from the prefs file, whose lines are key, tab, value.
        Assert.Contains("obscured.BestRadius\t" + final, File.ReadAllText(prefs));
        Assert.Contains("[scene] game", s[12]);
        Assert.Contains("MenuMoney: 0", s[13]);
    }

    [Fact]
    public void FreeCoinsPay1111FirstThenLessAndUnlockTheDraw()
    {
        var prefs = HostRun.NewPrefs();
        var s = HostRun.Run(ToResults + "show\nclick FreeCoin\nwait 1\nshow\nwait 4\nshow\nclick Home\nwait 1\nshow\n", seed: 4, prefs: prefs);
        Assert.DoesNotContain("Gotcha", s[8]);
        Assert.Contains("[sound] getcoin", s[10]);
        Assert.Equal(0, Money(s[11]));
        Assert.Equal(1111, Money(s[13]));
        // Searched only from "buttons:" on, so the name must be a button, not other text on the
        // screen.
        Assert.Contains("Gotcha", s[13].Substring(s[13].IndexOf("buttons:")));
        Assert.Contains("MenuMoney: 1,111", s[16]);

        // A second run on the same prefs must pay 700 to 998 on top of the 1111 already kept.
        var again = HostRun.Run(ToResults + "click FreeCoin\nwait 5\nshow\n", seed: 4, prefs: prefs);
        Assert.InRange(Money(again[10]) - 1111, 700, 998);
    }

    [Fact]
    public void TheStorePanelOpensAndAnUnpaidPurchaseGrantsNothing()
    {
        var s = HostRun.Run(ToResults + "click Cash\nwait 1\nshow\nclick Buy2\nwait 2\nclick CloseStore\nwait 1\nshow\n", seed: 4);
        Assert.Contains("buttons: Home, Ranking, Achievement, Share, Buy1, Buy2, Buy3, Buy4, CloseStore", s[10]);
        Assert.Contains("[store] purchase of coin_pack_2: not paid", s[11]);
        Assert.DoesNotContain("Buy2", s[15]);
        Assert.Equal(0, Money(s[15]));
    }

    [Fact]
    public void APaidPurchaseAddsThePacksCoinsOrUnlocksThePet()
    {
        PlayerPrefs.Open(HostRun.NewPrefs());
        var data = DataManager.Instance;
        data.Money = 0;
        data.characterList.Remove(13);
        bool unlocked = false;
        IapManager.Instance.onCharacterPurchaseSucceed = () => unlocked = true;
        try
        {
            // Before PaysForTest is set the store declines, so the money must stay 0.
            IapManager.Instance.buy(1);
            Assert.Equal(0, (int)data.Money);
            UnityPurchasing.PaysForTest = true;
            IapManager.Instance.buy(1);
            IapManager.Instance.buy(4);
        }
        finally { UnityPurchasing.PaysForTest = false; }
        Assert.Equal(10000, (int)data.Money);
        Assert.Contains(13, data.characterList);
        Assert.True(unlocked);
        Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("13"));
    }

    [Fact]
    public void RankingAchievementsAndShareReachTheirServices()
    {
        var s = HostRun.Run(ToResults + "click Ranking\nclick Achievement\nclick Share\nwait 0.7\nshow\nwait 1\nshow\n", seed: 4);
        Assert.Contains("[social] leaderboard shown", s[8]);
        Assert.Contains("[social] achievements shown", s[9]);
        Assert.Contains("[share] screenshot shared", s[11]);
        Assert.DoesNotContain("Home", s[12]);
        Assert.Contains("buttons: Home, Ranking, Achievement, Share", s[14]);
        // From entry 8 on, no line may carry the [error] prefix that Debug.LogError prints.
        Assert.DoesNotContain("[error]", string.Concat(s[8..]));
    }

    [Fact]
    public void BestMoneyAndPlayCountSurviveARestart()
    {
        var prefs = HostRun.NewPrefs();
        // Ends with quit before a second run, under seed 5, reads the same prefs file.
        var first = HostRun.Run(ToResults + "click FreeCoin\nwait 5\nshow\nquit\n", seed: 4, prefs: prefs);
        var best = Regex.Match(first[10], @"BestScore: (\d+)KM²").Groups[1].Value;
        var second = HostRun.Run("wait 2\nshow\nclick Play\nwait 3\nshow\nwait 25\nclick NoThanks\nwait 3\nshow\n", seed: 5, prefs: prefs);
        Assert.Contains("MenuMoney: 1,111", second[2]);
        Assert.DoesNotContain("HowToText", second[5]);
        Assert.Contains("BestScore: ", second[9]);
        Assert.True(int.Parse(Regex.Match(second[9], @"BestScore: (\d+)KM²").Groups[1].Value) >= int.Parse(best));
    }
}
