/*
 * Static helpers that draw random teams and random match rounds, collect the players and teams
 * behind a set of matches, and count the matches still to play. GetRandomMatchRound shares state
 * with its caller through the usedMatches list: it appends each new pairing and, outside
 * round-robin mode, clears the list when pairings run out. The number of possible pairings is n
 * choose 2, computed from factorials in doubles. One RandomHelper instance serves every call.
 */
using privaLia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace privaLia.Tournament
{
	public class TournamentHelper
	{
		static RandomHelper rnd = new RandomHelper();

		/// <summary>
		/// Builds Count / minTeamSize teams by drawing players at random without putting them back,
		/// then adds the leftovers one at a time to a random team among the smallest; 7 players
		/// with size 2 give 3 pairs, one of which gets the seventh player. A minTeamSize larger
		/// than the player count yields an empty list, and 0 throws DivideByZeroException.
		/// </summary>
		public static List<Team> GetRandomTeamList(List<Player> allPlayers, int minTeamSize = 1)
		{
			var teams = new List<Team>();
			if (allPlayers == null || allPlayers.Count == 0)
				return teams;
			var playersCopy = CloneList(allPlayers);
			int teamCount = playersCopy.Count / minTeamSize;
			for (int i = 0; i < teamCount; i++)
			{
				Team team = new Team();
				for (int j = 0; j < minTeamSize; j++)
				{
					int random = rnd.RandomNumberBetween(0, playersCopy.Count - 1);
					team.AddPlayer(playersCopy[random]);
					playersCopy.Remove(playersCopy[random]);
				}

				teams.Add(team);
			}

			if (teams.Count > 0)
			{
				while (playersCopy.Count > 0)
				{
					var randomTeam = rnd.RandomNumberBetween(0, teams.Count - 1);
					// Random teams are drawn until one has the minimum size, so each leftover
					// player joins one of the smallest teams.
					if (teams[randomTeam].playerCount == teams.Min(x => x.playerCount))
					{
						teams[randomTeam].AddPlayer(
							allPlayers.First(
								x => x.Equals(playersCopy[playersCopy.Count - 1])));
						playersCopy.Remove(playersCopy[playersCopy.Count - 1]);
					}
				}

			}

			return teams;
		}

		/// <summary>
		/// Builds one round by repeatedly picking two different teams from those not yet placed,
		/// skipping pairings already in usedMatches, and removing both from the pool. With an odd
		/// team count the last team left is paired with any team from the full list, which so plays
		/// twice that round. When jederGegenJeden is true the round ends early once every pairing
		/// has been used; otherwise usedMatches is cleared and pairings start over.
		/// </summary>
		public static List<Match> GetRandomMatchRound(List<Team> teams, List<Match> usedMatches, bool jederGegenJeden)
		{
			var resultList = new List<Match>();
			if (teams == null || teams.Count < 2)
				return resultList;
			// The pool holds team clones that still reference the original Player objects, so
			// matches built from them credit results to the real players.
			var teamsLeft = CloneList(teams);
			// With 5 teams there are 10 possible pairings.
			int maxMatchCount = GetMaxPlayedMatchesListSize(teams.Count);
			while (teamsLeft.Count > 0)
			{
				if (usedMatches.Count >= maxMatchCount)
				{
					if (!jederGegenJeden)
					{
						usedMatches.Clear();
					} else
					{
						return resultList;
					}
				}
				if (usedMatches.Count > maxMatchCount)
					return resultList;
				// Checked before the random search because the do-while loop below would never end
				// if every remaining pairing was already used.
				if (!HasUnplayedCombination(teamsLeft, teams, usedMatches))
				{
					if (jederGegenJeden)
						return resultList;
					usedMatches.Clear();
				}

				Match potentialMatch;
				Team randomTeamA;
				Team randomTeamB;

				do
				{
					randomTeamA = teamsLeft[rnd.RandomNumberBetween(0, teamsLeft.Count - 1)];
					// This is the odd-count case; SwitchEquals by members keeps a team from being
					// drawn as its own opponent.
					if (teamsLeft.Count == 1 &&
					    teams.Count % 2 == 1)
					{
						do
						{
							randomTeamB = teams[rnd.RandomNumberBetween(0, teams.Count - 1)];
						} while (randomTeamA.SwitchEquals(randomTeamB));
					}
					else
					{
						do
						{
							randomTeamB = teamsLeft[rnd.RandomNumberBetween(0, teamsLeft.Count - 1)];
						} while (randomTeamA.SwitchEquals(randomTeamB));
					}

					potentialMatch = new Match(randomTeamA, randomTeamB);
				} while (IsCombinationAlreadyPlayed(potentialMatch, usedMatches));

				usedMatches.Add(potentialMatch);
				resultList.Add(potentialMatch);
				teamsLeft.Remove(randomTeamA);
				teamsLeft.Remove(randomTeamB);
			}


			return resultList;
		}

		/// <summary>
		/// Keeps the first occurrence of each player by Player.Equals, in the order the teams and
		/// their members appear.
		/// </summary>
		public static List<Player> GetAllPlayers(List<Team> teams)
		{
			var players = new List<Player>();
			foreach (var team in teams)
			{
				foreach (var player in team.players)
				{
					if (GetPlayer(players, player) == null)
						players.Add(player);
				}
			}
			return players;
		}

		private static Player GetPlayer(List<Player> list, Player player)
		{
			foreach (var item in list)
			{
				if (item.Equals(player))
					return item;
			}
			return null;
		}

		public static List<Player> GetAllPlayers(List<Match> matches)
		{
			return GetAllPlayers(GetAllTeams(matches));
		}

		public static List<Team> GetAllTeams(List<Match> matches)
		{
			var teams = new List<Team>();
			foreach (var match in matches)
			{
				// Contains uses Team.Equals, which compares list instances, so teams are merged
				// only when they are the same object or share one player list.
				if (!teams.Contains(match.teamA))
					teams.Add(match.teamA);
				if (!teams.Contains(match.teamB))
					teams.Add(match.teamB);
			}

			return teams;
		}

		/// <summary>
		/// Copies references only; both lists hold the same Player objects.
		/// </summary>
		public static List<Player> CloneList(List<Player> listToClone)
		{
			var newList = new List<Player>();
			listToClone.ForEach(item => newList.Add(item));
			return newList;
		}

		public static List<Team> CloneList(List<Team> listToClone)
		{
			var newList = new List<Team>();
			listToClone.ForEach(item => newList.Add(item.Clone()));
			return newList;
		}

		public static bool IsCombinationAlreadyPlayed(Match searchThis, List<Match> playedMatches)
		{
			if (searchThis == null || playedMatches == null || playedMatches.Count == 0)
				return false;
			foreach (var played in playedMatches)
			{
				if (played.SwitchEquals(searchThis))
					return true;
			}

			return false;
		}

		private static bool HasUnplayedCombination(List<Team> teamsLeft, List<Team> teams, List<Match> usedMatches)
		{
			var opponents = teamsLeft.Count == 1 && teams.Count % 2 == 1 ? teams : teamsLeft;
			foreach (var teamA in teamsLeft)
			{
				foreach (var teamB in opponents)
				{
					if (!teamA.SwitchEquals(teamB) && !IsCombinationAlreadyPlayed(new Match(teamA, teamB), usedMatches))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A match is ongoing when it is started or has a nonzero table and is not finished; the
		/// result is false as soon as any player of thisMatch appears in one, including thisMatch
		/// itself if it is ongoing.
		/// </summary>
		public static bool ArePlayersIdle(Match thisMatch, ObservableCollection<Match> matches)
		{
			var ongoingMatches = new List<Match>();
			foreach (var match in matches)
			{
				if (match.isStarted || match.tableId != 0)
				{
					if (!match.isFinished)
						ongoingMatches.Add(match);
				}
			}
			var ongoingPlayers = GetAllPlayers(ongoingMatches);
			var matchPlayers = GetAllPlayers(new List<Match>() { thisMatch });

			foreach (var matchPlayer in matchPlayers)
			{
				foreach (var ongoingPlayer in ongoingPlayers)
				{
					if (matchPlayer.Equals(ongoingPlayer))
						return false;
				}
			}

			return true;
		}

		#region Mathematics

		public static int GetMaxPlayedMatchesListSize(int teamsCount)
		{
			// For 4 teams this is 24 / (2 * 2) = 6, i.e. n(n-1)/2.
			return Convert.ToInt32(nUeberK(teamsCount, 2));
		}

		private static double nUeberK(double n, double k)
		{

			double fn = factorial(n);
			double fk = factorial(k);
			double fnk = factorial(n - k);
			return fn / (fk * fnk);
		}
		private static double factorial(double number)
		{
			double result = 1;
			// Values below 1 leave the result at 1, so factorial(0) is 1.
			while (number >= 1)
			{
				result *= number;
				number--;
			}
			return result;
		}

		#endregion Mathematics

		public static int CalculateMatchesToGo(ObservableCollection<Match> matches)
		{
			int count = 0;
			foreach (var match in matches)
			{
				// Postponed matches that are not finished are counted too.
				if (!match.isFinished)
					count++;

			}
			return count;
		}
	}
}
