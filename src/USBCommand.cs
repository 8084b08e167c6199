/*
 * Data holders for commands and version reports on the USB link. USBVersion records the kicker
 * number, name, program type, id and version. USBCommand packs a kicker number, a command type, a
 * number byte and a content payload. Both constructors take the kicker number as an int and store
 * it as a uint.
 */
using System;

namespace privaLia
{
	public class USBVersion
	{
		public uint KickerNo { get; set; }
		public string KickerName { get; set; }
		public UInt16 ProgType { get; set; }

		public UInt32 ProgID { get; set; }
		public UInt32 ProgVersion { get; set; }

		public USBVersion(int KickerNo, string kickerName, UInt16 type, UInt32 id, UInt32 version)
		{
			// The cast is unchecked by default, so a negative number wraps around; for example, -1
			// becomes 4294967295.
			this.KickerNo = (uint)KickerNo;
			this.KickerName = kickerName;
			this.ProgType = type;
			this.ProgID = id;
			this.ProgVersion = version;
		}
	}


	/// <summary>
	/// Kommando das an LannolinBoard gesendet wird.
	/// </summary>
	public class USBCommand
	{

		/// <summary>
		/// Types
		/// </summary>
		public enum TYPE : byte
		{
			TYPE_EVENT = 0,
			TYPE_TEXTTEMP = 1,
			TYPE_SETTINGS = 2,
			TYPE_SAFETY_ALL = 3,
			TYPE_SWITCH = 5,
			TYPE_MONEYTIME = 6,
			TYPE_GAMEPARAM_A = 7,
			TYPE_GAMEPARAM_B = 8,
			TYPE_SUBGAMEPARAM = 9,
			TYPE_DISPSETTING = 10,
			TYPE_TEXT = 11,
			TYPE_CUSTOMSIGN = 12,
		}

		public uint KickerNo { get; set; }
		public TYPE Type { get; set; }

		public byte Number { get; set; }

		/// <summary>
		/// The payload array is stored by reference, so later changes to the caller's array show up
		/// in the command.
		/// </summary>
		public byte[] Content { get; set; }

		public USBCommand(int KickerNo, TYPE Type, byte Number, byte[] Content)
		{
			this.KickerNo = (uint)KickerNo;
			this.Type = Type;
			this.Number = Number;
			this.Content = Content;
		}
	}
}
