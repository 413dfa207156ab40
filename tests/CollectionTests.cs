/*
 * Checks the collection scene through HostRun scripts: owned pets are named and unowned ones
 * hidden while dragging along the row, a chosen pet is still used by the next run, a paid pet asks
 * the store and stays locked when unpaid, and Restore waits before Back or Escape leave.
 * PrefsOwning seeds a prefs file where pet 1 and one chosen pet are owned.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    /// <summary>
    /// Saves straight away because HostRun.Run gets only the file path and reads the owned pets
    /// from it.
    /// </summary>
    static string PrefsOwning(int pet)
    {
        var prefs = HostRun.NewPrefs();
        PlayerPrefs.Open(prefs);
        ObscuredPrefs.SetInt("1", 1);
        ObscuredPrefs.SetInt(pet.ToString(), 1);
        PlayerPrefs.Save();
        return prefs;
    }

    [Fact]
    public void BrowsingNamesOwnedPetsAndSelectingOneUsesItInTheGame()
    {
        var prefs = PrefsOwning(10);
        var s = HostRun.Run("wait 2\nclick Collection\nwait 1\nshow\ndrag -300\nwait 1\nshow\ndrag -2400\nwait 1\nshow\n"
            + "click SelectBuy\nwait 1\nshow\n", prefs: prefs);
        Assert.Contains("[scene] collection", s[3]);
        Assert.Contains("CharacterName: Pebble", s[4]);
        Assert.Contains("CharacterName: ???", s[7]);
        Assert.DoesNotContain("SelectBuy", s[7]);
        Assert.Contains("CharacterName: Dumpling", s[10]);
        Assert.Contains("Pet: pet 10", s[13]);
        // A fresh run on the same prefs must still use the chosen pet.
        var again = HostRun.Run("wait 2\nshow\n", prefs: prefs);
        Assert.Contains("Pet: pet 10", again[2]);
    }

    [Fact]
    public void APaidPetAsksTheStoreAndStaysLockedAtTheEndOfTheRow()
    {
        var s = HostRun.Run("wait 2\nclick Collection\nwait 1\ndrag -3600\nwait 1\nshow\nclick SelectBuy\nwait 0.1\nshow\ndrag -5400\nwait 1\nshow\n");
        Assert.Contains("Price: 1.99", s[6]);
        Assert.Contains("[store] purchase of character_13: not paid", s[7]);
        Assert.Contains("CharacterName: ???", s[9]);
        Assert.Contains("Price: 3.99", s[12]);
        Assert.Contains("Rarity: LEGENDARY", s[12]);
    }

    [Fact]
    public void RestoreWaitsTwoSecondsAndBackOrEscapeReturnToTheGame()
    {
        var s = HostRun.Run("wait 2\nclick Collection\nwait 1\nclick Restore\nwait 1\nshow\nwait 1.1\nshow\nclick Back\nwait 1\nclick Collection\nwait 1\nkey Escape\nwait 1\nshow\n");
        Assert.Contains("WaitingText: WAIT", s[6]);
        Assert.DoesNotContain("WaitingText", s[8]);
        Assert.Contains("[scene] game", s[10]);
        Assert.Contains("[scene] game", s[13] + s[14]);
        Assert.Contains("MenuMoney: 0", s[15]);
    }
}
