// The start: plays the game's part, as the script hook does, and runs the script.
using System;
using System.Windows.Forms;
using GTA;

static class Program
{
    static void Main(string[] args)
    {
        var player = Game.Player.Character;
        var vehicle = args.Length > 0 ? new Vehicle(args[0]) : null;
        player.LastVehicle = vehicle;
        var script = new RenneNix.Main();
        script.RaiseTick();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Keys key;
            if (Enum.TryParse(line.Trim(), true, out key))
            {
                // F is the game's own key to get into the vehicle, or out of it again.
                if (key == Keys.F && vehicle != null)
                {
                    player.IsInVehicle = !player.IsInVehicle;
                }
                script.RaiseKeyDown(key);
                if (vehicle != null)
                {
                    Console.WriteLine("Door-lock status: " + vehicle.LockStatus);
                }
            }
            script.RaiseTick();
        }
    }
}
