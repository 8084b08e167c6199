/*
 * Holds a device's family and byte layout values, and answers from the memory ranges of the given
 * device data whether the device has configuration memory.
 */
namespace privaLia
{
    public class Device
    {
        public enum Families : byte
        {
            PIC18 = 0x01,
        }

        public int Index;
        public Families Family;
        public byte BytesPerPacket;
        /// <summary>
        /// Each byte count starts at 1, one byte per word or address, until it is set otherwise.
        /// </summary>
        public uint BytesPerWordFLASH = 1;
        public uint BytesPerAddressFLASH = 1;
        public uint BytesPerWordEEPROM = 1;
        public uint BytesPerAddressEEPROM = 1;
        public uint BytesPerWordConfig = 1;
        public uint BytesPerAddressConfig = 1;

        private DeviceData deviceData;

        public Device(ref DeviceData data)
        {
            deviceData = data;
        }

        public bool HasConfig()
        {
            foreach (MemoryRange range in deviceData.Ranges)
            {
                if (range.Type == (byte)DeviceData.MemTypes.ConfigMemory)
                    return true;
            }
            return false;
        }
    }
}
