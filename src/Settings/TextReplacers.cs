/*
 * Defines the catalogue of text placeholders, each a TextReplacer built from a bracketed tag and
 * an integer. The integers run from 0 to 28 without gaps. AsList returns all 29 entries in numeric
 * order, so each placeholder's number equals its index in the list.
 */
using System.Collections.Generic;

namespace privaLia.Settings
{
	/// <summary>
	/// As in SpecialChars, each instance creates its own TextReplacer objects through instance
	/// field initializers, and the public fields can be reassigned.
	/// </summary>
	public class TextReplacers
	{
		/// <summary>
		/// Number 0 and index 0 of the AsList result both belong to the [EMPTY] entry.
		/// </summary>
		public TextReplacer TEXT_NONE = new TextReplacer("[EMPTY]", 0);

		public TextReplacer TEXT_KICKER_NAME = new TextReplacer("[TABLENAME]", 1);

		public TextReplacer TEXT_KICKER_NO = new TextReplacer("[TABLENO]", 2);

		/// <summary>
		/// Player tags use 1 and 2 where the field names use A and B. The closing bracket keeps
		/// [PLAYER1] from matching inside [PLAYER1MATCHES], [PLAYER1GOALS] or [PLAYER1SERIES].
		/// </summary>
		public TextReplacer TEXT_PLAYER_A_NAME = new TextReplacer("[PLAYER1]", 3);

		public TextReplacer TEXT_PLAYER_B_NAME = new TextReplacer("[PLAYER2]", 4);

		public TextReplacer TEXT_TOTAL_TIME = new TextReplacer("[GAMETIME]", 5);

		public TextReplacer TEXT_PLAYER_A_MATCHES = new TextReplacer("[PLAYER1MATCHES]", 6);

		public TextReplacer TEXT_PLAYER_B_MATCHES = new TextReplacer("[PLAYER2MATCHES]", 7);

		public TextReplacer TEXT_CLOCK_SEC = new TextReplacer("[CLOCKSEC]", 8);

		public TextReplacer TEXT_CLOCK_MIN = new TextReplacer("[CLOCKMIN]", 9);

		public TextReplacer TEXT_CLOCK_HOUR = new TextReplacer("[CLOCKHOUR]", 10);

		public TextReplacer TEXT_CLOCK_WEEKDAY = new TextReplacer("[WEEKDAY]", 11);

		public TextReplacer TEXT_MONEY_CUR = new TextReplacer("[MONEY]", 12);

		public TextReplacer TEXT_MONEY_PRICE = new TextReplacer("[PRICE]", 13);

		public TextReplacer TEXT_PLAYER_A_GOALS = new TextReplacer("[PLAYER1GOALS]", 14);

		public TextReplacer TEXT_PLAYER_B_GOALS = new TextReplacer("[PLAYER2GOALS]", 15);

		public TextReplacer TEXT_GOALS_MAX = new TextReplacer("[MAXGOALS]", 16);

		public TextReplacer TEXT_GOALS_DIFF = new TextReplacer("[GOALDIFF]", 17);

		public TextReplacer TEXT_GOAL_1_VOLT = new TextReplacer("[GOAL1VOLT]", 18);

		public TextReplacer TEXT_GOAL_2_VOLT = new TextReplacer("[GOAL2VOLT]", 19);

		public TextReplacer TEXT_GOAL_1_WAIT = new TextReplacer("[GOAL1WAIT]", 20);

		public TextReplacer TEXT_GOAL_2_WAIT = new TextReplacer("[GOAL2WAIT]", 21);

		public TextReplacer TEXT_ERRORCODE = new TextReplacer("[ERROR]", 22);

		public TextReplacer TEXT_MONEY_DIFF = new TextReplacer("[MONEYDIFF]", 23);

		public TextReplacer TEXT_GAMEPARAM_NAME = new TextReplacer("[GAMENAME]", 24);

		public TextReplacer TEXT_GAMEPARAM_MANUAL = new TextReplacer("[GAMEMANUAL]", 25);

		public TextReplacer TEXT_PLAYER_A_SERIES = new TextReplacer("[PLAYER1SERIES]", 26);

		public TextReplacer TEXT_PLAYER_B_SERIES = new TextReplacer("[PLAYER2SERIES]", 27);

		public TextReplacer TEXT_TIME_DIFF = new TextReplacer("[TIMEDIFF]", 28);

		/// <summary>
		/// Returns a new list on each call, in numeric order, so TEXT_ERRORCODE with number 22 sits
		/// at index 22. A new entry would take 29 and belong at the end of this list.
		/// </summary>
		public List<TextReplacer> AsList()
		{
			return new List<TextReplacer>
			{
				this.TEXT_NONE,
				this.TEXT_KICKER_NAME,
				this.TEXT_KICKER_NO,
				this.TEXT_PLAYER_A_NAME,
				this.TEXT_PLAYER_B_NAME,
				this.TEXT_TOTAL_TIME,
				this.TEXT_PLAYER_A_MATCHES,
				this.TEXT_PLAYER_B_MATCHES,
				this.TEXT_CLOCK_SEC,
				this.TEXT_CLOCK_MIN,
				this.TEXT_CLOCK_HOUR,
				this.TEXT_CLOCK_WEEKDAY,
				this.TEXT_MONEY_CUR,
				this.TEXT_MONEY_PRICE,
				this.TEXT_PLAYER_A_GOALS,
				this.TEXT_PLAYER_B_GOALS,
				this.TEXT_GOALS_MAX,
				this.TEXT_GOALS_DIFF,
				this.TEXT_GOAL_1_VOLT,
				this.TEXT_GOAL_2_VOLT,
				this.TEXT_GOAL_1_WAIT,
				this.TEXT_GOAL_2_WAIT,
				this.TEXT_ERRORCODE,
				this.TEXT_MONEY_DIFF,
				this.TEXT_GAMEPARAM_NAME,
				this.TEXT_GAMEPARAM_MANUAL,
				this.TEXT_PLAYER_A_SERIES,
				this.TEXT_PLAYER_B_SERIES,
				this.TEXT_TIME_DIFF
			};
		}
	}
}
