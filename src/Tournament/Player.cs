/*
 * A Player holds an identity (id, name, short name, colour) and running standings: points, win,
 * draw and loss counts, and goals for and against. The colour is stored only as HSV; the RGB and
 * hex properties convert on every read and write. GameWon, GameDraw and GameLost each add one
 * result to the totals, and ClearPoints resets them. Equality and hashing use only the identity
 * fields, so a player whose standings changed still equals an earlier copy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using privaLia.Converter;
using privaLia.Global;

namespace privaLia.Tournament
{
	public class Player
	{
		int _id;
		string _name;
		string _shortName;
		/// <summary>
		/// Starts as a default HSV value, so the parameterless constructor still leaves a colour to
		/// read.
		/// </summary>
		private ColorHSV _color = new ColorHSV();
		int _points;
		int _winCount;
		int _loseCount;
		int _drawCount;
		int _goals;
		int _goalsOpponent;
		int _ranking;

		#region properties

		/// <summary>
		/// There is no setter; only the constructors assign the id.
		/// </summary>
		public int id
		{
			get => _id;
		}
		public string name
		{
			get => _name;
			set
			{
				_name = value;
			}
		}
		public string shortName
		{
			get => _shortName;
			set
			{
				_shortName = value;
			}
		}

		public string nameAndShortName
		{
			// A name of "North" with short name "N" gives "North (N)".
			get => name + " (" + shortName + ")";
		}

		/// <summary>
		/// Each read converts the stored HSV value to RGB, and each write converts the given RGB
		/// value to HSV before storing it.
		/// </summary>
		public ColorRGB colorRGB
		{
			get => RgbHsvConverter.HSVToRGB(_color);
			set
			{
				_color = RgbHsvConverter.RGBToHSV(value);
			}
		}

		public ColorHSV colorHSV
		{
			get => _color;
			set
			{
				_color = value;
			}
		}

		public string colorHEX
		{
			get => HexToColorConverter.convertToHexString(_color);
			set
			{
				_color = HexToColorConverter.convertToColorHSV(value);
			}
		}

		public int points
		{
			get => _points;
		}
		public int goals
		{
			get => _goals;
		}

		public int goalsOpponent
		{
			get => _goalsOpponent;
		}
		/// <summary>
		/// With 7 goals and 4 against this is 3, and goalsDiffStr below shows "7:4".
		/// </summary>
		public int goalsDiff
		{
			get => _goals - _goalsOpponent;
		}

		public int ranking
		{
			get => _ranking;
			set
			{
				_ranking = value;
			}
		}

		public string goalsDiffStr { get => _goals.ToString() + ":" + _goalsOpponent.ToString(); }

		public int winCount
		{
			get => _winCount;
		}
		public int drawCount
		{
			get => _drawCount;
		}
		public int loseCount
		{
			get => _loseCount;
		}

		/// <summary>
		/// Derived from the three result counters rather than stored separately.
		/// </summary>
		public int gamesPlayed
		{
			get => winCount + drawCount + loseCount;
		}
		#endregion properties

		public Player (int id, string name, string shortName, ColorRGB color)
		{
			this._id = id;
			this._name = name;
			this._shortName = shortName;
			this.colorRGB = color;
		}

		public Player (int id, string name, string shortName, ColorHSV color)
		{
			this._id = id;
			this._name = name;
			this._shortName = shortName;
			this._color = color;
		}

		public Player ()
		{
		}

		/// <summary>
		/// Restores a saved player with its counters set directly; ranking stays at its default of
		/// 0.
		/// </summary>
		public Player(int id, string name, string shortName, string colorHex, int winCount,
			int drawCount, int loseCount, int goals, int goalsOpponent, int points)
		{
			this._name = name;
			this._shortName = shortName;
			this.colorHEX = colorHex;
			this._id = id;
			this._winCount = winCount;
			this._drawCount = drawCount;
			this._loseCount = loseCount;
			this._goals = goals;
			this._goalsOpponent = goalsOpponent;
			this._points = points;
		}
		/// <summary>
		/// Points are added as given and the matching counter rises by one; GameWon(3, 2, 1) on a
		/// fresh player gives 3 points, 2 goals, 1 against and winCount 1.
		/// </summary>
		public void GameWon(int points, int goals, int goalsOpponent)
		{
			_points += points;
			_goals += goals;
			_goalsOpponent += goalsOpponent;
			_winCount++;
		}

		public void GameDraw(int points, int goals, int goalsOpponent)
		{
			_points += points;
			_goals += goals;
			_goalsOpponent += goalsOpponent;
			_drawCount++;
		}

		public void GameLost(int points, int goals, int goalsOpponent)
		{
			_points += points;
			_goals += goals;
			_goalsOpponent += goalsOpponent;
			_loseCount++;
		}

		/// <summary>
		/// Resets only standings; id, names, colour and ranking stay.
		/// </summary>
		public void ClearPoints()
		{
			this._points = 0;
			this._winCount = 0;
			this._drawCount = 0;
			this._loseCount = 0;
			this._goals = 0;
			this._goalsOpponent = 0;
		}

		/// <summary>
		/// Builds "name games (wins/draws/losses) points" followed by the translated word, e.g.
		/// "North 5 (3/1/1) 10 " and then that word.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(this.name);
			sb.Append(' ');
			sb.Append(this.gamesPlayed);
			sb.Append(" (");
			sb.Append(this.winCount);
			sb.Append('/');
			sb.Append(this.drawCount);
			sb.Append('/');
			sb.Append(this.loseCount);
			sb.Append(") ");
			sb.Append(this.points);
			sb.Append(' ');
			sb.Append(Translator.Get("points"));
			return sb.ToString();
		}

		public override bool Equals(Object obj)
		{
			// Compares id, name, short name and colour only; points, counters and ranking are
			// ignored, so lookups by Equals still find a player whose results changed.
			var that = obj as Player;
			return that != null &&
			       this._name == that._name &&
			       this._id == that._id &&
			       this._shortName == that._shortName &&
						 EqualityComparer<ColorHSV>.Default.Equals(this._color, that._color)
				;
		}

		public Player Clone()
		{
			// The counter fields are copied by value, so results recorded on the clone do not
			// reach the original.
			return (Player) this.MemberwiseClone();
		}

		public override int GetHashCode()
		{
			// Combines the same four fields that Equals compares, so equal players get equal hash
			// codes.
			var hashCode = 1524491784;
			hashCode = hashCode * -1521134295 + _id.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_shortName);
			hashCode = hashCode * -1521134295 + EqualityComparer<ColorHSV>.Default.GetHashCode(_color);
			return hashCode;
		}
	}
}
