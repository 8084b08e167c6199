/*
 * Keeps an open HID stream for each connected table board of one kind, searched as bootloader
 * boards when ProgType is BootProgType and as application boards otherwise. RefreshList compares
 * the found devices with the list by DevicePath: vanished boards are disposed and removed, new
 * ones are opened and numbered from their serial, and boards still present keep their stream.
 * Write and Read address a board by its list index, and SimpleWriteRead holds the list lock across
 * a write and its reply.
 */
using HidSharp;
using System;
using System.Collections.Generic;

namespace privaLia
{
    public class USBHIDDevice
    {
        /// <summary>
        /// Taken from the USB serial number: "00123" gives 123, and a missing or non-numeric serial
        /// gives 0.
        /// </summary>
        public uint Number { get; set; }
        public HidDevice Device { get; set; }
        public HidStream Stream { get; set; }
    }

    /// <summary>
    /// Liste der angeschlossenen Tischplatinen einer Art (ProgType 2 = Bootloader, sonst Anwendung).
    /// </summary>
    public class USBDevList : Global.BasicNotifyPropertyChanged
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const ushort BootProgType = 2;

        private USBCon usbCon;

        public List<USBHIDDevice> USBHIDList { get; } = new List<USBHIDDevice>();
        public bool DevicesFound { get { return USBHIDList.Count > 0; } }
        public int DeviceIndex { get; set; }
        public ushort ProgType { get; set; }
        public uint ProgID { get; set; }
        public uint ProgVersion { get; set; }

        public virtual bool RefreshList(USBCon usbCon)
        {
            this.usbCon = usbCon;
            List<HidDevice> devices = ProgType == BootProgType ? usbCon.FindBootDevices() : usbCon.FindKickers();
            // boards still connected keep their open stream (the table timer is using it)
            lock (this)
            {
                // FindAll returns a separate list, so entries can be removed from USBHIDList
                // inside this loop.
                foreach (USBHIDDevice entry in USBHIDList.FindAll(entry => !devices.Exists(device => device.DevicePath == entry.Device.DevicePath)))
                {
                    entry.Stream.Dispose();
                    USBHIDList.Remove(entry);
                }
            }
            foreach (HidDevice device in devices)
            {
                if (USBHIDList.Exists(entry => entry.Device.DevicePath == device.DevicePath))
                    continue;
                HidStream stream = usbCon.Open(device);
                // A board that cannot be opened is not listed and is tried again at the next
                // refresh.
                if (stream == null)
                    continue;
                uint number;
                string serial = null;
                try
                {
                    serial = device.GetSerialNumber();
                }
                catch (Exception ex)
                {
                    log.Debug("USB - Keine Seriennummer: " + device.DevicePath, ex);
                }
                uint.TryParse(serial, out number);
                lock (this)
                    USBHIDList.Add(new USBHIDDevice { Number = number, Device = device, Stream = stream });
            }
            NotifyPropertyChanged("USBHIDList");
            return DevicesFound;
        }

        public bool Write(int index, byte[] buffer)
        {
            if (index < 0 || index >= USBHIDList.Count)
                return false;
            return usbCon.Write(USBHIDList[index].Stream, buffer);
        }

        public bool Read(int index, ref byte[] buffer)
        {
            if (index < 0 || index >= USBHIDList.Count)
                return false;
            return usbCon.Read(USBHIDList[index].Stream, buffer);
        }

        public bool SimpleWriteRead(int index, USBPacket writePacket, USBPacket readPacket)
        {
            lock (this)
            {
                // Read runs only when Write succeeded, and the lock keeps RefreshList or another
                // SimpleWriteRead from using the list between the request and its reply.
                return Write(index, writePacket.Bytes) && Read(index, ref readPacket.Bytes);
            }
        }
    }
}
