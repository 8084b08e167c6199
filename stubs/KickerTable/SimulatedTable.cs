// Stands in for a table's controller board: application mode as described at the top of privaLia's USBKicker,
// boot mode as Microchip's HID bootloader (PIC18) that USBBoot talks to.
using System;
using System.Collections.Generic;
using System.Text;

namespace KickerTable
{
    public class SimulatedTable
    {
        public const uint ProgramStart = 0x1000;
        public const uint ProgramEnd = 0x1400;
        public const uint SignatureAddress = 0x1006;
        public const ushort SignatureValue = 0x600D;
        public const uint ErasePageSize = 64;
        private const byte BytesPerPacket = 56;

        public uint Number { get; }
        public bool BootMode { get; set; }
        public bool CorruptWrites { get; set; }
        public string Name { get; set; } = "LannolinBoard";
        public ushort ProgType { get; set; } = 1;
        public uint ProgID { get; set; } = 100000001;
        public uint ProgVersion { get; set; } = 30000;
        public byte[] GameValues { get; } = new byte[60];
        public byte[] DispInfo { get; } = new byte[20];
        public int Level { get; private set; } = 255;
        public byte[] ProgramMemory { get; } = new byte[ProgramEnd - ProgramStart];

        private readonly Dictionary<int, byte[]> records = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> passwords = new Dictionary<int, byte[]>();

        public SimulatedTable(uint number)
        {
            Number = number;
            for (int i = 0; i < ProgramMemory.Length; i++)
                ProgramMemory[i] = 0xFF;
        }

        public void Goal(bool teamA)
        {
            GameValues[teamA ? 0 : 1]++;
        }

        public byte[] Handle(byte[] report)
        {
            return BootMode ? HandleBoot(report) : HandleApplication(report);
        }

        private byte[] HandleApplication(byte[] report)
        {
            byte command = report[1];
            int key = report[2] << 8 | report[3];
            byte[] data = new byte[Math.Min((int)report[4], 60)];
            Array.Copy(report, 5, data, 0, data.Length);
            byte[] answer;
            switch (command)
            {
                case 0x10:
                    records.TryGetValue(key, out answer);
                    answer = answer ?? new byte[0];
                    break;
                case 0x11:
                    records[key] = data;
                    answer = data;
                    break;
                case 0x12:
                    answer = GameValues;
                    break;
                case 0x13:
                    answer = DispInfo;
                    break;
                case 0x14:
                    answer = new byte[10 + Name.Length];
                    BitConverter.GetBytes(ProgType).CopyTo(answer, 0);
                    BitConverter.GetBytes(ProgID).CopyTo(answer, 2);
                    BitConverter.GetBytes(ProgVersion).CopyTo(answer, 6);
                    Encoding.ASCII.GetBytes(Name).CopyTo(answer, 10);
                    break;
                case 0x15:
                    if (data.Length >= 1 && PasswordRight(data[0], Slice(data, 1, data.Length - 1)))
                        Level = data[0];
                    answer = new[] { (byte)Level };
                    break;
                case 0x16:
                    if (data.Length >= 2 && data.Length >= 2 + data[1] && PasswordRight(data[0], Slice(data, 2, data[1])))
                    {
                        passwords[data[0]] = Slice(data, 2 + data[1], data.Length - 2 - data[1]);
                        Level = data[0];
                    }
                    answer = new[] { (byte)Level };
                    break;
                default:
                    return null;
            }
            byte[] result = new byte[65];
            Array.Copy(report, 0, result, 0, 4);
            result[4] = (byte)answer.Length;
            Array.Copy(answer, 0, result, 5, answer.Length);
            return result;
        }

        // a level without its own password has "0000"
        private bool PasswordRight(int level, byte[] password)
        {
            byte[] stored;
            if (!passwords.TryGetValue(level, out stored))
                stored = new byte[2];
            return Convert.ToBase64String(stored) == Convert.ToBase64String(password);
        }

        private static byte[] Slice(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, start, part, 0, length);
            return part;
        }

        private byte[] HandleBoot(byte[] report)
        {
            byte[] answer = new byte[65];
            answer[1] = report[1];
            uint address = BitConverter.ToUInt32(report, 2);
            int count = report[6];
            switch (report[1])
            {
                case 0x02: // QueryDevice: one program memory region, the rest end of list
                    answer[2] = BytesPerPacket;
                    answer[3] = 0x01;
                    for (int i = 0; i < 6; i++)
                        answer[4 + i * 9] = 0xFF;
                    answer[4] = 0x01;
                    BitConverter.GetBytes(ProgramStart).CopyTo(answer, 5);
                    BitConverter.GetBytes(ProgramEnd - ProgramStart).CopyTo(answer, 9);
                    return answer;
                case 0x0C: // QueryExtendedInfo
                    BitConverter.GetBytes(SignatureAddress).CopyTo(answer, 6);
                    BitConverter.GetBytes(SignatureValue).CopyTo(answer, 10);
                    BitConverter.GetBytes(ErasePageSize).CopyTo(answer, 12);
                    return answer;
                case 0x04: // EraseDevice
                    for (int i = 0; i < ProgramMemory.Length; i++)
                        ProgramMemory[i] = 0xFF;
                    return null;
                case 0x05: // ProgramDevice: data right-aligned in [7..64]
                    for (int i = 0; i < count; i++)
                    {
                        byte value = report[65 - count + i];
                        // CorruptWrites exists only in this simulation: it flips the lowest bit of
                        // every programmed byte, so reading the memory back gives data that
                        // differs from what was sent.
                        if (CorruptWrites)
                            value ^= 0x01;
                        Store(address + (uint)i, value);
                    }
                    return null;
                case 0x06: // ProgramComplete
                    return null;
                case 0x07: // GetData: data right-aligned in [7..64]
                    Array.Copy(report, 2, answer, 2, 5);
                    for (int i = 0; i < count; i++)
                        answer[65 - count + i] = Load(address + (uint)i);
                    return answer;
                case 0x09: // SignFlash
                    Store(SignatureAddress, SignatureValue & 0xFF);
                    Store(SignatureAddress + 1, SignatureValue >> 8);
                    return null;
                case 0x08: // ResetDevice: starts the application
                    // Only the mode flag changes here, so the same device object at once reports
                    // the application's product ID and name. A real reset instead drops the board
                    // off USB and enumerates it again.
                    BootMode = false;
                    return null;
                default:
                    return null;
            }
        }

        private void Store(uint address, int value)
        {
            if (address >= ProgramStart && address < ProgramEnd)
                ProgramMemory[address - ProgramStart] = (byte)value;
        }

        private byte Load(uint address)
        {
            if (address >= ProgramStart && address < ProgramEnd)
                return ProgramMemory[address - ProgramStart];
            return 0xFF;
        }
    }
}
