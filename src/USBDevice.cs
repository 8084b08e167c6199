/*
 * Gives named, fixed-offset views over a USB packet's byte buffer for each bootloader message.
 * These cover commands sent by USBBoot, GetData replies, the QueryDevice reply with its memory
 * region table, and the extended query reply. Each property reads or writes Bytes at a set offset
 * through USBPacket helpers. Setting properties therefore fills the buffer later passed to Write,
 * and reading them decodes a buffer filled by Read. MemoryRange and DeviceData hold the resulting
 * memory layout and contents, which USBBoot writes and compares.
 */
using System;
using System.Collections.Generic;

namespace privaLia
{
    /// <summary>
    /// Command layout: address at offsets 2 to 5, byte count at 6, and a 58-byte payload at 7 to
    /// 64. The payload ends within the 65 bytes of USBPacketSizeWithReportID. USBBoot right-aligns
    /// short payloads at the end of Data.
    /// </summary>
    public class WritePacket : USBPacket
    {
        public const byte DataLength = 58;
        public UInt32 Address
        {
            get
            {
                return ByteToInt32(2);
            }
            set
            {
                Int32ToByte(value, 2);
            }
        }
        /// <summary>
        /// Shares offset 2 with the first byte of Address. Only UnlockConfig uses it, and that
        /// command sends no address.
        /// </summary>
        public byte LockedValue
        {
            get
            {
                return Bytes[2];
            }
            set
            {
                Bytes[2] = value;
            }
        }
        /// <summary>
        /// Number of valid payload bytes, which sit at the end of Data rather than its start.
        /// </summary>
        public byte BytesPerPacket
        {
            get
            {
                return Bytes[6];
            }
            set
            {
                Bytes[6] = value;
            }
        }
        /// <summary>
        /// The setter writes the given array into offsets 7 to 64. USBBoot always passes exactly
        /// DataLength bytes.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return ByteToData(7, DataLength);
            }
            set
            {
                DataToByte(value, 7, DataLength);
            }
        }
    }

    /// <summary>
    /// Same offsets as WritePacket. Used for GetData replies, where BytesPerPacket gives the count
    /// of valid bytes at the end of Data.
    /// </summary>
    public class ReadPacket : USBPacket
    {
        public const byte DataLength = 58;
        public UInt32 Address
        {
            get
            {
                return ByteToInt32(2);
            }
            set
            {
                Int32ToByte(value, 2);
            }
        }
        public byte BytesPerPacket
        {
            get
            {
                return Bytes[6];
            }
            set
            {
                Bytes[6] = value;
            }
        }
        public byte[] Data
        {
            get
            {
                return ByteToData(7, DataLength);
            }
            set
            {
                DataToByte(value, 7, DataLength);
            }
        }

    }
    /// <summary>
    /// One entry of the QueryDevice region table. GetQuery treats Type 0xFF as the end of the
    /// table.
    /// </summary>
    public class MemoryRegion
    {
        public byte Type;
        public UInt32 Address;
        public UInt32 Size;
    }

    /// <summary>
    /// QueryDevice reply layout: packet size at 2 and family at 3. Six 9-byte region entries follow
    /// from offset 4 to 57, then a version flag at 58 and padding at 59 to 64.
    /// </summary>
    public class BootPacket : USBPacket
    {
        public byte BytesPerPacket
        {
            get
            {
                return Bytes[2];
            }
            set
            {
                Bytes[2] = value;
            }
        }
        public byte DeviceFamily
        {
            get
            {
                return Bytes[3];
            }
            set
            {
                Bytes[3] = value;
            }
        }
        public byte VersionFlag
        {
            get
            {
                return Bytes[58];
            }
            set
            {
                Bytes[58] = value;
            }
        }
        public byte[] Pad
        {
            get
            {
                return ByteToData(59, 6);
            }
            set
            {
                DataToByte(value, 59, 6);
            }
        }

        /// <summary>
        /// Each entry is a type byte, a 4-byte address and a 4-byte size. Out-of-range indices are
        /// clamped to 0..5 instead of failing. Example: index 2 reads the type at 22, the address
        /// at 23 and the size at 27.
        /// </summary>
        public MemoryRegion GetMemoryRegion(int Index)
        {
            MemoryRegion newMemoryRegion = new MemoryRegion();
            if (Index >= (int)USBBoot.BootConst.MaxDataRegions)
                Index = (int)USBBoot.BootConst.MaxDataRegions - 1;
            else if (Index < 0)
                Index = 0;
            newMemoryRegion.Type = Bytes[Index * 9 + 4];
            newMemoryRegion.Address = ByteToInt32(Index * 9 + 4 + 1);
            newMemoryRegion.Size = ByteToInt32(Index * 9 + 4 + 1 + 4);
            return newMemoryRegion;
        }
    }

    /// <summary>
    /// Extended query reply layout: bootloader and application versions at 2 and 4, signature
    /// address at 6, signature value at 10 and erase page size at 12. Fourteen config mask bytes
    /// follow at 16 to 29, then padding up to offset 64.
    /// </summary>
    public class ExtendedQueryPacket : USBPacket
    {
        public UInt16 BootloaderVersion
        {
            get
            {
                return ByteToInt16(2);
            }
            set
            {
                Int16ToByte(value, 2);
            }
        }
        public UInt16 ApplicationVersion
        {
            get
            {
                return ByteToInt16(4);
            }
            set
            {
                Int16ToByte(value, 4);
            }
        }
        public UInt32 SignatureAddress
        {
            get
            {
                return ByteToInt32(6);
            }
            set
            {
                Int32ToByte(value, 6);
            }
        }
        /// <summary>
        /// VerifyDevice expects its low byte at SignatureAddress and its high byte at the next
        /// address.
        /// </summary>
        public UInt16 SignatureValue
        {
            get
            {
                return ByteToInt16(10);
            }
            set
            {
                Int16ToByte(value, 10);
            }
        }
        /// <summary>
        /// Used to round the signature address down to a page start and as the length of the page
        /// VerifyDevice reads back.
        /// </summary>
        public UInt32 erasePageSize
        {
            get
            {
                return ByteToInt32(12);
            }
            set
            {
                Int32ToByte(value, 12);
            }
        }
        public byte Config1LMask
        {
            get
            {
                return Bytes[16];
            }
            set
            {
                Bytes[16] = value;
            }
        }
        public byte Config1HMask
        {
            get
            {
                return Bytes[17];
            }
            set
            {
                Bytes[17] = value;
            }
        }
        public byte Config2LMask
        {
            get
            {
                return Bytes[18];
            }
            set
            {
                Bytes[18] = value;
            }
        }
        public byte Config2HMask
        {
            get
            {
                return Bytes[19];
            }
            set
            {
                Bytes[19] = value;
            }
        }
        public byte Config3LMask
        {
            get
            {
                return Bytes[20];
            }
            set
            {
                Bytes[20] = value;
            }
        }
        public byte Config3HMask
        {
            get
            {
                return Bytes[21];
            }
            set
            {
                Bytes[21] = value;
            }
        }
        public byte Config4LMask
        {
            get
            {
                return Bytes[22];
            }
            set
            {
                Bytes[22] = value;
            }
        }
        public byte Config4HMask
        {
            get
            {
                return Bytes[23];
            }
            set
            {
                Bytes[23] = value;
            }
        }
        public byte Config5LMask
        {
            get
            {
                return Bytes[24];
            }
            set
            {
                Bytes[24] = value;
            }
        }
        public byte Config5HMask
        {
            get
            {
                return Bytes[25];
            }
            set
            {
                Bytes[25] = value;
            }
        }
        public byte Config6LMask
        {
            get
            {
                return Bytes[26];
            }
            set
            {
                Bytes[26] = value;
            }
        }
        public byte Config6HMask
        {
            get
            {
                return Bytes[27];
            }
            set
            {
                Bytes[27] = value;
            }
        }
        public byte Config7LMask
        {
            get
            {
                return Bytes[28];
            }
            set
            {
                Bytes[28] = value;
            }
        }
        public byte Config7HMask
        {
            get
            {
                return Bytes[29];
            }
            set
            {
                Bytes[29] = value;
            }
        }
        public byte[] Pad
        {
            get
            {
                return ByteToData(30, 35);
            }
            set
            {
                DataToByte(value, 30, 35);
            }
        }

    }

    /// <summary>
    /// A block of device memory whose End is exclusive. DataBuffer holds the bytes from Start up to
    /// End, bytes per address at a time. GetData may replace the array, while DataBufferLength
    /// keeps the length set when the range was built.
    /// </summary>
    public class MemoryRange
    {
        public byte Type;
        public UInt32 Start;
        public UInt32 End;
        public UInt32 DataBufferLength;
        public byte[] DataBuffer;
        /// <summary>
        /// Requires DataBuffer to be allocated; a null buffer throws NullReferenceException.
        /// </summary>
        public void SetAllDataTo(byte Value)
        {
            for (int Index = 0; Index < DataBuffer.Length; Index++)
                DataBuffer[Index] = Value;
        }
    }

    /// <summary>
    /// Device layout as a list of ranges, in the order GetQuery added them.
    /// </summary>
    public class DeviceData
    {
        /// <summary>
        /// Values match the region type bytes in the QueryDevice reply. EndOfTypesList is the 0xFF
        /// terminator that GetQuery checks.
        /// </summary>
        public enum MemTypes : byte
        {
            ProgramMemory = 0x01,
            EepromMemory = 0x02,
            ConfigMemory = 0x03,
            UserIDMemory = 0x04,
            EndOfTypesList = 0xFF
        };
        public List<MemoryRange> Ranges = new List<MemoryRange>();
    }


}
