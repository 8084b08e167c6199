// Stands in for one table controller board as a HID device (HidSharp's HidDevice).
using HidSharp;

namespace KickerTable
{
    public class KickerTableDevice : HidDevice
    {
        private readonly SimulatedTable table;

        public KickerTableDevice(SimulatedTable table)
        {
            this.table = table;
        }

        public override string DevicePath { get { return "kicker/" + table.Number; } }
        public override int VendorID { get { return 0x04D8; } }
        public override int ProductID { get { return table.BootMode ? 0x003C : 0x003F; } }
        public override int ReleaseNumberBcd { get { return 0x0100; } }
        public override int GetMaxInputReportLength() { return 65; }
        public override int GetMaxOutputReportLength() { return 65; }
        public override int GetMaxFeatureReportLength() { return 0; }
        public override string GetFileSystemName() { return DevicePath; }
        public override string GetManufacturer(GetStringFlags flags) { return "Lannolin"; }
        public override string GetProductName(GetStringFlags flags) { return table.BootMode ? "HID Bootloader" : "LannolinBoard"; }
        public override string GetSerialNumber(GetStringFlags flags) { return table.Number.ToString(); }

        /// <summary>
        /// The open configuration is ignored in this stub, so options such as exclusive access have
        /// no effect, unlike HidSharp's own devices.
        /// </summary>
        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            return new KickerTableStream(this, table);
        }
    }
}
