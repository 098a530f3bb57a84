// Stand-in for the game and its script hook's API (v2): a small game world in memory.
using System;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        public void Wait(int ms)
        {
            Game.Time += ms;
        }

        // The game's side: the host raises a frame and hands on a key press.
        public void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseKeyDown(Keys key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs(key));
        }
    }

    public static class UI
    {
        public static void Notify(string message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Game
    {
        public static Player Player = new Player();
        public static int Time;
    }

    public class Player
    {
        public Ped Character = new Ped();
    }

    public class Ped
    {
        public bool IsInVehicle;
        public Vehicle LastVehicle;
        public string Animation;
    }

    public class Vehicle
    {
        public Model Model;
        public int LockStatus = 1;
        public bool EngineOn;
        public int HornMs;
        public bool[] Indicators = new bool[2];

        public Vehicle(string displayName)
        {
            Model = new Model { DisplayName = displayName };
        }
    }

    public class Model
    {
        public string DisplayName;
    }
}
