/*
 * Finds and talks to the table boards over HID through HidSharp. FindKickers and FindBootDevices
 * filter the device list by vendor and product id; both use vendor 0x04D8 and differ only in
 * product id. Open turns a device into a stream, and Write and Read move one
 * USBPacket.PacketLength report. On failure they log and return null or false instead of throwing.
 */
using HidSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace privaLia
{
    /// <summary>
    /// HID-Zugriff auf die Tischplatinen (Anwendung und Microchip-HID-Bootloader).
    /// </summary>
    public class USBCon
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const int KickerVendorId = 0x04D8;
        public const int KickerProductId = 0x003F;
        public const int BootVendorId = 0x04D8;
        public const int BootProductId = 0x003C;

        private readonly DeviceList deviceList;

        /// <summary>
        /// The default constructor uses the machine's local device list; the second one takes any
        /// other list.
        /// </summary>
        public USBCon() : this(DeviceList.Local)
        {
        }

        public USBCon(DeviceList deviceList)
        {
            this.deviceList = deviceList;
        }

        public List<HidDevice> FindKickers()
        {
            // Returns an empty list when no matching device is connected.
            return deviceList.GetHidDevices(KickerVendorId, KickerProductId).ToList();
        }

        public List<HidDevice> FindBootDevices()
        {
            return deviceList.GetHidDevices(BootVendorId, BootProductId).ToList();
        }

        public HidStream Open(HidDevice device)
        {
            HidStream stream;
            if (!device.TryOpen(out stream))
            {
                log.Error("USB - Gerät konnte nicht geöffnet werden: " + device.DevicePath);
                return null;
            }
            return stream;
        }

        public bool Write(HidStream stream, byte[] report)
        {
            try
            {
                // Exactly PacketLength bytes are written, so report must be at least 65 bytes
                // long. A shorter array throws, and the exception is logged and turned into false.
                stream.Write(report, 0, USBPacket.PacketLength);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("USB - Fehler beim Schreiben", ex);
                return false;
            }
        }

        public bool Read(HidStream stream, byte[] report)
        {
            try
            {
                // True as soon as any bytes arrive; the count is not checked against the full 65.
                return stream.Read(report, 0, USBPacket.PacketLength) > 0;
            }
            catch (Exception ex)
            {
                log.Error("USB - Fehler beim Lesen", ex);
                return false;
            }
        }
    }
}
