/*
 * Runs the game in this process to check the meteor events: the timed warnings that may raise the
 * snow or fire meteor caps, the slide a landed white meteor puts under the pet, and a red meteor's
 * blast, which ends the run only near the pet. Turning is read from the background transform's z
 * angle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MeteorEventTests
{
    /// <summary>
    /// Wraps the angle change into 0..360 so passing zero doesn't go negative: from 350 to 20 gives
    /// (20 - 350 + 360) % 360 = 30.
    /// </summary>
    static float Turned(Transform t, float before) => (t.eulerAngles.z - before + 360) % 360;

    [Fact]
    public void EveryThirtySecondsASnowOrFireWarningMayRaiseThatMeteorsCap()
    {
        InPlay.Start();
        // Disabling the pet's colliders keeps meteors from ending the run during the long wait.
        foreach (var c in InPlay.Pet.GetComponents<SphereCollider>()) c.enabled = false;
        var message = Engine.Objects.Last(o => o.name == "Message").GetComponent<Text>();
        var seen = new HashSet<string>();
        int whiteCap = 1, redCap = 1;
        // 95 seconds at 60 frames each cover the 30, 60 and 90 second marks.
        for (int frame = 0; frame < 95 * 60; frame++)
        {
            Engine.Frame();
            if (message.gameObject.activeInHierarchy) seen.Add(message.text);
            whiteCap = System.Math.Max(whiteCap, InPlay.Game.maxWhiteMeteor);
            redCap = System.Math.Max(redCap, InPlay.Game.maxRedMeteor);
        }
        Assert.Contains("WARNING", seen);
        // At least one event must have shown and raised its cap: snow brings the white cap to 6,
        // or fire brings the red cap to 4.
        Assert.True(seen.Contains("SNOW") && whiteCap == 6 || seen.Contains("FIRE") && redCap == 4);
    }

    [Fact]
    public void ALandedWhiteMeteorMakesThePetSlide()
    {
        InPlay.Start();
        var meteor = InPlay.DropMeteor(MeteorType.eWhite, 1, 35);
        // A landed meteor is retagged "Earth"; up to two seconds of frames are allowed for it to
        // land.
        for (int i = 0; i < 120 && !meteor.CompareTag("Earth"); i++) Engine.Frame();
        Program.Run(0.3f);
        var background = InPlay.Pet.backgroundTransform;
        float before = background.eulerAngles.z;
        Engine.SetMouse(true, new Vector3(900, 960, 0));
        Program.Run(1);
        // A second of holding the right side on the slide turns the world 95 to 120 degrees.
        Assert.InRange(Turned(background, before), 95, 120);
        // Walking straight back over it slides the pet again, beyond the 45 degrees of its own walk.
        float back = background.eulerAngles.z;
        Engine.SetMouse(true, new Vector3(100, 960, 0));
        Program.Run(0.5f);
        Engine.SetMouse(false, Vector3.zero);
        Program.Run(1);
        Assert.False(InPlay.Game.IsGameOver);
        // Measured the other way round from the first turn, since the walk now goes left.
        Assert.InRange((back - background.eulerAngles.z + 360) % 360, 48, 70);
    }

    [Fact]
    public void ARedMeteorExplodesAndEndsTheRunOnlyWithThePetInTheBlast()
    {
        InPlay.Start();
        var far = InPlay.DropMeteor(MeteorType.eRed, 1, 120);
        Program.Run(0.8f);
        // A scale above 2 is taken as the blast growing; the meteor is 120 degrees away, outside
        // its reach.
        Assert.True(far.transform.localScale.x > 2, "the far one is not exploding");
        Program.Run(2);
        Assert.False(far.gameObject.activeSelf);
        Assert.False(InPlay.Game.IsGameOver);
        InPlay.DropMeteor(MeteorType.eRed, 1, 20);
        Program.Run(2);
        // The same kind of meteor landing 20 degrees away catches the pet in the blast.
        Assert.True(InPlay.Game.IsGameOver);
    }
}
