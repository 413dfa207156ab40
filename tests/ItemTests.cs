/*
 * Starts a game in this process, drops one item onto the pet and runs frames to check its effect:
 * Slow slows the meteors and shows its message and clock, Shield absorbs one hit with a blast,
 * Missiles fan out and shoot a falling meteor down, and Change-to-coin turns the falling meteors
 * into coins that pay and vanish after game over. Each case waits for the item to be picked up,
 * seen when its object goes inactive, before checking.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Runs at most seconds * 60 frames, stopping as soon as done() holds; the default of 3 gives
    /// 180 frames, and a condition never met simply ends the loop without failing.
    /// </summary>
    static void RunUntil(System.Func<bool> done, float seconds = 3)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
    }

    [Fact]
    public void SlowShowsItsMessageAndClockAndSlowsTheMeteors()
    {
        InPlay.Start();
        var item = InPlay.DropItem<SlowItem>();
        RunUntil(() => !item.gameObject.activeSelf);
        // A further tenth of a second is run so the pickup's effect has taken hold before speed
        // and UI are read.
        Program.Run(0.1f);
        Assert.Equal(0.35f, InPlay.Game.meteorSpeed);
        Assert.Equal("SLOW.", Find<Text>("Message").text);
        Assert.True(Find<Transform>("Clock").gameObject.activeInHierarchy);
        Assert.True(Find<Transform>("ClockSprite").gameObject.activeInHierarchy);
    }

    [Fact]
    public void ShieldTakesOneHitWithABlast()
    {
        InPlay.Start();
        var item = InPlay.DropItem<ShieldItem>();
        RunUntil(() => !item.gameObject.activeSelf);
        Assert.True(InPlay.Pet.IsShieldOn);
        // A blue meteor released three units above the surface falls onto the shielded pet.
        var meteor = InPlay.DropMeteor(MeteorType.eBlue, 3);
        RunUntil(() => !meteor.gameObject.activeSelf);
        Assert.False(InPlay.Pet.IsShieldOn);
        Assert.False(InPlay.Game.IsGameOver);
        Assert.True(Find<ShieldBomb>("ShieldBomb").gameObject.activeSelf);
    }

    [Fact]
    public void MissilesHuntTheMeteorsDown()
    {
        InPlay.Start();
        // The meteor is released high (9 units) before the item so it is still in the air when the
        // missiles launch.
        var meteor = InPlay.DropMeteor(MeteorType.eBlue, 9);
        var item = InPlay.DropItem<MissileItem>();
        RunUntil(() => !item.gameObject.activeSelf);
        var launcher = Object.FindObjectOfType<ItemCreator>().missileLauncher.GetComponent<MissileLauncher>();
        Assert.Equal(6, launcher.missileList.Count);
        for (int i = 0; i < 6; i++)
        {
            // Missile i must point at i * 30 degrees, so the six span 0 to 150 degrees: for i = 1,
            // (cos 30°, sin 30°) is about (0.87, 0.5); a difference under 0.05 counts as aligned.
            var fan = new Vector3(Mathf.Cos(i * 30 * Mathf.Deg2Rad), Mathf.Sin(i * 30 * Mathf.Deg2Rad), 0);
            Assert.True((launcher.missileList[i].transform.up - fan).magnitude < 0.05f, $"missile {i} is not launched along its direction");
        }
        RunUntil(() => !meteor.gameObject.activeSelf);
        Assert.False(meteor.gameObject.activeSelf);
        // A meteor that reaches the ground is tagged "Earth", so still carrying "Meteor" when it
        // goes inactive shows it was shot down rather than landed.
        Assert.True(meteor.CompareTag("Meteor"), "the meteor landed instead");
    }

    [Fact]
    public void ChangeToCoinTurnsMeteorsIntoCoinsThatPayWithAUiCoinAndATextAndFadeAtGameOver()
    {
        InPlay.Start();
        var meteor = InPlay.DropMeteor(MeteorType.eBlue, 6);
        // A second blue meteor, 30 units up and 90 degrees to the side, is turned into a coin too,
        // which is why two coins are expected.
        InPlay.DropMeteor(MeteorType.eBlue, 30, 90);
        var item = InPlay.DropItem<ChangeToCoinItem>();
        RunUntil(() => !item.gameObject.activeSelf);
        Program.Run(0.1f);
        var coins = Object.FindObjectOfType<CoinCreator>();
        Assert.False(meteor.gameObject.activeSelf);
        Assert.Equal(2, coins.coinList.Count);
        int before = InPlay.Game.Money;
        // Waits for the nearer coin to reach the pet; it must pay exactly 1, with one UI coin and
        // a "+1" text, and the money label is written with group separators.
        RunUntil(() => InPlay.Game.Money != before);
        Assert.Equal(before + 1, InPlay.Game.Money);
        Assert.Single(coins.coinUIList);
        Assert.Equal("+1", coins.coinTextList.Single().GetComponent<Text>().text);
        Assert.Equal((before + 1).ToString("N0"), Find<Text>("Money").text);

        var falling = coins.coinList.Single();
        // The remaining coin is kept while the effect wears off (meteor speed back to 1, within
        // six seconds) so a blue meteor can then end the run.
        RunUntil(() => InPlay.Game.meteorSpeed == 1, 6);
        InPlay.DropMeteor(MeteorType.eBlue, 3);
        var printed = new System.IO.StringWriter();
        var console = System.Console.Out;
        // Console output is captured across game over and the fade, and restored before any
        // assertion so a failing one leaves output going to the console.
        System.Console.SetOut(printed);
        RunUntil(() => InPlay.Game.IsGameOver);
        Assert.True(falling.gameObject.activeSelf);
        Program.Run(1.2f);
        System.Console.SetOut(console);
        Assert.DoesNotContain("[error]", printed.ToString());
        Assert.False(falling.gameObject.activeSelf);
        Assert.Empty(coins.coinList);
    }

    /// <summary>
    /// The last object with that name in Engine.Objects is used, so when several share a name the
    /// one later in the list wins.
    /// </summary>
    static T Find<T>(string name) => Engine.Objects.Last(o => o.name == name).GetComponent<T>();
}
