/*
 * Runs the USB device lists against simulated tables that stand in for real hardware. Connect puts
 * the simulated tables into a KickerTableList, wraps that list in a USBCon and refreshes a
 * USBKicker or USBBoot list, which then answers the calls made in each test. The tests cover how
 * tables are found and kept across refreshes, settings and game values read back over USB,
 * password levels, and programming and checking firmware with the boot loader.
 */
using KickerTable;
using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace privaLia.Tests
{
    public class USBTests
    {
        /// <summary>
        /// Intel HEX lines for the boot loader. The test below expects their data to come out in
        /// program memory from offset 0x40 as the runs 0x10–0x1F and 0xA0–0xAF.
        /// </summary>
        private static readonly List<string> Firmware = new List<string>
        {
            ":020000040000FA",
            ":10104000101112131415161718191A1B1C1D1E1F28",
            ":10105000A0A1A2A3A4A5A6A7A8A9AAABACADAEAF18",
            ":00000001FF",
        };

        /// <summary>
        /// Generic, so the caller gets back the same USBKicker or USBBoot it passed in, refreshed,
        /// without a cast.
        /// </summary>
        private static T Connect<T>(T devList, params SimulatedTable[] tables) where T : USBDevList
        {
            KickerTableList list = new KickerTableList();
            list.Tables.AddRange(tables);
            devList.RefreshList(new USBCon(list));
            return devList;
        }

        [Fact]
        public void TablesAreFoundWithTheirNumbers()
        {
            // The same three tables go into both lists, and only the one in boot mode belongs to
            // the boot list.
            SimulatedTable[] tables = { new SimulatedTable(3), new SimulatedTable(7), new SimulatedTable(5) { BootMode = true } };

            USBKicker kicker = Connect(new USBKicker(), tables);
            USBBoot boot = Connect(new USBBoot(), tables);

            // The kicker list leaves out the boot-mode table, and the other tables stay in the
            // order they were added.
            Assert.Equal(new uint[] { 3, 7 }, kicker.USBHIDList.Select(entry => entry.Number));
            Assert.Equal(new uint[] { 5 }, boot.USBHIDList.Select(entry => entry.Number));
        }

        [Fact]
        public void RefreshKeepsTheConnectionOfATableStillConnected()
        {
            KickerTableList list = new KickerTableList();
            list.Tables.AddRange(new[] { new SimulatedTable(3), new SimulatedTable(7) });
            USBKicker kicker = new USBKicker();
            USBCon usbCon = new USBCon(list);
            kicker.RefreshList(usbCon);
            // Index 1 is table 7, since the list follows the order in which the tables were added.
            USBHIDDevice kept = kicker.USBHIDList[1];

            list.Tables.RemoveAt(0);
            kicker.RefreshList(usbCon);

            // After table 3 is unplugged, the refresh must keep the existing device object for
            // table 7 and not build a new one.
            Assert.Same(kept, Assert.Single(kicker.USBHIDList));
            Assert.NotNull(kicker.GameValGet(7));
        }

        [Fact]
        public void RequestsReachTheirTableWhileAnotherIsUnpluggedAndPluggedIn()
        {
            KickerTableList list = new KickerTableList();
            SimulatedTable other = new SimulatedTable(3);
            SimulatedTable table = new SimulatedTable(7);
            // With one goal for side A, byte 0 of table 7's game values should be 1, so any other
            // answer shows the request reached the wrong table.
            table.Goal(true);
            list.Tables.AddRange(new[] { other, table });
            USBKicker kicker = new USBKicker();
            USBCon usbCon = new USBCon(list);
            kicker.RefreshList(usbCon);
            int wrong = 0;

            Task requests = Task.Run(() =>
            {
                // A null answer also counts as wrong. Only this task writes the counter, and it is
                // read only after Wait.
                for (int i = 0; i < 300000; i++)
                    if (kicker.GameValGet(7)?[0] != 1)
                        wrong++;
            });
            // While the requests run, table 3 is unplugged and plugged in again over and over,
            // with a refresh after each step.
            while (!requests.IsCompleted)
            {
                list.Tables.Remove(other);
                kicker.RefreshList(usbCon);
                list.Tables.Add(other);
                kicker.RefreshList(usbCon);
            }

            requests.Wait();
            Assert.Equal(0, wrong);
        }

        [Fact]
        public void Settings1WrittenToTheTableIsReadBack()
        {
            USBKicker kicker = Connect(new USBKicker(), new SimulatedTable(4));
            // The table that writes is marked imported and the one that reads is marked connected,
            // and each gets its own GlobalSettings.
            SoccerTable written = new SoccerTable(4, new GlobalSettings(), SoccerTable.CONNECTION_STAT.IMPORTED);
            // Starts from a fixed setting string, so that only the three fields set below differ
            // from a known state.
            written.settings1.ReadSettingString("AA" + new string('0', 110));
            written.settings1.goalsMax = 7;
            written.settings1.moneyPrice = 150;
            written.settings1.language = 2;
            SoccerTable read = new SoccerTable(4, new GlobalSettings(), SoccerTable.CONNECTION_STAT.CONNECTED);

            // The settings block is sent to table 4 as block 1 of the settings type. The read
            // request below carries no payload, and its byte answer is turned into a string and
            // parsed again.
            kicker.DataSet(new USBCommand(4, USBCommand.TYPE.TYPE_SETTINGS, 1, written.settings1.BuildSettingByteArray()));
            read.settings1.ReadSettingString(StringByteArrayConverter.ByteArrayToString(kicker.DataGet(new USBCommand(4, USBCommand.TYPE.TYPE_SETTINGS, 1, null))));

            Assert.Equal(written.settings1.BuildSettingString(), read.settings1.BuildSettingString());
            Assert.Equal(7, read.settings1.goalsMax);
            Assert.Equal(150, read.settings1.moneyPrice);
            Assert.Equal(2, read.settings1.language);
        }

        [Fact]
        public void GameValuesShowTheScore()
        {
            SimulatedTable table = new SimulatedTable(4);
            // Two goals for side A and one for side B, as the asserts below check.
            table.Goal(true);
            table.Goal(true);
            table.Goal(false);
            GameValues values = new GameValues(4, false, false);

            values.ReadSettingString(StringByteArrayConverter.ByteArrayToString(Connect(new USBKicker(), table).GameValGet(4)));

            Assert.Equal(2, values.playerAGoals);
            Assert.Equal(1, values.playerBGoals);
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            USBKicker kicker = Connect(new USBKicker(), new SimulatedTable(4));
            byte[] guest = StringByteArrayConverter.StringToByteArray("0000");
            byte[] admin = StringByteArrayConverter.StringToByteArray("4711");

            // PasswordSet is given both the guest and the admin password, and the level 9 it asks
            // for comes back.
            Assert.Equal(9, kicker.PasswordSet(4, 9, guest, admin));
            Assert.Equal(255, kicker.SafetySet(4, 255, guest));
            // With the guest password, a request for level 9 is answered with 255, the same value
            // as an explicit request for 255, while the admin password does get 9.
            Assert.Equal(255, kicker.SafetySet(4, 9, guest));
            Assert.Equal(9, kicker.SafetySet(4, 9, admin));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void FirmwareUpdateProgramsAndVerifies(bool corruptWrites, bool expected)
        {
            // CorruptWrites makes the simulated table store wrong bytes, so the check after
            // programming has to fail.
            SimulatedTable table = new SimulatedTable(4) { BootMode = true, CorruptWrites = corruptWrites };
            USBBoot boot = Connect(new USBBoot(), table);
            LoadValues loadValues = new LoadValues();

            boot.ProgramString = Firmware;
            // LoadFile parses ProgramString, and it must succeed before Update can program
            // anything.
            Assert.True(boot.LoadFile());

            Assert.Equal(expected, boot.Update(ref loadValues));
            if (expected)
            {
                // 32 bytes from offset 0x40, the place the two data records were expected to land.
                byte[] programmed = table.ProgramMemory.Skip(0x40).Take(32).ToArray();
                Assert.Equal(Enumerable.Range(0x10, 16).Concat(Enumerable.Range(0xA0, 16)).Select(b => (byte)b), programmed);
            }
        }

        [Fact]
        public void FirmwareWithWrongChecksumIsNotLoaded()
        {
            USBBoot boot = Connect(new USBBoot(), new SimulatedTable(4) { BootMode = true });
            LoadValues loadValues = new LoadValues();

            // The first line differs from the second Firmware line only in its last byte, the
            // checksum, so the whole file is refused.
            boot.ProgramString = new List<string> { ":10104000101112131415161718191A1B1C1D1E1F29", ":00000001FF" };

            Assert.False(boot.LoadFile());
            // With nothing loaded, Update must fail as well.
            Assert.False(boot.Update(ref loadValues));
        }
    }
}
