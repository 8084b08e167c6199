// Stands in for the USB HID bus with the tables' controller boards (HidSharp's DeviceList.Local).
using HidSharp;
using System.Collections.Generic;
using System.Linq;

namespace KickerTable
{
    public class KickerTableList : DeviceList
    {
        public List<SimulatedTable> Tables { get; } = new List<SimulatedTable>();

        public override bool AreDriversBeingInstalled { get { return false; } }

        public override IEnumerable<Device> GetAllDevices()
        {
            return Tables.Select(table => new KickerTableDevice(table)).ToList();
        }
    }
}
