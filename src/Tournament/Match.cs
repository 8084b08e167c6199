/*
 * A Match pairs two teams and keeps its table, scores, game time and start time in one
 * GameStatisticsElement, exposing them as properties that raise change notifications. StartGame
 * stamps the start time and marks the match started. UpdateScore only rewrites the stored scores.
 * EndGame stores the final scores and duration, marks the match finished and passes points and
 * goals to both teams, depending on who scored more. SwitchEquals compares matches by their
 * line-up in either order; IsProbablySameMatch compares table and team names.
 */
using privaLia.Global;
using privaLia.Settings.GameStatistics;
using System;
using System.Linq;
using System.Text;

namespace privaLia.Tournament
{
	public class Match : BasicNotifyPropertyChanged
	{
		#region properties

		private Team _teamA;
		private Team _teamB;

		public Team teamA
		{
			get => _teamA;
			set
			{
				_teamA = value;
				NotifyPropertyChanged("teamA");
			}
		}

		public Team teamB
		{
			get => _teamB;
			set
			{
				_teamB = value;
				NotifyPropertyChanged("teamB");
			}
		}

		/// <summary>
		/// tableId, the scores, gameTime and gameStart all read and write through _gameStatistics,
		/// so they need it to be non-null; the constructor creates it.
		/// </summary>
		public int tableId
		{
			get => _gameStatistics.tableId;
			set
			{
				_gameStatistics.tableId = value;
				NotifyPropertyChanged("tableId");
			}
		}

		private GameStatisticsElement _gameStatistics;
		private bool _isFinished;
		private bool _isStarted;
		private bool _isPostponed;

		public bool isFinished
		{
			get => _isFinished;
			set
			{
				_isFinished = value;
				NotifyPropertyChanged("isFinished");
			}
		}

		public bool isStarted
		{
			get => _isStarted;
			set
			{
				_isStarted = value;
				NotifyPropertyChanged("isStarted");
			}
		}


		public bool isPostponed
		{
			get => _isPostponed;
			set
			{
				_isPostponed = value;
				NotifyPropertyChanged("isPostponed");
			}
		}


		public GameStatisticsElement gameStatistics
		{
			get => _gameStatistics;
			set
			{
				_gameStatistics = value;
				NotifyPropertyChanged("gameStatistics");
			}
		}


		public int scoreA
		{
			get => _gameStatistics.scoreA;
			set
			{
				_gameStatistics.scoreA = value;
				NotifyPropertyChanged("scoreA");
			}
		}

		public int scoreB
		{
			get => _gameStatistics.scoreB;
			set
			{
				_gameStatistics.scoreB = value;
				NotifyPropertyChanged("scoreB");
			}
		}

		/// <summary>
		/// gameTimeInSec is raised too because that read-only property is read from the same
		/// statistics element.
		/// </summary>
		public TimeSpan gameTime
		{
			get => _gameStatistics.gameTime;
			set
			{
				_gameStatistics.gameTime = value;
				NotifyPropertyChanged("gameTime");
				NotifyPropertyChanged("gameTimeInSec");
			}
		}

		public int gameTimeInSec
		{
			get => _gameStatistics.gameTimeInSec;
		}

		/// <summary>
		/// isStarted is raised as well so bindings re-read it with the start time; the _isStarted
		/// field itself is not changed here.
		/// </summary>
		public DateTime gameStart
		{
			get => _gameStatistics.gameStart;
			set
			{
				_gameStatistics.gameStart = value;
				NotifyPropertyChanged("gameStart");
				NotifyPropertyChanged("isStarted");
			}
		}

		#endregion properties


		/// <summary>
		/// The team names are copied into the statistics element as strings at construction, so
		/// players added to a team later do not change these names.
		/// </summary>
		public Match(Team teamA, Team teamB)
		{
			this.teamA = teamA;
			this.teamB = teamB;
			this.gameStatistics = new GameStatisticsElement(0);
			gameStatistics.playerNameA = teamA.name;
			gameStatistics.playerNameB = teamB.name;
		}

		public void StartGame()
		{
			// Writes the statistics element directly, so only the isStarted notification is
			// raised, not gameStart.
			this.gameStatistics.gameStart = DateTime.Now;
			this.isStarted = true;
		}

		/// <summary>
		/// gameTime is in seconds and becomes a TimeSpan by adding it to gameStart and subtracting
		/// gameStart again, so 90 gives 00:01:30. Each call credits both teams, so calling it twice
		/// for one match adds the result to the standings twice.
		/// </summary>
		public void EndGame(int scoreA, int scoreB, int gameTime, int winPoints, int drawPoints, int lostPoints)
		{
			this.gameStatistics.scoreA = scoreA;
			this.gameStatistics.scoreB = scoreB;
			this.gameStatistics.gameTime = this.gameStatistics.gameStart.AddSeconds(gameTime) - this.gameStatistics.gameStart;
			this.isFinished = true;
			// Each team gets its own goals first and its opponent's second, so 3:1 gives team A a
			// win with (3, 1) and team B a loss with (1, 3). Equal scores, 0:0 included, fall
			// through to a draw.
			if (gameStatistics.scoreA > gameStatistics.scoreB)
			{
				teamA.GameWon(winPoints, gameStatistics.scoreA, gameStatistics.scoreB);
				teamB.GameLost(lostPoints, gameStatistics.scoreB, gameStatistics.scoreA);
				return;
			}
			if (_gameStatistics.scoreA < gameStatistics.scoreB)
			{
				teamA.GameLost(lostPoints, gameStatistics.scoreA, gameStatistics.scoreB);
				teamB.GameWon(winPoints, gameStatistics.scoreB, gameStatistics.scoreA);
				return;
			}
			teamA.GameDraw(drawPoints, gameStatistics.scoreA, gameStatistics.scoreB);
			teamB.GameDraw(drawPoints, gameStatistics.scoreB, gameStatistics.scoreA);
		}

		/// <summary>
		/// Only the stored scores change; no scoreA or scoreB notification is raised and no team
		/// standings are touched.
		/// </summary>
		public void UpdateScore(int scoreA, int scoreB)
		{
			this.gameStatistics.scoreA = scoreA;
			this.gameStatistics.scoreB = scoreB;
		}

		public override string ToString()
		{
			var str = new StringBuilder();
			str.Append(teamA.name);
			str.Append(" vs. ");
			str.Append(teamB.name);
			return str.ToString();
		}

		public Match Clone()
		{
			// The copy is shallow: it shares the same teams and the same statistics element, so a
			// score set on either object shows in both.
			return (Match) this.MemberwiseClone();
		}

		public bool SwitchEquals(Match otherMatch)
		{
			if (otherMatch == null)
				return false;
			// True when the same two teams meet in either order, each side being compared with
			// Team.SwitchEquals.
			return (otherMatch.teamA.SwitchEquals(teamA) && otherMatch.teamB.SwitchEquals(teamB)) ||
			       (otherMatch.teamB.SwitchEquals(teamA) && otherMatch.teamA.SwitchEquals(teamB));
		}

		public Boolean IsProbablySameMatch(int tableId, string teamA, string teamB)
		{
			// Compares table and names in the given order only; a match with A and B swapped does
			// not count as the same.
			return this.tableId == tableId && this.teamA.name == teamA && this.teamB.name == teamB;
		}
	}
}
