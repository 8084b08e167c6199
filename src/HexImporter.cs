/*
 * Reads Intel HEX text lines into the memory ranges of a device. ImportHexFile checks each
 * non-empty line through ParseLine and keeps the current extended base address from address
 * records. It passes every data byte, with its full byte address, to StoreByte, which writes it
 * into each program, EEPROM or config range that covers it. hasConfigBits is reset at each import
 * and set once a byte lands in config memory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace privaLia
{
    /// <summary>
    /// Liest die Intel-HEX-Zeilen einer Firmware-Datei in die Speicherbereiche des Geräts.
    /// </summary>
    public class HexImporter
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const byte RecordData = 0x00;
        private const byte RecordEndOfFile = 0x01;
        private const byte RecordExtendedSegmentAddress = 0x02;
        private const byte RecordExtendedLinearAddress = 0x04;

        public bool hasConfigBits;

        /// <summary>
        /// Returns false on null input or on the first invalid line, and bytes already stored stay
        /// in place. Returns true at the end-of-file record or after the last line. Record types
        /// other than the four constants are skipped.
        /// </summary>
        public bool ImportHexFile(List<string> lines, ref DeviceData hexData, ref Device dev)
        {
            uint extendedAddress = 0;
            hasConfigBits = false;
            if (lines == null)
                return false;
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                    continue;
                byte[] record = ParseLine(line);
                if (record == null)
                {
                    log.Error("Hex-Datei - Ungültige Zeile: " + line);
                    return false;
                }
                byte count = record[0];
                uint address = (uint)((record[1] << 8) | record[2]);
                switch (record[3])
                {
                    case RecordData:
                        for (uint i = 0; i < count; i++)
                            StoreByte(extendedAddress + address + i, record[4 + i], hexData, dev);
                        break;
                    case RecordEndOfFile:
                        return true;
                    case RecordExtendedSegmentAddress:
                        // Segment address: the 16-bit value times 16, so 0x1000 gives base
                        // 0x10000.
                        extendedAddress = (uint)((record[4] << 8) | record[5]) << 4;
                        break;
                    case RecordExtendedLinearAddress:
                        // Linear address: the 16-bit value becomes the upper half, so 0x0030 gives
                        // base 0x300000.
                        extendedAddress = (uint)((record[4] << 8) | record[5]) << 16;
                        break;
                }
            }
            return true;
        }

        // ":" + Anzahl + Adresse (2) + Typ + Daten + Prüfsumme; null wenn Zeile oder Prüfsumme falsch
        private static byte[] ParseLine(string line)
        {
            // At least 11 characters are needed: the colon plus count, two address bytes, type and
            // checksum at two hex digits each. An odd total length means an even number of hex
            // digits.
            if (!line.StartsWith(":") || line.Length < 11 || (line.Length - 1) % 2 != 0)
                return null;
            byte[] record = new byte[(line.Length - 1) / 2];
            byte sum = 0;
            for (int i = 0; i < record.Length; i++)
            {
                if (!byte.TryParse(line.Substring(1 + i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out record[i]))
                    return null;
                sum += record[i];
            }
            // In a valid record, all bytes including the checksum add up to 0 in a byte. The
            // length must also be the count byte plus the 5 fixed bytes, so count 0x02 needs 7
            // bytes, which is 15 characters.
            if (sum != 0 || record.Length != record[0] + 5)
                return null;
            // Extended address records must carry exactly two data bytes, because the address
            // cases read positions 4 and 5.
            if ((record[3] == RecordExtendedSegmentAddress || record[3] == RecordExtendedLinearAddress) && record[0] != 2)
                return null;
            return record;
        }

        private void StoreByte(uint byteAddress, byte value, DeviceData hexData, Device dev)
        {
            foreach (MemoryRange range in hexData.Ranges)
            {
                uint bytesPerAddress;
                if (range.Type == (byte)DeviceData.MemTypes.ProgramMemory)
                    bytesPerAddress = dev.BytesPerAddressFLASH;
                else if (range.Type == (byte)DeviceData.MemTypes.EepromMemory)
                    bytesPerAddress = dev.BytesPerAddressEEPROM;
                else if (range.Type == (byte)DeviceData.MemTypes.ConfigMemory)
                    bytesPerAddress = dev.BytesPerAddressConfig;
                else
                    continue;
                // Example with two bytes per address: byte address 0x1003 is device address 0x801
                // at offset 1. The index is then (0x801 - Start) * 2 + 1, and it is skipped if it
                // lies past the buffer.
                uint deviceAddress = byteAddress / bytesPerAddress;
                if (deviceAddress < range.Start || deviceAddress >= range.End)
                    continue;
                uint index = (deviceAddress - range.Start) * bytesPerAddress + byteAddress % bytesPerAddress;
                if (index >= range.DataBuffer.Length)
                    continue;
                range.DataBuffer[index] = value;
                if (range.Type == (byte)DeviceData.MemTypes.ConfigMemory)
                    hasConfigBits = true;
            }
        }
    }
}
