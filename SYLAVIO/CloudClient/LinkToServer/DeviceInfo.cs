using System;
using System.Reflection;
using ProtoBuf;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.CloudClient.LinkToServer
{
    /// <summary>
    /// What the device is, in wire form: its identity, program version, the controller's range and
    /// the modules and features it has. The member numbers are the wire contract.
    /// </summary>
    [ProtoContract]
    public class DeviceInfo
    {
        [ProtoMember(1, IsRequired = true)]
        public string DeviceID { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public string DeviceType { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public string SoftwareVersion { get; set; }
        /// <summary>
        /// The controller's range, in the unit given by Unit.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public double LRV { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public double URV { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public int Unit { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public bool ElectricEnable { get; set; }
        [ProtoMember(8, IsRequired = true)]
        public bool HARTEnable { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public bool TASKEnable { get; set; }

        /// <summary>
        /// Reads the device's present values.
        /// </summary>
        public void InitialData()
        {
            DeviceID = DRADETOHost.SerialNumber;
            DeviceType = LinkProfile.DeviceType;
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            SoftwareVersion = program.GetName().Version.ToString();
            LRV = Controller.Entity.LRV;
            URV = Controller.Entity.URV;
            Unit = Controller.Entity.Unit.Id;
            ElectricEnable = DRADETOHost.ElectricEnable;
            HARTEnable = DRADETOHost.HARTEnable;
            TASKEnable = DRADETOHost.TASKEnable;
        }
    }
}
