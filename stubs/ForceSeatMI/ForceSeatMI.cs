// Stand-in for the ForceSeatMI SDK (MotionSystems): the seat's motion interface, which records what it is sent.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace MotionSystems
{
    [StructLayout(LayoutKind.Sequential)]
    public struct FSMI_TopTablePositionLogical
    {
        public byte structSize;
        public uint mask;
        public byte state;
        public short roll;
        public short pitch;
        public short heave;
    }

    public class ForceSeatMI : IDisposable
    {
        // Every position sent, in order, and whether motion control is on; the host reads them.
        public static readonly List<FSMI_TopTablePositionLogical> Sent = new List<FSMI_TopTablePositionLogical>();
        public static bool InMotionControl { get; private set; }

        static ForceSeatMI() { Player.ResetHooks += () => { Sent.Clear(); InMotionControl = false; }; }

        public bool IsLoaded() { return true; }
        public bool BeginMotionControl() { InMotionControl = true; return true; }
        public bool EndMotionControl() { InMotionControl = false; return true; }

        public bool SendTopTablePosLog(ref FSMI_TopTablePositionLogical position)
        {
            Sent.Add(position);
            return true;
        }

        public void Dispose() { }
    }
}
