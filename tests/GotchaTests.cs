/*
 * Drives the host to the egg draw with seed 4 and checks what a draw costs and pays, that leaving
 * by Close or Escape charges nothing or cancels the hatched pet, and that the hatched pet survives
 * a restart. The last case checks the ladder routes offline: for each of four ladders, every start
 * slot reaches its own egg by single steps.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GotchaTests
{
    // Seed 4: the first run ends, the free coins pay 1111 and the draw opens.
    const string ToDraw = HostRun.Play + "wait 25\nclick NoThanks\nwait 3\nclick FreeCoin\nwait 5\nclick Gotcha\nwait 0.5\n";

    [Fact]
    public void TheDrawPaysAThousandWalksToAnEggAndKeepsTheHatchedPetAcrossARestart()
    {
        var prefs = HostRun.NewPrefs();
        // ToDraw has eleven commands, so this "show" is index 12; clicking Gotcha (index 10) shows
        // an interstitial, the wait at index 16 hatches the egg, and index 20 follows the OK.
        var s = HostRun.Run(ToDraw + "show\nclick Slot2\nwait 5\nshow\nwait 25\nshow\nclick OK\nwait 1\nshow\nquit\n", seed: 4, prefs: prefs);
        Assert.Contains("[ad] interstitial", s[10]);
        Assert.Contains("CoverGuideText: Pick a slot!", s[12]);
        // The draw costs a thousand, so 1111 paid by the free coins leaves 111.
        Assert.Contains("Money: 111", s[15]);
        Assert.Contains("[sound] gotcha_egg_open", s[16]);
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_1 100%", s[16]);
        Assert.Contains("NewPet: pet 18", s[17]);
        Assert.Contains("PetName: Pumpkin", s[17]);
        Assert.Contains("PetRarity: normal", s[17]);
        Assert.DoesNotContain("PetName", s[20]);
        Assert.DoesNotContain("Slot", s[20]);

        // A new process on the same prefs file shows pet 18 in the collection, so the hatched pet
        // was saved.
        var again = HostRun.Run("wait 2\nclick Collection\nwait 1\nshow\n", prefs: prefs);
        Assert.Contains("CharacterImage: pet 18", again[4]);
    }

    [Fact]
    public void EscapeOrCloseAfterARoundTakesTheHatchedPetAway()
    {
        foreach (var leave in new[] { "key Escape", "click Close" })
        {
            // Whichever way the window is left after hatching, index 16 is the final "show", where
            // NewPet must be gone.
            var s = HostRun.Run(ToDraw + "click Slot2\nwait 30\n" + leave + "\nwait 0.5\nshow\n", seed: 4);
            Assert.Contains("[sound] gotcha_egg_open", s[13]);
            Assert.DoesNotContain("NewPet", s[16]);
        }
    }

    [Fact]
    public void CloseAndEscapeLeaveTheDrawUnpaid()
    {
        var closed = HostRun.Run(ToDraw + "click Close\nwait 0.5\nshow\n", seed: 4);
        Assert.DoesNotContain("Slot1", closed[14]);
        // Money is printed with group separators, so the unspent 1111 appears as "1,111".
        Assert.Contains("Money: 1,111", closed[14]);
        var escaped = HostRun.Run(ToDraw + "key Escape\nwait 0.5\nshow\n", seed: 4);
        Assert.DoesNotContain("Slot1", escaped[14]);
        // Escape here closes the draw instead of opening the quit window it opens on the menu.
        Assert.DoesNotContain("ExitQuestion", escaped[14]);
    }

    [Fact]
    public void EverySlotOfEveryLadderEndsAtItsOwnEggAlongTheRungs()
    {
        for (int ladder = 1; ladder <= 4; ladder++)
        {
            var eggs = new HashSet<int>();
            for (int slot = 0; slot < Util.LadderLines; slot++)
            {
                // Route nodes are numbered row times LadderLines plus column; the start slots are
                // row 0 and the eggs the row below the last rung row, which is why the last node
                // must be (LadderRows + 1) * LadderLines + egg.
                var route = Util.GetLadderRoute(ladder, slot);
                int egg = Util.GetLadderDestination(ladder, slot);
                // HashSet.Add returns false on a repeat, so each ladder must send its slots to
                // distinct eggs.
                Assert.True(eggs.Add(egg), $"ladder {ladder}: two slots end at egg {egg}");
                Assert.Equal(slot, route.First());
                Assert.Equal((Util.LadderRows + 1) * Util.LadderLines + egg, route.Last());
                for (int i = 1; i < route.Count; i++)
                {
                    int step = route[i] - route[i - 1];
                    // Each step either moves down one row (+LadderLines) or along a rung to the
                    // next column (±1), so a route never skips a column or a row.
                    Assert.True(step == Util.LadderLines || step == 1 || step == -1, $"ladder {ladder} slot {slot} jumps {step}");
                }
            }
        }
    }
}
