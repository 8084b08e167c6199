using System;
using System.Text;

namespace privaLia
{
    /*
     * Wire format of a table board in application mode (USBCon.KickerVendorId/KickerProductId; the USB serial
     * number string is the kicker number). Every request is one 65-byte output report and is answered by one
     * 65-byte input report with the same layout:
     *   [0] report id 0, [1] command, [2] record type, [3] record number, [4] data length n (0..60), [5..5+n) data.
     * Commands (request data -> answer data):
     *   0x10 DataGet       -                                  -> the record (type/number) as last written, n = 0 if none
     *   0x11 DataSet       record bytes                       -> the stored record
     *   0x12 GameValGet    -                                  -> 60 bytes game values (GameValues layout)
     *   0x13 DispInfoGet   -                                  -> 20 bytes: 10 bytes display A, 10 bytes display B
     *   0x14 VersionGet    -                                  -> ProgType (2), ProgID (4), ProgVersion (4), all little
     *                                                            endian, then the table name in ASCII
     *   0x15 SafetySet     level, password                    -> resulting level (1 byte): the level if the password
     *                                                            is the one of that level, else the level unchanged
     *   0x16 PasswordSet   level, password length, password, new password
     *                                                         -> resulting level (1 byte); the new password is stored
     *                                                            and the level entered only if the password is right
     */
    public class USBKicker : USBDevList
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const byte CmdDataGet = 0x10;
        private const byte CmdDataSet = 0x11;
        private const byte CmdGameValGet = 0x12;
        private const byte CmdDispInfoGet = 0x13;
        private const byte CmdVersionGet = 0x14;
        private const byte CmdSafetySet = 0x15;
        private const byte CmdPasswordSet = 0x16;
        private const int HeaderLength = 5;
        /// <summary>
        /// With 65-byte packets this is 65 - 5 = 60, the 0..60 data length of the wire format.
        /// </summary>
        private const int MaxDataLength = USBPacket.PacketLength - HeaderLength;

        public USBKicker()
        {
            // Any value other than BootProgType (2) makes RefreshList list the application boards.
            ProgType = 1;
        }

        public byte[] DataGet(USBCommand command)
        {
            return Request((int)command.KickerNo, CmdDataGet, (byte)command.Type, command.Number, null);
        }

        public void DataSet(USBCommand command)
        {
            Request((int)command.KickerNo, CmdDataSet, (byte)command.Type, command.Number, command.Content);
        }

        public byte[] GameValGet(int id)
        {
            return Request(id, CmdGameValGet, 0, 0, null);
        }

        public byte[] DispInfoGet(int id)
        {
            return Request(id, CmdDispInfoGet, 0, 0, null);
        }

        public USBVersion VersionGet(int id)
        {
            byte[] data = Request(id, CmdVersionGet, 0, 0, null);
            // The version fields fill bytes 0..9: ProgType 0..1, ProgID 2..5, ProgVersion 6..9.
            // The name begins at byte 10 and may be empty. BitConverter reads in the host's byte
            // order, which matches the little-endian wire format on little-endian machines.
            if (data == null || data.Length < 10)
                return null;
            return new USBVersion(id, Encoding.ASCII.GetString(data, 10, data.Length - 10), BitConverter.ToUInt16(data, 0),
                BitConverter.ToUInt32(data, 2), BitConverter.ToUInt32(data, 6));
        }

        public int SafetySet(int id, int level, byte[] pw)
        {
            // Data layout: level, then the password. A 4-byte password gives 5 bytes. A null
            // password sends the level alone.
            byte[] request = new byte[1 + Length(pw)];
            request[0] = (byte)level;
            Copy(pw, request, 1);
            return Level(Request(id, CmdSafetySet, 0, 0, request));
        }

        public int PasswordSet(int id, int level, byte[] pw, byte[] newPw)
        {
            // Data layout: level, length of the old password, old password, new password. With 4
            // and 4 bytes this is 10 bytes, with the new password at 6..9. Its length follows from
            // the total data length.
            byte[] request = new byte[2 + Length(pw) + Length(newPw)];
            request[0] = (byte)level;
            // Request rejects more than 60 data bytes, so a length that is actually sent always
            // fits in a byte.
            request[1] = (byte)Length(pw);
            Copy(pw, request, 2);
            Copy(newPw, request, 2 + Length(pw));
            return Level(Request(id, CmdPasswordSet, 0, 0, request));
        }

        private static int Length(byte[] data)
        {
            return data == null ? 0 : data.Length;
        }

        private static void Copy(byte[] data, byte[] target, int at)
        {
            if (data != null)
                Array.Copy(data, 0, target, at, data.Length);
        }

        private static int Level(byte[] answer)
        {
            // -1 stands for "no answer" and can never clash with a level byte, which is 0..255.
            if (answer == null || answer.Length < 1)
                return -1;
            return answer[0];
        }

        // sends one request to the table with the kicker number id; returns the answer data or null
        private byte[] Request(int id, byte command, byte type, byte number, byte[] data)
        {
            // The lock covers both the lookup and the exchange. RefreshList removes entries under
            // the same lock, so the index stays valid until the answer is read.
            lock (this)
            {
                int index = USBHIDList.FindIndex(entry => entry.Number == (uint)id);
                if (index < 0)
                {
                    log.Error("USB - Tisch nicht gefunden: " + id);
                    return null;
                }
                // Overlong data is rejected before anything is sent, so the table never sees a
                // truncated record.
                if (Length(data) > MaxDataLength)
                {
                    log.Error("USB - Datensatz zu lang: " + Length(data));
                    return null;
                }
                USBPacket request = new USBPacket();
                USBPacket answer = new USBPacket();
                request.Command = command;
                request.Bytes[2] = type;
                request.Bytes[3] = number;
                request.Bytes[4] = (byte)Length(data);
                Copy(data, request.Bytes, HeaderLength);
                // The answer must repeat the command and give a length of at most 60. That keeps 5
                // + n within the 65-byte packet.
                if (!SimpleWriteRead(index, request, answer) || answer.Command != command || answer.Bytes[4] > MaxDataLength)
                {
                    log.Error("USB - Keine gültige Antwort von Tisch " + id + " auf Kommando " + command);
                    return null;
                }
                return answer.ByteToData(HeaderLength, answer.Bytes[4]);
            }
        }
    }
}
