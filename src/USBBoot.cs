// A Visual C# implementation of Microchip's HID USB
// Bootloader protocol

using System;
using System.Collections.Generic;
using System.Linq;

namespace privaLia
{
    /// <summary>
    /// Runs a device through the bootloader commands in three stages that must come in order.
    /// RefreshList queries the memory layout into devData. LoadFile builds hexData from that layout
    /// plus the hex lines in ProgramString. Update then erases, programs and verifies. LoadFile
    /// mirrors whatever ranges devData holds at that moment, so it depends on an earlier successful
    /// RefreshList. Update refuses to run until LoadFile has succeeded.
    /// </summary>
    public class USBBoot : USBDevList
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Upper bound that GetQuery applies to each region size the device reports, before the
        /// size is used for buffer lengths and End addresses.
        /// </summary>
        protected const ulong MaximumProgrammableMemorySegmentSize = 268435455UL;
        #region Enums
        /// <summary>
        /// Command codes placed in a packet's Command field, plus size limits and progress
        /// constants. MaxDataRegions is the number of region slots that GetQuery and
        /// BootPacket.GetMemoryRegion read. MaxEraseBlockSize sizes the page buffers in
        /// VerifyDevice. The PROGRESSBAR values feed SetProgress.
        /// </summary>
        public enum BootConst : uint
        {
            USBPacketSize = 64,
            USBPacketSizeWithReportID = 65,
            /// <summary>
            /// Reads the device layout in GetQuery. In SendSimpleCommand it is also sent as a
            /// follow-up whose reply shows that an erase or sign command has been answered.
            /// </summary>
            QueryDevice = 0x02,
            UnlockConfig = 0x03,
            EraseDevice = 0x04,
            ProgramDevice = 0x05,
            ProgramComplete = 0x06,
            GetData = 0x07,
            ResetDevice = 0x08,
            SignFlash = 0x09,
            QueryExtendedInfo = 0x0C,
            MaxDataRegions = 6,
            MaxEraseBlockSize = 0x2004,
            /// <summary>
            /// Divisor in SetProgress that splits the bar into three equal parts: step 1 covers 33
            /// to 66 percent and step 2 covers 66 to 100.
            /// </summary>
            PROGRESSBAR_STEP_MAX = 3,
            PROGRESSBAR_MIN = 0,
            PROGRESSBAR_MAX = 100,
        } ;
        #endregion
        #region Properties
        /// <summary>
        /// Status text for the UI. The setter raises the change notification only when the value
        /// differs, so assigning the same text again raises nothing.
        /// </summary>
        public string DataStatus
        {
            get
            {
                return dataStatus;
            }
            set
            {
                if (dataStatus != value)
                {
                    dataStatus = value;
                    NotifyPropertyChanged("DataStatus");
                }

            }
        }

        /// <summary>
        /// Flag with the same change-only notification as DataStatus.
        /// </summary>
        public bool StartUpdate
        {
            get
            {
                return startUpdate;
            }
            set
            {
                if (startUpdate != value)
                {
                    startUpdate = value;
                    NotifyPropertyChanged("StartUpdate");
                }
            }
        }

        /// <summary>
        /// Lines of the hex file that LoadFile hands to HexImporter. The setter compares list
        /// references, so assigning a different list notifies even when the contents are equal.
        /// Adding to the current list in place raises nothing.
        /// </summary>
        public List<string> ProgramString
        {
            get
            {
                return programString;
            }

            set
            {
                if (programString != value)
                {
                    programString = value;
                    NotifyPropertyChanged("ProgramString");
                }
            }
        }
        #endregion
        #region variables
        /// <summary>
        /// Layout and contents as reported by the device. GetQuery rebuilds it from scratch.
        /// VerifyDevice and BlankCheckDevice reuse its range buffers as read-back storage and
        /// overwrite them.
        /// </summary>
        private DeviceData devData = new DeviceData();
        /// <summary>
        /// Image to be written. LoadFile gives it one range per devData range before the hex
        /// import. VerifyDevice pairs hexData ranges with devData ranges by equal Start.
        /// </summary>
        private DeviceData hexData = new DeviceData();
        /// <summary>
        /// Constructed with devData passed by ref. GetQuery sets its Family, BytesPerPacket and
        /// flash sizes. Its Index selects the device that every Write and Read in this class talks
        /// to.
        /// </summary>
        private Device dev;
        /// <summary>
        /// These flags pick which memory types WriteDevice programs and VerifyDevice checks.
        /// writeConfig also makes RefreshList unlock config memory, and LoadFile clears it when the
        /// hex has no config bits.
        /// </summary>
        private bool writeFlash;
        private bool writeEeprom;
        private bool writeConfig;
        private bool eraseDuringWrite;
        /// <summary>
        /// Filled by GetQuery only when a region slot has type 0xFF. VerifyDevice takes the
        /// signature address, signature value and erase page size from it.
        /// </summary>
        private ExtendedQueryPacket extendedQueryInfo = new ExtendedQueryPacket();
        /// <summary>
        /// Reset at the start of LoadFile and set only at its successful end, so a failed import
        /// leaves Update blocked.
        /// </summary>
        private bool hexOpen;
        public string HexPath;
        private string dataStatus = "Keine HEX-Datei ausgewählt.";
        private bool startUpdate;
        private List<string> programString = new List<string>();
        #endregion

        /// <summary>
        /// Defaults to writing program memory only. EEPROM and config stay untouched unless these
        /// flags are changed.
        /// </summary>
        public USBBoot()
        {
            dev = new Device(ref devData);
            writeFlash = true;
            writeEeprom = false;
            writeConfig = false;
            eraseDuringWrite = true;
            hexOpen = false;
            ProgType = BootProgType;
            ProgID = uint.MaxValue;
            ProgVersion = uint.MaxValue;
        }

        /// <summary>
        /// Requires a successful LoadFile first. loadValues is passed by ref, so the caller sees
        /// each status text and progress value written during erase, program and verify.
        /// </summary>
        public bool Update(ref Global.LoadValues loadValues)
        {
            if (!hexOpen)
            {
                loadValues.loadMsg = "No Hex-File loaded.";
                log.Error("USB-Device programmieren - Keine Hex-File geladen");
                return false;
            }
            loadValues.loadMsg = "Program - Start";
            if (!WriteDevice(ref loadValues))
            {
                loadValues.loadMsg = "Program Device - Error";
                log.Error("USB-Device programmieren - Fehler");
                return false;
            }
            else
            {
                loadValues.loadMsg = "Program Device - OK";
                return true;
            }
        }

        /// <summary>
        /// Sends ResetDevice without reading a reply, because SendSimpleCommand waits only after
        /// erase and sign. The result is discarded.
        /// </summary>
        public void Reset()
        {
            SendSimpleCommand(BootConst.ResetDevice);
        }
        /// <summary>
        /// Always selects the first listed device. When config writing is on, config memory is
        /// unlocked before the query; LoadFile locks it again if the hex has no config bits.
        /// Returns false when no device is found or the query fails.
        /// </summary>
        public override bool RefreshList(USBCon usbCon)
        {
            base.RefreshList(usbCon);

            if (!DevicesFound)
                return false;

            // dev.Index must follow DeviceIndex because every packet call here passes dev.Index.
            DeviceIndex = 0;
            dev.Index = DeviceIndex;

            if (writeConfig)
                LockUnlockConfig(false);

            if (!GetQuery())
            {
                log.Error("USB-Boot - Fehler beim Listenupdate");
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Builds hexData as a copy of the device layout with every byte set to 0xFF, the value
        /// BlankCheckDevice treats as blank. Addresses the hex file does not mention therefore
        /// produce all-0xFF packets, which ProgramDevice does not send.
        /// </summary>
        public bool LoadFile()
        {
            HexImporter importHexData = new HexImporter();
            hexData.Ranges.Clear();
            hexOpen = false;
            for (int Index = 0; Index < devData.Ranges.Count(); Index++)
            {
                MemoryRange newRange = new MemoryRange();
                newRange.Start = devData.Ranges[Index].Start;
                newRange.End = devData.Ranges[Index].End;
                newRange.Type = devData.Ranges[Index].Type;
                newRange.DataBufferLength = devData.Ranges[Index].DataBufferLength;
                newRange.DataBuffer = new byte[newRange.DataBufferLength];
                newRange.SetAllDataTo(0xFF);
                // Config ranges start from the bytes GetQuery read from the device. Config words
                // the hex does not set therefore keep their current values instead of becoming
                // 0xFF.
                if (devData.Ranges[Index].Type == (byte)DeviceData.MemTypes.ConfigMemory)
                {
                    int numCopyBytes = Convert.ToInt32(devData.Ranges[Index].DataBufferLength);
                    if (newRange.DataBufferLength < numCopyBytes)
                        numCopyBytes = Convert.ToInt32(newRange.DataBufferLength);
                    Array.Copy(devData.Ranges[Index].DataBuffer, 0, newRange.DataBuffer, 0, numCopyBytes);
                }
                hexData.Ranges.Add(newRange);
            }
            // On failure hexOpen stays false, so Update remains blocked.
            if (!importHexData.ImportHexFile(this.programString, ref hexData, ref dev))
            {
                log.Error("USB-Boot - Fehler Importieren der Hex-Datei");
                return false;
            }

            // Config writing was requested, but the hex has no config bits and the device has
            // config memory. In that case config is locked again and writeConfig is cleared, so
            // WriteDevice and VerifyDevice leave config alone.
            if (writeConfig)
            {
                if ((!importHexData.hasConfigBits) && (dev.HasConfig()))
                {
                    LockUnlockConfig(true);
                    writeConfig = false;
                }
            }
            hexOpen = true;

            return true;
        }

        #region private Functions
        /// <summary>
        /// The full erase comes first because ProgramDevice skips all-0xFF packets and relies on
        /// erased memory already holding 0xFF. Each hexData range whose type is enabled is written
        /// with that type's address and word sizes. Verify then reads everything back. The final
        /// SetProgress(2, 100) gives (200 + 100) / 3 = 100 percent.
        /// </summary>
        private bool WriteDevice(ref Global.LoadValues loadValues)
        {
            loadValues.loadbarValMax = 100;
            loadValues.loadMsg = "Erase Device...";
            if (!SendSimpleCommand(BootConst.EraseDevice))
                return false;
            loadValues.loadMsg = "Program Device...";
            
            foreach (MemoryRange Range in hexData.Ranges)
            {
                if ((writeFlash) && (Range.Type == (byte)DeviceData.MemTypes.ProgramMemory))
                {
                    if (!ProgramDevice(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressFLASH, (byte)dev.BytesPerWordFLASH, (byte)dev.Family, Range.End, Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Programmieren des Programmspeichers");
                        return false;
                    }
                }
                else if ((writeEeprom) && (Range.Type == (byte)DeviceData.MemTypes.EepromMemory))
                {
                    if (!ProgramDevice(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressEEPROM, (byte)dev.BytesPerWordEEPROM, (byte)dev.Family, Range.End, Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Programmieren des EEPROM");
                        return false;
                    }
                }
                else if ((writeConfig) && (Range.Type == (byte)DeviceData.MemTypes.ConfigMemory))
                {
                    if (!ProgramDevice(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressConfig, (byte)dev.BytesPerWordConfig, (byte)dev.Family, Range.End, Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Programmieren des Config-Speichers");
                        return false;
                    }
                }
            }
            loadValues.loadMsg = "Verify Device...";
            if (!VerifyDevice(ref loadValues))
            {
                log.Error("USB-Boot - Fehler beim Verifizieren");
                return false;
            }
            SetProgress(0x2, 100.0, ref loadValues);
            return true;
        }

        

        /// <summary>
        /// Reads the device's self-description. The QueryDevice reply gives the family, the packet
        /// size and up to six region descriptors. Each descriptor becomes a devData range with a
        /// buffer of Size times bytes per address, filled with 0xFF. Config ranges are read from
        /// the device at once. Only PIC18 is accepted. Regions of any other type are still added,
        /// with Start and End set but no buffer.
        /// </summary>
        private bool GetQuery()
        {
            WritePacket newWritePacket = new WritePacket();
            BootPacket newBootPacket = new BootPacket();
            MemoryRange newRange;
            MemoryRegion getMemoryRegion = new MemoryRegion();
            // Local progress target, so progress from the config read here reaches no caller.
            Global.LoadValues loadValues = new Global.LoadValues();
            newWritePacket.Command = (byte)BootConst.QueryDevice;
            if (!SimpleWriteRead(dev.Index, newWritePacket, newBootPacket))
            {
                log.Error("USB-Boot - Fehler beim Einlesen der BootInfo");
                return false;
            }
            devData.Ranges.Clear();
            dev.Family = (Device.Families)newBootPacket.DeviceFamily;
            dev.BytesPerPacket = newBootPacket.BytesPerPacket;
            // Only PIC18 gets flash sizes: 2 bytes per word and 1 byte per address. Any other
            // family fails the refresh before devData gets any range.
            switch (dev.Family)
            {
                case Device.Families.PIC18:
                    dev.BytesPerWordFLASH = 2;
                    dev.BytesPerAddressFLASH = 1;
                    break;
                default:
                    log.Error("USB-Boot - Unbekannter PIC Typ");
                    return false;
            }
            for (int Index = 0; Index < (int)BootConst.MaxDataRegions; Index++)
            {
                newRange = new MemoryRange();
                getMemoryRegion = newBootPacket.GetMemoryRegion(Index);
                // Type 0xFF marks the end of the region list, and only then is the extended info
                // fetched. A reply that fills all six slots leaves extendedQueryInfo as it was.
                if (getMemoryRegion.Type == 0xFF)
                {
                    newWritePacket.Clear();
                    newWritePacket.Command = (byte)BootConst.QueryExtendedInfo;
                    if (!SimpleWriteRead(dev.Index, newWritePacket, extendedQueryInfo))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen der extended BootInfo");
                        return false;
                    }
                    break;
                }
                // Clamps the reported size before it feeds buffer lengths and End. For example, a
                // reported 0xFFFFFFFF becomes 268435455.
                if (getMemoryRegion.Size > MaximumProgrammableMemorySegmentSize)
                    getMemoryRegion.Size = (uint)MaximumProgrammableMemorySegmentSize;
                if (getMemoryRegion.Type == (byte)DeviceData.MemTypes.ProgramMemory)
                {
                    newRange.Type = (byte)DeviceData.MemTypes.ProgramMemory;
                    // Example: a program region of Size 0x8000 with 1 byte per address gets a
                    // 32768-byte buffer.
                    newRange.DataBufferLength = getMemoryRegion.Size * dev.BytesPerAddressFLASH;
                    newRange.DataBuffer = new byte[newRange.DataBufferLength];
                    newRange.SetAllDataTo(0xFF);
                }
                if (getMemoryRegion.Type == (byte)DeviceData.MemTypes.EepromMemory)
                {
                    newRange.Type = (byte)DeviceData.MemTypes.EepromMemory;
                    newRange.DataBufferLength = getMemoryRegion.Size * dev.BytesPerAddressEEPROM;
                    newRange.DataBuffer = new byte[newRange.DataBufferLength];
                    newRange.SetAllDataTo(0xFF);
                }
                if (getMemoryRegion.Type == (byte)DeviceData.MemTypes.ConfigMemory)
                {
                    newRange.Type = (byte)DeviceData.MemTypes.ConfigMemory;
                    newRange.DataBufferLength = getMemoryRegion.Size * dev.BytesPerAddressConfig;
                    newRange.DataBuffer = new byte[newRange.DataBufferLength];
                    newRange.SetAllDataTo(0xFF);
                    // The end address passed works out to Address + Size. GetData allocates its
                    // own array and assigns it to newRange.DataBuffer through ref, replacing the
                    // one just filled.
                    if (!GetData(getMemoryRegion.Address, newBootPacket.BytesPerPacket, (byte)dev.BytesPerAddressConfig, (byte)dev.BytesPerWordConfig, getMemoryRegion.Address + newRange.DataBufferLength / dev.BytesPerAddressConfig, ref newRange.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen der Config-Werte");
                        return false;
                    }
                }
                newRange.Start = getMemoryRegion.Address;
                // End is exclusive: loops elsewhere run while the address is below End.
                newRange.End = getMemoryRegion.Address + getMemoryRegion.Size;
                devData.Ranges.Add(newRange);
            }
            return true;
        }

        /// <summary>
        /// Writes Data to addresses from address up to, but not including, endAddress, in packets
        /// of at most bytesPerPacket bytes. Each payload is right-aligned in the 58-byte Data
        /// field, with the rest zero. Packets whose payload is all 0xFF are not sent. A run of
        /// written packets is closed with ProgramComplete before such a gap and at the end. Empty
        /// data, zero sizes and a start beyond the end are rejected.
        /// </summary>
        private bool ProgramDevice(uint address, byte bytesPerPacket, byte bytesPerAddress, byte bytesPerWord, byte deviceFamily, uint endAddress, byte[] Data, ref Global.LoadValues loadValues)
        {
            WritePacket newWritePacket = new WritePacket();
            byte[] toWrite = new byte[WritePacket.DataLength];
            uint numAddresses;
            uint skipRangeApplicationEraseStart;
            bool compare;
            bool bProgramming = false;
            uint copyBytes;
            BootConst command = BootConst.ProgramDevice;
            uint dataPtr = 0;
            if ((Data.Length == 0) || (bytesPerAddress == 0) || (address > endAddress) || (bytesPerWord == 0))
            {
                log.Error("USB-Boot - Inkorrekte Input-Parameter für Programmierung");
                return false;
            }
            // Trims the packet size down to whole words; for example, 58 bytes with 4-byte words
            // becomes 56.
            while ((bytesPerPacket % bytesPerWord) != 0)
                bytesPerPacket--;
            // numAddresses only scales progress. The +1 when start equals end avoids a zero
            // divisor, though the loop does not run then.
            if (endAddress - address == 0)
                numAddresses = endAddress - address + 1;
            else
                numAddresses = endAddress - address;
            while (address < endAddress)
            {
                // Example: with 1000 addresses and 250 left, step 1 is at 75, shown overall as
                // (100 + 75) / 3 = 58.
                SetProgress(1, 100 * (1 - (float)(endAddress - address) / numAddresses), ref loadValues);
                newWritePacket.Clear();
                newWritePacket.Command = (byte)BootConst.ProgramDevice;
                newWritePacket.Address = address;

                // toWrite is reused across iterations, and a short final packet fills only its
                // tail, so the leftover bytes must be cleared.
                for (int Index = 0; Index < toWrite.Length; Index++)
                    toWrite[Index] = 0x00;
                // Final short chunk: BytesPerPacket is set to the remaining address count, and
                // that many bytes are copied to the end of the payload.
                if ((endAddress - address) * (bytesPerAddress) < bytesPerPacket)
                {
                    newWritePacket.BytesPerPacket = Convert.ToByte(endAddress - address);
                    Array.Copy(Data, dataPtr, toWrite, WritePacket.DataLength - newWritePacket.BytesPerPacket, newWritePacket.BytesPerPacket);
                    // An odd-sized remainder is padded to a whole word by shifting the payload one
                    // byte left and appending 0xFF, so the pad lands after the real data. Example:
                    // with 2-byte words, 5 bytes in slots 53..57 move to 52..56, 0xFF goes to 57,
                    // and the count becomes 6.
                    while ((newWritePacket.BytesPerPacket % bytesPerWord) != 0)
                    {
                        for (int Index = 0; Index < toWrite.Length - 1; Index++)
                            toWrite[Index] = toWrite[Index + 1];
                        toWrite[toWrite.Length - 1] = 0xFF;
                        newWritePacket.BytesPerPacket++;
                    }
                    newWritePacket.Data = toWrite;
                    copyBytes = newWritePacket.BytesPerPacket;
                }
                else
                {
                    newWritePacket.BytesPerPacket = bytesPerPacket;
                    copyBytes = bytesPerPacket;
                    Array.Copy(Data, dataPtr, toWrite, WritePacket.DataLength - newWritePacket.BytesPerPacket, newWritePacket.BytesPerPacket);
                    newWritePacket.Data = toWrite;
                }
                // The payload is the last BytesPerPacket bytes of Data. If all of them are 0xFF,
                // the packet is treated as already matching erased memory.
                compare = true;
                skipRangeApplicationEraseStart = (uint)(WritePacket.DataLength - newWritePacket.BytesPerPacket);
                for (int Index = Convert.ToInt32(skipRangeApplicationEraseStart); Index < skipRangeApplicationEraseStart + newWritePacket.BytesPerPacket; Index++)
                {
                    if (newWritePacket.Data[Index] != 0xFF)
                    {
                        compare = false;
                        break;
                    }
                }
                if (!compare)
                {
                    // Non-blank data is sent as ProgramDevice and starts or continues a
                    // programming run.
                    if (!Write(dev.Index, newWritePacket.Bytes))
                    {
                        log.Error("USB-Boot - Fehler beim Schreiben eines Paketes");
                        return false;
                    }
                    bProgramming = true;
                    command = BootConst.ProgramDevice;
                }
                else if (compare & bProgramming)
                {
                    // Blank data right after a run sends a zero-length ProgramComplete, closing
                    // the run before the gap. Blank packets outside a run send nothing.
                    newWritePacket.Command = (byte)BootConst.ProgramComplete;
                    newWritePacket.BytesPerPacket = 0;
                    bProgramming = false;
                    if (!Write(dev.Index, newWritePacket.Bytes))
                    {
                        log.Error("USB-Boot - Fehler beim Überspringen eines Bereiches");
                        return false;
                    }
                    command = BootConst.ProgramComplete;
                }
                // The address advances by a full packet even after a short final chunk, which
                // overshoots endAddress and ends the loop. dataPtr advances by the bytes actually
                // copied, including any pad.
                address += (uint)bytesPerPacket / (uint)bytesPerAddress;
                dataPtr += copyBytes;

                if (address >= endAddress)
                {
                    // Closes the last run unless the last packet sent was already a
                    // ProgramComplete. If nothing was ever sent, command still holds its initial
                    // ProgramDevice, so a ProgramComplete goes out anyway.
                    if (command != BootConst.ProgramComplete)
                    {
                        newWritePacket.Clear();
                        newWritePacket.Command = (byte)BootConst.ProgramComplete;
                        newWritePacket.BytesPerPacket = 0;
                        if (!Write(dev.Index, newWritePacket.Bytes))
                        {
                            log.Error("USB-Boot - Fehler beim Schreiben von ProgramComplete");
                            return false;
                        }
                    }
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads each enabled flash and EEPROM range into its devData buffer and fails on the first
        /// byte that is not 0xFF. The read replaces the range buffers, so earlier device contents
        /// held in devData are lost.
        /// </summary>
        private bool BlankCheckDevice(ref Global.LoadValues loadValues)
        {
            foreach (MemoryRange Range in devData.Ranges)
            {
                if ((writeFlash) && (Range.Type == (byte)DeviceData.MemTypes.ProgramMemory))
                {
                    if (!GetData(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressFLASH, (byte)dev.BytesPerWordFLASH, Range.End, ref Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen des Programmspeichers für BlankCheck");
                        return false;
                    }
                    for (int Index = 0; Index < (Range.End - Range.Start) * dev.BytesPerAddressFLASH; Index++)
                        if (Range.DataBuffer[Index] != 0xFF)
                        {
                            log.Error("USB-Boot - Programmspeicher ist nicht leer");
                            return false;
                        }

                }
                else if ((writeEeprom) && (Range.Type == (byte)DeviceData.MemTypes.EepromMemory))
                {
                    if (!GetData(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressEEPROM, (byte)dev.BytesPerWordEEPROM, Range.End, ref Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen des EEPROM für BlankCheck");
                        return false;
                    }
                    for (int Index = 0; Index < (Range.End - Range.Start) * dev.BytesPerWordEEPROM; Index++)
                        if (Range.DataBuffer[Index] != 0xFF)
                        {
                            log.Error("USB-Boot - EEPROM ist nicht leer");
                            return false;
                        }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads back every enabled range into devData and compares it byte by byte with the
        /// hexData range of equal Start. A read failure or any difference fails the verify. It then
        /// sends SignFlash. For PIC18 it also checks the erase page holding the signature against
        /// the image with the signature patched in.
        /// </summary>
        private bool VerifyDevice(ref Global.LoadValues loadValues)
        {
            uint Index, dataPtr;
            uint numConfigSourceBytes, startAddress, configDataByteCounter, rangeStart;
            // Page buffers sized by MaxEraseBlockSize. pageHexData starts as 0xFF, so page bytes
            // no hex range covers are expected to read as erased. The read below replaces
            // pageDevData.
            byte[] pageDevData = new byte[(uint)BootConst.MaxEraseBlockSize];
            byte[] pageHexData = new byte[(uint)BootConst.MaxEraseBlockSize];
            for (Index = 0; Index < pageHexData.Length; Index++)
                pageHexData[Index] = 0xFF;
            foreach (MemoryRange Range in devData.Ranges)
            {
                if ((writeFlash) && (Range.Type == (byte)DeviceData.MemTypes.ProgramMemory))
                {
                    if (!GetData(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressFLASH, (byte)dev.BytesPerWordFLASH, Range.End, ref Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen des Programmspeichers für Verify");
                        return false;
                    }
                    foreach (MemoryRange checkRange in hexData.Ranges)
                    {
                        if (Range.Start == checkRange.Start)
                        {
                            for (Index = Range.Start; Index < Range.End; Index++)
                                for (UInt16 innerIndex = 0; innerIndex < dev.BytesPerAddressFLASH; innerIndex++)
                                {
                                    // Byte offset of sub-byte innerIndex at address Index. With
                                    // one byte per address it is simply Index - Range.Start.
                                    dataPtr = (Index - Range.Start) * dev.BytesPerAddressFLASH + innerIndex;
                                    if (Range.DataBuffer[dataPtr] != checkRange.DataBuffer[dataPtr])
                                    {
                                        log.Error("USB-Boot - Fehler beim Verify des Programmspeichers");
                                        return false;
                                    }
                                }
                        }
                    }
                }
                if ((writeEeprom) && (Range.Type == (byte)DeviceData.MemTypes.EepromMemory))
                {
                    if (!GetData(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressEEPROM, (byte)dev.BytesPerWordEEPROM, Range.End, ref Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen des EEPROM für Verify");
                        return false;
                    }
                    foreach (MemoryRange checkRange in hexData.Ranges)
                    {
                        if (Range.Start == checkRange.Start)
                        {
                            for (Index = Range.Start; Index < Range.End; Index++)
                                for (UInt16 innerIndex = 0; innerIndex < dev.BytesPerAddressEEPROM; innerIndex++)
                                {
                                    dataPtr = (Index - Range.Start) * dev.BytesPerAddressEEPROM + innerIndex;
                                    if (Range.DataBuffer[dataPtr] != checkRange.DataBuffer[dataPtr])
                                    {
                                        log.Error("USB-Boot - Fehler beim Verify des EEPROM");
                                        return false;
                                    }
                                }
                        }
                    }
                }
                if ((writeConfig) && (Range.Type == (byte)DeviceData.MemTypes.ConfigMemory))
                {
                    if (!GetData(Range.Start, dev.BytesPerPacket, (byte)dev.BytesPerAddressConfig, (byte)dev.BytesPerWordConfig, Range.End, ref Range.DataBuffer, ref loadValues))
                    {
                        log.Error("USB-Boot - Fehler beim Einlesen des Config-Speichers für Verify");
                        return false;
                    }
                    foreach (MemoryRange checkRange in hexData.Ranges)
                    {
                        if (Range.Start == checkRange.Start)
                        {
                            for (Index = Range.Start; Index < Range.End; Index++)
                                for (UInt16 innerIndex = 0; innerIndex < dev.BytesPerAddressConfig; innerIndex++)
                                {
                                    dataPtr = (Index - Range.Start) * dev.BytesPerAddressConfig + innerIndex;
                                    if (Range.DataBuffer[dataPtr] != checkRange.DataBuffer[dataPtr])
                                    {
                                        // On PIC18, the config range at 0x300000 accepts
                                        // differences at addresses 0x300004 and 0x300007. Here
                                        // continue moves on to the next byte of the inner loop.
                                        if ((dev.Family == Device.Families.PIC18) && (Range.Start == 0x300000))
                                        {
                                            switch (Index)
                                            {
                                                case 0x300004:
                                                case 0x300007:
                                                    continue;
                                            }
                                        }
                                        log.Error("USB-Boot - Fehler beim Verify des Config-Speichers");
                                        return false;
                                    }
                                }
                        }
                    }
                }
            }
            // SendSimpleCommand waits for the device to answer a following query after SignFlash.
            // Its result is not checked here.
            SendSimpleCommand(BootConst.SignFlash);
            if (dev.Family == Device.Families.PIC18)
            {
                // Rounds SignatureAddress down to the start of its erase page. Example: address
                // 0x1006 with a page size of 0x400 gives 0x1000, and the read covers 0x1000 up to
                // 0x1400.
                startAddress = Convert.ToUInt32(extendedQueryInfo.SignatureAddress - extendedQueryInfo.SignatureAddress % extendedQueryInfo.erasePageSize);
                if (!GetData(startAddress, dev.BytesPerPacket, (byte)dev.BytesPerAddressFLASH, (byte)dev.BytesPerWordFLASH, startAddress + extendedQueryInfo.erasePageSize, ref pageDevData, ref loadValues))
                {
                    log.Error("USB-Boot - Einlesen der ersten Erase-Page");
                    return false;
                }
                foreach (MemoryRange checkRange in hexData.Ranges)
                {
                    // Only a hex range containing the page start feeds the expected page. Its byte
                    // index is used as an address offset, which matches the one byte per address
                    // GetQuery sets for PIC18 flash.
                    if ((checkRange.Start <= startAddress) && (checkRange.End > startAddress))
                    {
                        numConfigSourceBytes = checkRange.End - checkRange.Start;
                        rangeStart = checkRange.Start;
                        configDataByteCounter = 0;
                        for (Index = 0; Index < numConfigSourceBytes; Index++)
                        {
                            if ((rangeStart + Index >= startAddress) && (rangeStart + Index < startAddress + extendedQueryInfo.erasePageSize))
                            {
                                pageHexData[configDataByteCounter] = checkRange.DataBuffer[Index];
                                // The expected page carries the signature the device should have
                                // written: the low byte at SignatureAddress and the high byte at
                                // the next address.
                                if (rangeStart + Index == extendedQueryInfo.SignatureAddress)
                                    pageHexData[configDataByteCounter] = Convert.ToByte(extendedQueryInfo.SignatureValue & 0xFF);
                                if (rangeStart + Index == extendedQueryInfo.SignatureAddress + 1)
                                    pageHexData[configDataByteCounter] = Convert.ToByte(extendedQueryInfo.SignatureValue >> 8);
                                configDataByteCounter++;
                            }
                            // Stops once a full page is collected or the buffer is full.
                            if ((configDataByteCounter >= extendedQueryInfo.erasePageSize) || (configDataByteCounter >= pageHexData.Length))
                                break;
                        }
                    }
                }
                // Any difference sends EraseDevice before failing, so a device with a mismatched
                // signature page is left erased.
                for (Index = 0; Index < extendedQueryInfo.erasePageSize; Index++)
                {
                    if (pageDevData[Index] != pageHexData[Index]) //Unfortunately, it is possible to end up in a situation where reprogramming even the same 
                    {                                             //firmware image will cause a signature check failure.  If this happens for some reason, 
                        SendSimpleCommand(BootConst.EraseDevice); //it can always be fixed by reprogramming a different firmware image and erasing 
                                                                  //the part afterwards.
                        uint wordIndex = Index - Index % 2;
                        UInt16 hChecksumVal = Convert.ToUInt16(pageHexData[wordIndex] + (pageHexData[wordIndex + 1] >> 8)); //Calculate the expected checksum 
                        UInt16 dChecksumVal = Convert.ToUInt16(pageDevData[wordIndex] + (pageDevData[wordIndex + 1] >> 8));
                        log.Error("USB-Boot - Fehler beim Re-Verify");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads addresses from address up to endAddress into a newly allocated array that replaces
        /// the caller's array through ref. The array holds numAddresses times bytesPerAddress
        /// bytes, preset to 0xFF. Each round requests at most bytesPerPacket bytes and copies the
        /// reply's right-aligned payload to the next free position.
        /// </summary>
        private bool GetData(uint address, byte bytesPerPacket, byte bytesPerAddress, byte bytesPerWord, uint endAddress, ref byte[] data, ref Global.LoadValues loadValues)
        {
            ReadPacket newReadPacket = new ReadPacket();
            WritePacket newWritePacket = new WritePacket();
            uint numAddresses = endAddress - address; //Device part view of how many addresses to read
            uint dataPtr = 0;
            // A zero-length request still gets a one-address buffer of 0xFF, and the loop does not
            // run.
            if (numAddresses == 0)
                numAddresses++;
            data = new byte[numAddresses * bytesPerAddress];
            for (int Index = 0; Index < data.Length; Index++)
                data[Index] = 0xFF;
            while (address < endAddress)
            {
                // How far into the operation are we
                SetProgress(0x02, 100 * (1 - (float)(endAddress - address) / numAddresses), ref loadValues);
                newWritePacket.Clear();
                newWritePacket.Command = (byte)BootConst.GetData;
                newWritePacket.Address = address;
                // Example: 100 addresses of 1 byte with a 56-byte packet size requests 56 bytes,
                // then 44.
                if ((endAddress - address) * bytesPerAddress < bytesPerPacket)
                    newWritePacket.BytesPerPacket = Convert.ToByte((endAddress - address) * bytesPerAddress);
                else
                    newWritePacket.BytesPerPacket = bytesPerPacket;
                if (!Write(dev.Index, newWritePacket.Bytes))
                {
                    log.Error("USB-Boot - Fehler beim Senden des Auslesebefehls");
                    return false;
                }
                newReadPacket.Clear();
                if (!Read(dev.Index, ref newReadPacket.Bytes))
                {
                    log.Error("USB-Boot - Fehler beim Einlsesn");
                    return false;
                }
                // The copy length comes from the count in the reply, while the address below
                // advances by the requested count.
                Array.Copy(newReadPacket.Data, ReadPacket.DataLength - newReadPacket.BytesPerPacket, data, dataPtr, newReadPacket.BytesPerPacket);
                dataPtr += newReadPacket.BytesPerPacket;
                address += (uint)newWritePacket.BytesPerPacket / (uint)bytesPerAddress;
            }
            return true;
        }

        /// <summary>
        /// Sends UnlockConfig with LockedValue 0 to unlock and 1 to lock. No reply is read.
        /// </summary>
        private bool LockUnlockConfig(bool lockVal)
        {
            WritePacket newWritePacket = new WritePacket();

            newWritePacket.Command = (byte)BootConst.UnlockConfig;
            if (lockVal == false)
                newWritePacket.LockedValue = 0x00;
            else
                newWritePacket.LockedValue = 0x01;
            if (!Write(dev.Index, newWritePacket.Bytes))
            {
                log.Error("USB-Boot - Fehler beim Ent-/Sperren der Config");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only ResetDevice, EraseDevice and SignFlash. For erase and sign it then sends
        /// QueryDevice and reads the reply, so the call returns only after the device has answered.
        /// A reply whose command is not QueryDevice counts as failure.
        /// </summary>
        private bool SendSimpleCommand(BootConst command)
        {
            WritePacket newWritePacket = new WritePacket();
            BootPacket newBootPacket = new BootPacket();
            if ((command != BootConst.ResetDevice) && (command != BootConst.EraseDevice) && (command != BootConst.SignFlash))
            {
                log.Error("USB-Boot - Inkorrektes Command");
                return false;
            }
            newWritePacket.Command = (byte)command;
            if (!Write(dev.Index, newWritePacket.Bytes))
            {
                log.Error("USB-Boot - Fehler beim Senden eines Commands");
                return false;
            }
            if (command == BootConst.EraseDevice || command == BootConst.SignFlash)
            {
                newWritePacket.Clear();
                newWritePacket.Command = (byte)BootConst.QueryDevice;
                if (!Write(dev.Index, newWritePacket.Bytes))
                {
                    log.Error("USB-Boot - Fehler beim Senden des Query für Abwarten");
                    return false;
                }
                if (!Read(dev.Index, ref newBootPacket.Bytes))
                {
                    log.Error("USB-Boot - Fehler beim  Auslesen des Query für Abwarten");
                    return false;
                }
                if (newBootPacket.Command != (byte)BootConst.QueryDevice)
                {
                    log.Error("USB-Boot - Inkorrektes Command");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Maps a step number and that step's percentage onto one bar split into
        /// PROGRESSBAR_STEP_MAX equal parts, clamped to 0..100. Example: step 2 at 50 percent gives
        /// (200 + 50) / 3 = 83.
        /// </summary>
        private void SetProgress(uint step, double progress, ref Global.LoadValues loadValues)
        {
            double tmpProgr = ((step * 100) + progress) / (uint)BootConst.PROGRESSBAR_STEP_MAX;
            if (tmpProgr < 0)
                tmpProgr = 0;
            if (tmpProgr > 100)
                tmpProgr = 100;
            loadValues.loadbarVal = (int)tmpProgr;
        }
        #endregion
    }



}
