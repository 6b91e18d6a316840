// Stand-in for the maker's IOModule dll and for the BLE module behind it, neither of which can be
// had here: CIO holds the module's state itself, and BLEProtocol reads and writes that state.
using System;
using System.Collections.Generic;

namespace LANNOTRA
{
    /// <summary>The link to a BLE module; with no module attached, it holds the module's state.</summary>
    public class CIO
    {
        public String MasterMac = String.Empty;
        public Int16 MasterRSSI;
        public String DeviceMac = String.Empty;

        // The device's applied settings.
        public Int16 EnableStatus;
        public String Password = String.Empty;
        public Int16 DeviceNum;
        public Int16 GroupNum;
        public Int16 RFPower;

        // Settings written since the last UpdateBLE_Config, waiting to be applied.
        internal readonly List<Action> Pending = new List<Action>();
    }

    /// <summary>Record of one command sent to the module.</summary>
    public class CmdDebug
    {
        private readonly String command;

        public CmdDebug(String command)
        {
            this.command = command;
        }
    }

    /// <summary>The module's commands; each returns 0 for success, else a non-zero status.</summary>
    public static class BLEProtocol
    {
        private const Int16 Refused = 1;

        public static Int16 GetBLE_Master_MAC(CIO io, ref CmdDebug dlog, ref String mac) { mac = io.MasterMac; return 0; }

        public static Int16 GetBLE_RSSI(CIO io, ref CmdDebug dlog, ref Int16 rssi) { rssi = io.MasterRSSI; return 0; }

        public static Int16 GetBLE_Device_MAC(CIO io, ref CmdDebug dlog, ref String mac) { mac = io.DeviceMac; return 0; }

        public static Int16 GetBLE_EnableStatus(CIO io, ref CmdDebug dlog, ref Int16 status) { status = io.EnableStatus; return 0; }

        public static Int16 GetBLE_Password(CIO io, ref CmdDebug dlog, ref String password) { password = io.Password; return 0; }

        public static Int16 GetBLE_Device_Num(CIO io, ref CmdDebug dlog, ref Int16 num) { num = io.DeviceNum; return 0; }

        public static Int16 GetBLE_Group_Num(CIO io, ref CmdDebug dlog, ref Int16 num) { num = io.GroupNum; return 0; }

        public static Int16 GetBLE_FR_Power(CIO io, ref CmdDebug dlog, ref Int16 power) { power = io.RFPower; return 0; }

        public static Int16 SetBLE_EnableStatus(CIO io, ref CmdDebug dlog, Int16 status)
        {
            return Write(io, status == 0 || status == 1, () => io.EnableStatus = status);
        }

        public static Int16 SetBLE_Device_Password(CIO io, ref CmdDebug dlog, String password)
        {
            return Write(io, password != null && password.Length <= 6, () => io.Password = password);
        }

        public static Int16 SetBLE_Device_Num(CIO io, ref CmdDebug dlog, Int16 num)
        {
            return Write(io, num >= 0 && num <= 999, () => io.DeviceNum = num);
        }

        public static Int16 SetBLE_Group_Num(CIO io, ref CmdDebug dlog, Int16 num)
        {
            return Write(io, num >= 0 && num <= 999, () => io.GroupNum = num);
        }

        public static Int16 SetBLE_FR_Power(CIO io, ref CmdDebug dlog, Int16 power)
        {
            return Write(io, power >= 0 && power <= 8, () => io.RFPower = power);
        }

        /// <summary>Applies the settings written since the last apply; the others keep their values.</summary>
        public static Int16 UpdateBLE_Config(CIO io, ref CmdDebug dlog)
        {
            foreach (Action apply in io.Pending)
                apply();
            io.Pending.Clear();
            return 0;
        }

        // Keeps a valid setting waiting for UpdateBLE_Config; refuses an invalid one.
        private static Int16 Write(CIO io, bool valid, Action apply)
        {
            if (!valid)
                return Refused;
            io.Pending.Add(apply);
            return 0;
        }
    }
}
