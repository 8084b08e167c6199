/*
 * A Team is a list of players whose name, colour and standings are all derived from those players
 * on each read. Results recorded on a team are passed on to every member, so a two-player team
 * credits the same points and goals to both, and the team totals add the members up. SwitchEquals
 * compares teams by their members in any order and is what matches use to recognise a repeated
 * pairing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using privaLia.Converter;
using privaLia.Global;
using privaLia.Utils;

namespace privaLia.Tournament
{
	public class Team
	{
		private List<Player> _players = new List<Player>();

		#region properties

		public string name
		{
			get
			{
				// Several players give their short names joined by '+' and cut to 15 characters,
				// so "AB" and "CD" give "AB+CD"; one player gives the full name cut the same way,
				// and an empty team is shown as "Team".
				if (playerCount > 1)
				{
					StringBuilder sb = new StringBuilder();
					foreach (var player in _players)
					{
						if (sb.Length != 0)
							sb.Append('+');
						sb.Append(player.shortName);

					}

					return StringConverter.LimitString(sb.ToString(), 15);
				}

				if (playerCount == 1)
				{
					return StringConverter.LimitString(_players[0].name,15);
				}
				return "Team";
			}
		}

		public List<Player> players
		{
			get => _players;
		}

		public ColorHSV color
		{
			get
			{

				// Several players average their HSV colours; an empty team gets a default colour.
				if (playerCount > 1)
				{
					List<ColorHSV> colors = new List<ColorHSV>();
					_players.ForEach(x => colors.Add(x.colorHSV));
					return ColorUtils.GetAverageColor(colors);
				}

				if (playerCount == 1)
				{
					return _players[0].colorHSV;
				}

				return new ColorHSV();
			}
		}

		public int points
		{
			// Each member was credited with the full result, so a two-player team that won once
			// for 3 points reports 6 here; the other totals below add up the same way.
			get => _players.Sum(x => x.points);
		}

		public int winCount
		{
			get => _players.Sum(x => x.winCount);
		}
		public int loseCount
		{
			get => _players.Sum(x => x.loseCount);
		}
		public int drawCount
		{
			get => _players.Sum(x => x.drawCount);
		}

		public int gamesPlayed
		{
			// Sums each member's games, so a two-player team that played 4 matches reports 8.
			get => _players.Sum(x => x.gamesPlayed);
		}

		public int playerCount
		{
			get => _players.Count;
		}
		#endregion properties

		public Team()
		{
		}

		public void AddPlayer(Player newPlayer)
		{
			_players.Add(newPlayer);
		}

		public void GameWon(int points, int goals, int goalsOpponent)
		{
			// The same points and goals go to every member of the team.
			_players.ForEach(x => x.GameWon(points, goals, goalsOpponent));
		}

		public void GameLost(int points, int goals, int goalsOpponent)
		{
			_players.ForEach(x => x.GameLost(points, goals, goalsOpponent));
		}

		public void GameDraw(int points, int goals, int goalsOpponent)
		{
			_players.ForEach(x => x.GameDraw(points, goals, goalsOpponent));
		}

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
			var that = obj as Team;
			// List<Player> does not override Equals, so this compares list instances: two teams
			// are equal only when they share the same player list, and a clone does not equal its
			// original.
			return that != null &&
			       EqualityComparer<List<Player>>.Default.Equals(this._players, that._players) &&
			       this.playerCount == that.playerCount
			       ;
		}

		public Team Clone()
		{
			// The clone gets its own list holding the same Player objects, so adding a player to
			// the clone leaves the original's list alone, while results recorded on either reach
			// the shared players.
			Team clone = (Team)this.MemberwiseClone();
			clone._players = new List<Player>(_players);
			return clone;
		}

		public Boolean SwitchEquals(Team otherTeam)
		{
			if (otherTeam == null)
				return false;
			// One-player teams compare their single player; two-player teams match when the same
			// two players appear in either order. Teams of different sizes, or of three or more
			// players, always give false.
			if (this.playerCount == 1 && otherTeam.playerCount == 1)
				return otherTeam.players[0].Equals(this.players[0]);
			return this.playerCount == 2 && otherTeam.playerCount == 2 &&
			       ((otherTeam.players[0].Equals(this.players[0]) &&
			         otherTeam.players[1].Equals(this.players[1])) ||
			        (otherTeam.players[1].Equals(this.players[0]) &&
			         otherTeam.players[0].Equals(this.players[1])));
		}

		public override int GetHashCode()
		{
			// Mixes in derived standings as well as name and colour, so the value changes as
			// results are recorded.
			var hashCode = 1553787860;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name);
			hashCode = hashCode * -1521134295 + EqualityComparer<List<Player>>.Default.GetHashCode(players);
			hashCode = hashCode * -1521134295 + EqualityComparer<ColorHSV>.Default.GetHashCode(color);
			hashCode = hashCode * -1521134295 + points.GetHashCode();
			hashCode = hashCode * -1521134295 + winCount.GetHashCode();
			hashCode = hashCode * -1521134295 + loseCount.GetHashCode();
			hashCode = hashCode * -1521134295 + drawCount.GetHashCode();
			hashCode = hashCode * -1521134295 + gamesPlayed.GetHashCode();
			hashCode = hashCode * -1521134295 + playerCount.GetHashCode();
			return hashCode;
		}
	}
}
