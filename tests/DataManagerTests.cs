/*
 * Checks that the saved game comes back from a prefs file reopened from disk, that money stays
 * within its range, and which keys make a pet count as owned. Each case first opens a new random
 * prefs file, so nothing carries over between cases.
 */
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataManagerTests
{
    static string FreshPrefs()
    {
        var path = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        PlayerPrefs.Open(path);
        return path;
    }

    [Fact]
    public void SavedValuesAreThereForTheNextLaunch()
    {
        var path = FreshPrefs();
        var first = new DataManager();
        first.Money = 4321;
        first.BestRadius = 256f;
        first.CurCharacterID = 7;
        first.IsBGMOn = false;
        first.IsEffectOn = false;
        // Reopening the same path rereads it from disk, so the second DataManager sees only what
        // Save wrote.
        PlayerPrefs.Save();

        PlayerPrefs.Open(path);
        var second = new DataManager();

        Assert.Equal(4321, (int)second.Money);
        Assert.Equal(256f, (float)second.BestRadius);
        Assert.Equal(7, (int)second.CurCharacterID);
        Assert.False(second.IsBGMOn);
        Assert.False(second.IsEffectOn);
        // Each new DataManager counts one more play, so the second construction reads one more
        // than the first.
        Assert.Equal(first.PlayCount + 1, (int)second.PlayCount);
        Assert.Equal(new[] { 1 }, second.characterList);
    }

    [Fact]
    public void MoneyIsClampedToItsRange()
    {
        FreshPrefs();
        var data = new DataManager();
        // Money is capped at ten million, so 10000050 reads back as 10000000, and a negative value
        // reads back as 0.
        data.Money = 10000050;
        Assert.Equal(10000000, (int)data.Money);
        data.Money = -5;
        Assert.Equal(0, (int)data.Money);
    }

    [Fact]
    public void APetCountsAsOwnedOnlyWhenItsKeyHoldsOne()
    {
        FreshPrefs();
        // Only a pet key stored through ObscuredPrefs with value 1 counts: "6" holds 2 and "8" is
        // a plain PlayerPrefs key, so neither is listed, and pet 1 is owned without any key.
        ObscuredPrefs.SetInt("5", 1);
        ObscuredPrefs.SetInt("6", 2);
        PlayerPrefs.SetInt("8", 1);
        var data = new DataManager();
        Assert.Equal(new[] { 1, 5 }, data.characterList);
    }
}
