// Stand-in for the game and its script hook's API (v2): natives acting on the world in memory.
using System.Collections.Generic;
using System.Linq;

namespace GTA.Native
{
    public enum Hash
    {
        GET_PLAYER_PED, IS_PED_IN_ANY_VEHICLE, GET_DISPLAY_NAME_FROM_VEHICLE_MODEL, SET_VEHICLE_DOORS_LOCKED, REQUEST_ANIM_DICT,
        HAS_ANIM_DICT_LOADED, TASK_PLAY_ANIM, SET_VEHICLE_ENGINE_ON, START_VEHICLE_HORN, SET_VEHICLE_INDICATOR_LIGHTS
    }

    public class InputArgument
    {
        internal object Value;

        public static implicit operator InputArgument(int value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(float value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(bool value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(string value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(Player value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(Ped value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(Vehicle value) => new InputArgument { Value = value };
        public static implicit operator InputArgument(Model value) => new InputArgument { Value = value };
    }

    public static class Function
    {
        static readonly HashSet<string> loadedAnimDicts = new HashSet<string>();

        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Call<object>(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            return (T)Run(hash, arguments.Select(argument => argument.Value).ToArray());
        }

        static object Run(Hash hash, object[] a)
        {
            switch (hash)
            {
                case Hash.GET_PLAYER_PED: return ((Player)a[0]).Character;
                case Hash.IS_PED_IN_ANY_VEHICLE: return ((Ped)a[0]).IsInVehicle;
                case Hash.GET_DISPLAY_NAME_FROM_VEHICLE_MODEL: return ((Model)a[0]).DisplayName;
                // A requested dictionary reports as loaded at once here, unlike the game, which
                // streams it in over later frames.
                case Hash.HAS_ANIM_DICT_LOADED: return loadedAnimDicts.Contains((string)a[0]);
                case Hash.REQUEST_ANIM_DICT: loadedAnimDicts.Add((string)a[0]); break;
                case Hash.SET_VEHICLE_DOORS_LOCKED: ((Vehicle)a[0]).LockStatus = (int)a[1]; break;
                // Only the dictionary and name are kept here; any further arguments, which the
                // game uses for blend speeds, duration and flags, are ignored.
                case Hash.TASK_PLAY_ANIM: ((Ped)a[0]).Animation = a[1] + "/" + a[2]; break;
                case Hash.SET_VEHICLE_ENGINE_ON: ((Vehicle)a[0]).EngineOn = (bool)a[1]; break;
                case Hash.START_VEHICLE_HORN: ((Vehicle)a[0]).HornMs = (int)a[1]; break;
                case Hash.SET_VEHICLE_INDICATOR_LIGHTS: ((Vehicle)a[0]).Indicators[(int)a[1]] = (bool)a[2]; break;
            }
            return null;
        }
    }
}
