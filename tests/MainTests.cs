/*
 * Tests drive the script as the game's host would: Start sends console output to a buffer and
 * gives a fresh player the test's car as its last vehicle before building the script. Each test
 * then raises key presses or ticks and checks the car, the printed notices, the animation and game
 * time.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GTA;
using Xunit;

public class MainTests
{
    readonly StringWriter shown = new StringWriter();
    readonly Vehicle adder = new Vehicle("ADDER");

    // As the hook does: the world is there before it creates the script.
    RenneNix.Main Start()
    {
        Console.SetOut(shown);
        Game.Player = new Player();
        Game.Player.Character.LastVehicle = adder;
        return new RenneNix.Main();
    }

    [Fact]
    public void FirstTickAnnouncesTheScriptOnce()
    {
        var script = Start();
        script.RaiseTick();
        script.RaiseTick();
        Assert.Equal("Mileria's Car Lock System 0.6c by Mileria Loaded" + Environment.NewLine, shown.ToString());
    }

    [Fact]
    public void EOnFootLocksTheLastVehicle()
    {
        var script = Start();
        // Swapping the character after construction checks that the script looks up the player's
        // character on each press rather than keeping the first one.
        Game.Player.Character = new Ped { LastVehicle = adder }; // the player switches character
        // Game.Time is static and never reset between tests, so only the difference across the
        // press is checked.
        var time = Game.Time;
        script.RaiseKeyDown(Keys.E);
        Assert.Equal(2, adder.LockStatus);
        Assert.Equal("ADDER Locked" + Environment.NewLine, shown.ToString());
        Assert.Equal("anim@mp_player_intmenu@key_fob@/fob_click", Game.Player.Character.Animation);
        Assert.Equal(200, adder.HornMs);
        Assert.Equal(1500, Game.Time - time);
        Assert.False(adder.EngineOn);
        Assert.Equal(new[] { false, false }, adder.Indicators);
    }

    [Fact]
    public void EAgainUnlocksIt()
    {
        var script = Start();
        script.RaiseKeyDown(Keys.E);
        // Clearing these first makes the later checks prove that the second press set them again.
        Game.Player.Character.Animation = null;
        adder.HornMs = 0;
        script.RaiseKeyDown(Keys.E);
        Assert.Equal(1, adder.LockStatus);
        // EndsWith is used because the first press has already printed its Locked line.
        Assert.EndsWith("Locked" + Environment.NewLine + "ADDER Unlocked" + Environment.NewLine, shown.ToString());
        Assert.Equal("anim@mp_player_intmenu@key_fob@/fob_click", Game.Player.Character.Animation);
        Assert.Equal(200, adder.HornMs);
    }

    [Fact]
    public void EInAVehicleOrWithNoLastVehicleAndOtherKeysChangeNothing()
    {
        var script = Start();
        Game.Player.Character.IsInVehicle = true;
        script.RaiseKeyDown(Keys.E);
        Game.Player.Character.IsInVehicle = false;
        script.RaiseKeyDown(Keys.F);
        Game.Player.Character.LastVehicle = null;
        script.RaiseKeyDown(Keys.E);
        Assert.Equal(1, adder.LockStatus);
        Assert.Equal("", shown.ToString());
        // Restoring the last vehicle shows that E still works, so the earlier presses changed
        // nothing because of the in-vehicle and no-vehicle cases, not because the script had
        // stopped reacting.
        Game.Player.Character.LastVehicle = adder;
        script.RaiseKeyDown(Keys.E);
        Assert.Equal(2, adder.LockStatus);
    }
}
