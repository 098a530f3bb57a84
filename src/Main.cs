/*
 * Locks and unlocks the player's last-used vehicle from outside it with the E key, as a
 * ScriptHookVDotNet script. The constructor hooks a tick handler, which only announces the mod
 * once, and a key handler, which refreshes isinCar and then calls LockCar. LockCar either locks
 * the last vehicle or hands off to UnLockCar, with iscarLocked and lockedVehicle carrying state
 * between presses. Both paths play the same key-fob animation, horn and indicator flash, and pause
 * the script for 1.5 seconds.
 */
using System;
using System.Windows.Forms;

using GTA;
using GTA.Native;

namespace RenneNix
{
    public class Main : Script
    {
        /// <summary>
        /// Cleared after the first tick, so the load notification appears only once.
        /// </summary>
        bool firstTime = true;
        bool isinCar = false;
        bool iscarLocked = false;

        string ModName = "Mileria's Car Lock System";
        string Developer = "Mileria";
        string Version = "0.6c";

        /// <summary>
        /// Vehicle the last lock was applied to; unlocking does not clear it, so it stays set until
        /// another vehicle is locked.
        /// </summary>
        Vehicle lockedVehicle;

        /// <summary>
        /// Queried again on every access rather than cached, so it follows the current player ped.
        /// </summary>
        Ped playerPed => Function.Call<Ped>(Hash.GET_PLAYER_PED, Game.Player);

        public Main()
        {
            Tick += onTick;
            KeyDown += onKeyDown;
        }

        private void onTick(object sender, EventArgs e)
        {
            if (firstTime)
            {
                UI.Notify(ModName + " " + Version + " by " + Developer + " Loaded");
                firstTime = false;
            }
        }

        private void LockCar()
        {
            // Nothing happens while the player sits in a vehicle. Otherwise a lock is applied when
            // nothing is locked or the last vehicle differs from lockedVehicle; e.g. after locking
            // car A, then driving and leaving car B, pressing E locks B, and the flag now refers
            // only to B while A stays locked.
            if (!isinCar && (!iscarLocked || !Equals(playerPed.LastVehicle, lockedVehicle)))
            {
                var LastVehicle = playerPed.LastVehicle;
                // With no last vehicle, return before any state changes.
                if (LastVehicle == null)
                {
                    return;
                }
                var Name = Function.Call<string>(Hash.GET_DISPLAY_NAME_FROM_VEHICLE_MODEL, LastVehicle.Model);

                UI.Notify(Name + " Locked");
                // Lock state 2 locks the doors; UnLockCar writes 1.
                Function.Call(Hash.SET_VEHICLE_DOORS_LOCKED, LastVehicle, 2);

                iscarLocked = true;
                lockedVehicle = LastVehicle;

                Function.Call(Hash.REQUEST_ANIM_DICT, "anim@mp_player_intmenu@key_fob@");

                // Wait(0) yields one frame per check until the animation dictionary is loaded, so
                // the animation below is started only once it is available.
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "anim@mp_player_intmenu@key_fob@"))
                {
                    Wait(0);
                }

                Function.Call(Hash.TASK_PLAY_ANIM, playerPed, "anim@mp_player_intmenu@key_fob@", "fob_click",
                        8.0f, -8.0f, -1, 48, 0, 0, 0, 0);

                // The engine is turned on for the horn and indicator flash and switched off again
                // at the end.
                Function.Call(Hash.SET_VEHICLE_ENGINE_ON, LastVehicle, true, true, false);

                Function.Call(Hash.START_VEHICLE_HORN, LastVehicle, 200, 0, false);

                Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 0, true);
                Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 1, true);

                // Suspends the script for 1500 ms before the indicators and engine are turned off.
                Wait(1500);

                Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 0, false);
                Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 1, false);

                Function.Call(Hash.SET_VEHICLE_ENGINE_ON, LastVehicle, false, true, false);
            }
            else if (!isinCar && iscarLocked)
            {
                // Reached only when the last vehicle is lockedVehicle and the flag says it is
                // locked, so UnLockCar acts on that same vehicle.
                UnLockCar();
            }
        }

        private void UnLockCar()
        {
            // Repeats LockCar's sequence but clears iscarLocked and leaves lockedVehicle as it
            // was.
            var LastVehicle = playerPed.LastVehicle;
            if (LastVehicle == null)
            {
                return;
            }
            var Name = Function.Call<string>(Hash.GET_DISPLAY_NAME_FROM_VEHICLE_MODEL, LastVehicle.Model);

            UI.Notify(Name + " Unlocked");
            Function.Call(Hash.SET_VEHICLE_DOORS_LOCKED, LastVehicle, 1);

            iscarLocked = false;

            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@mp_player_intmenu@key_fob@");

            while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "anim@mp_player_intmenu@key_fob@"))
            {
                Wait(0);
            }

            Function.Call(Hash.TASK_PLAY_ANIM, playerPed, "anim@mp_player_intmenu@key_fob@", "fob_click",
                        8.0f, -8.0f, -1, 48, 0, 0, 0, 0);

            Function.Call(Hash.SET_VEHICLE_ENGINE_ON, LastVehicle, true, true, false);

            Function.Call(Hash.START_VEHICLE_HORN, LastVehicle, 200, 0, false);

            Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 0, true);
            Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 1, true);

            Wait(1500);

            Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 0, false);
            Function.Call(Hash.SET_VEHICLE_INDICATOR_LIGHTS, LastVehicle, 1, false);

            Function.Call(Hash.SET_VEHICLE_ENGINE_ON, LastVehicle, false, true, false);
        }

        private void IsinCar()
        {
            if (Function.Call<bool>(Hash.IS_PED_IN_ANY_VEHICLE, playerPed, false))
            {
                isinCar = true;
            }
            else
            {
                isinCar = false;
            }
        }

        private void onKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.E)
            {
                IsinCar();
                // Each press of E toggles between locking and unlocking. The direction comes from
                // iscarLocked and the vehicle it was set for, not from the vehicle's real lock
                // state, so a vehicle changed by other means can get out of step.
                LockCar();
            }           
        }
    }
}
