using KickerTable;
using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace privaLia.Tests
{
    public class USBTests
    {
        private static readonly List<string> Firmware = new List<string>
        {
            ":020000040000FA",
            ":10104000101112131415161718191A1B1C1D1E1F28",
            ":10105000A0A1A2A3A4A5A6A7A8A9AAABACADAEAF18",
            ":00000001FF",
        };

        private static USBKicker Connect(params SimulatedTable[] tables)
        {
            KickerTableList list = new KickerTableList();
            list.Tables.AddRange(tables);
            USBKicker kicker = new USBKicker();
            kicker.RefreshList(new USBCon(list));
            return kicker;
        }

        [Fact]
        public void TablesAreFoundWithTheirNumbers()
        {
            KickerTableList list = new KickerTableList();
            list.Tables.AddRange(new[] { new SimulatedTable(3), new SimulatedTable(7), new SimulatedTable(5) { BootMode = true } });
            USBKicker kicker = new USBKicker();
            USBBoot boot = new USBBoot();

            kicker.RefreshList(new USBCon(list));
            boot.RefreshList(new USBCon(list));

            Assert.Equal(new uint[] { 3, 7 }, kicker.USBHIDList.Select(entry => entry.Number));
            Assert.Equal(new uint[] { 5 }, boot.USBHIDList.Select(entry => entry.Number));
        }

        [Fact]
        public void GameValuesShowTheScore()
        {
            SimulatedTable table = new SimulatedTable(4);
            table.Goal(true);
            table.Goal(true);
            table.Goal(false);
            GameValues values = new GameValues(4, false, false);

            values.ReadSettingString(StringByteArrayConverter.ByteArrayToString(Connect(table).GameValGet(4)));

            Assert.Equal(2, values.playerAGoals);
            Assert.Equal(1, values.playerBGoals);
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            USBKicker kicker = Connect(new SimulatedTable(4));
            byte[] guest = StringByteArrayConverter.StringToByteArray("0000");
            byte[] admin = StringByteArrayConverter.StringToByteArray("4711");

            Assert.Equal(9, kicker.PasswordSet(4, 9, guest, admin));
            Assert.Equal(255, kicker.SafetySet(4, 255, guest));
            Assert.Equal(255, kicker.SafetySet(4, 9, guest));
            Assert.Equal(9, kicker.SafetySet(4, 9, admin));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void FirmwareUpdateProgramsAndVerifies(bool corruptWrites, bool expected)
        {
            KickerTableList list = new KickerTableList();
            SimulatedTable table = new SimulatedTable(4) { BootMode = true, CorruptWrites = corruptWrites };
            list.Tables.Add(table);
            USBBoot boot = new USBBoot();
            LoadValues loadValues = new LoadValues();
            Assert.True(boot.RefreshList(new USBCon(list)));

            boot.ProgramString = Firmware;
            Assert.True(boot.LoadFile());

            Assert.Equal(expected, boot.Update(ref loadValues));
            if (expected)
            {
                byte[] programmed = table.ProgramMemory.Skip(0x40).Take(32).ToArray();
                Assert.Equal(Enumerable.Range(0x10, 16).Concat(Enumerable.Range(0xA0, 16)).Select(b => (byte)b), programmed);
            }
        }

        [Fact]
        public void FirmwareWithWrongChecksumIsNotLoaded()
        {
            KickerTableList list = new KickerTableList();
            list.Tables.Add(new SimulatedTable(4) { BootMode = true });
            USBBoot boot = new USBBoot();
            LoadValues loadValues = new LoadValues();
            boot.RefreshList(new USBCon(list));

            boot.ProgramString = new List<string> { ":10104000101112131415161718191A1B1C1D1E1F29", ":00000001FF" };

            Assert.False(boot.LoadFile());
            Assert.False(boot.Update(ref loadValues));
        }
    }
}
