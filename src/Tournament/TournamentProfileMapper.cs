/*
 * Converts a TournamentGame to a Profile of named properties and back. Players and matches are
 * stored as positional value lists, so the order the *ToProperty writers add values must match the
 * indexes the GetProp...ByIndex readers use. On loading, players are restored before matches
 * because each match names its players by id and is rebuilt by looking them up in the restored
 * list. Tournament settings are stored as single named properties, and the two game parameter sets
 * as setting strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using privaLia.Export;
using privaLia.Global;
using privaLia.Settings;
using privaLia.Settings.GameStatistics;

namespace privaLia.Tournament {
	public class TournamentProfileMapper
		{
			/// <summary>
			/// Index layout: 0 finished, 1 started, 2 postponed, 3 table, 4 start time, 5 game
			/// seconds, 6 and 7 scores, 8 team A size, 9 and 10 team A player ids, 11 and 12 team B
			/// player ids; 0 in a second-player slot means there is no second player.
			/// </summary>
			private static Property MatchToProperty (Match match) {
      Property property = new Property ("match");
      property.AddValue (match.isFinished);
      property.AddValue (match.isStarted);
      property.AddValue (match.isPostponed);
      property.AddValue (match.tableId);
      // Matches with isStarted false store a default DateTime and zeros, so their saved scores are
      // always 0.
      if (match.isStarted)
      {
					property.AddValue (match.gameStart);
					property.AddValue (match.gameTimeInSec);
					property.AddValue (match.scoreA);
					property.AddValue (match.scoreB);
				}
      else
      {
					property.AddValue (new System.DateTime ());
					property.AddValue (0);
					property.AddValue (0);
					property.AddValue (0);
				}
      // Writes at most two player ids per team; a team without players throws here because index 0
      // is read.
      property.AddValue (match.teamA.players.Count);
      property.AddValue (match.teamA.players [0].id);
      if (match.teamA.players.Count > 1)
				property.AddValue (match.teamA.players [1].id);
      else
				property.AddValue (0);
      property.AddValue (match.teamB.players [0].id);
      if (match.teamB.players.Count > 1)
				property.AddValue (match.teamB.players [1].id);
      else
				property.AddValue (0);
      return property;
    }

    /// <summary>
    /// Each match gets new Team objects built from the shared player list, so matches that shared a
    /// team before saving hold separate Team instances after loading. An id missing from the list
    /// adds a null player, since FirstOrDefault returns null.
    /// </summary>
    private static Match PropertyToMatch (Property prop, List<Player> players, bool importStartedMatchesStatus = false) {
      if (prop == null || prop.name != "match")
				return null;
      var isFinished = prop.GetPropBoolByIndex (0);
      var isStarted = prop.GetPropBoolByIndex (1);
      var isPostponed = prop.GetPropBoolByIndex (2);
      var tableId = prop.GetPropIntByIndex (3);
      var gameStart = prop.GetPropDateTimeByIndex (4);
      var gameTimeInSec = prop.GetPropIntByIndex (5);
      var scoreA = prop.GetPropIntByIndex (6);
      var scoreB = prop.GetPropIntByIndex (7);
      var teamAPlayerCount = prop.GetPropIntByIndex (8);
      var teamA_Player1 = prop.GetPropIntByIndex (9);
      var teamA_Player2 = prop.GetPropIntByIndex (10);
      var teamB_Player1 = prop.GetPropIntByIndex (11);
      var teamB_Player2 = prop.GetPropIntByIndex (12);

      Team teamA = new Team ();
      var firstPlayerA = players.FirstOrDefault (x => x.id == teamA_Player1);
      teamA.AddPlayer (firstPlayerA);
      // An id of 0 is read as no second player, so a player with id 0 is never restored as a
      // second member.
      if (teamA_Player2 != 0) {
				var secondPlayerA = players.FirstOrDefault (x => x.id == teamA_Player2);
				teamA.AddPlayer (secondPlayerA);
			}

      Team teamB = new Team ();
      var firstPlayerB = players.FirstOrDefault (x => x.id == teamB_Player1);
      teamB.AddPlayer (firstPlayerB);
      if (teamB_Player2 != 0) {
				var secondPlayerB = players.FirstOrDefault (x => x.id == teamB_Player2);
				teamB.AddPlayer (secondPlayerB);
			}
      var item = new Match (teamA, teamB);
      item.isFinished = isFinished;
      // Unless asked, started status is not restored and the match loads as not started, because
      // the constructor leaves isStarted false.
      if (importStartedMatchesStatus)
      	item.isStarted = isStarted;
      item.isPostponed = isPostponed;
      item.tableId = tableId;
      // UpdateScore only stores the scores, so loading does not credit teams again; standings come
      // from the saved player counters.
      if (isFinished || item.isStarted) {
				item.gameStart = gameStart;
				item.UpdateScore (scoreA, scoreB);
			}
      return item;
    }

    /// <summary>
    /// Index layout: 0 id, 1 name, 2 short name, 3 colour hex, 4 to 6 win, draw and loss counts, 7
    /// and 8 goals for and against, 9 points; ranking is not stored.
    /// </summary>
    private static Property PlayerToProperty (Player player) {
      Property property = new Property ("player");
      property.AddValue (player.id);
      property.AddValue (player.name);
      property.AddValue (player.shortName);
      property.AddValue (player.colorHEX);
      property.AddValue (player.winCount);
      property.AddValue (player.drawCount);
      property.AddValue (player.loseCount);
      property.AddValue (player.goals);
      property.AddValue (player.goalsOpponent);
      property.AddValue (player.points);

      return property;
    }

    private static Player PropertyToPlayer (Property prop) {
      if (prop == null || prop.name != "player")
				return null;
      var id = prop.GetPropIntByIndex (0);
      var name = prop.GetPropStringByIndex (1);
      var shortName = prop.GetPropStringByIndex (2);
      var colorHex = prop.GetPropStringByIndex (3);
      var winCount = prop.GetPropIntByIndex (4);
      var drawCount = prop.GetPropIntByIndex (5);
      var loseCount = prop.GetPropIntByIndex (6);
      var goals = prop.GetPropIntByIndex (7);
      var goalsOpponent = prop.GetPropIntByIndex (8);
      var points = prop.GetPropIntByIndex (9);

      return new Player (id, name, shortName, colorHex, winCount, drawCount, loseCount, goals, goalsOpponent, points);
    }

    /// <summary>
    /// Returns null for a null profile; otherwise it reads the settings, table ids, players and
    /// then matches, and wraps the matches in an ObservableCollection.
    /// </summary>
    public static TournamentGame ProfileToTournament (Profile profile, bool importStartedMatchesStatus = false) {
      if (profile == null)
				return null;

      string name = profile.getPropertyValue ("name");
      string gameName = profile.getPropertyValue ("gameName");

      int matchRounds = profile.getPropertyIntValue ("matchRounds");
      int teamSize = profile.getPropertyIntValue ("teamSize");
      int winPoints = profile.getPropertyIntValue ("winPoints");
      int drawPoints = profile.getPropertyIntValue ("drawPoints");
      int losePoints = profile.getPropertyIntValue ("losePoints");
      int gameParamNo = profile.getPropertyIntValue ("gameParamNo");
      bool isFinished = profile.getPropertyBoolValue ("isFinished", false);
      bool askToContinueIt = profile.getPropertyBoolValue ("askToContinueIt", true);

      GameParamsA gameParamsA = new GameParamsA (profile.getPropertyValue ("gameParamsA"), false);
      GameParamsB gameParamsB = new GameParamsB (profile.getPropertyValue ("gameParamsB"), false);

      Property tableIdsProp = profile.getProperty ("tableIds");
      List<int> tableIds = new List<int> ();
      if (tableIdsProp != null)
      {
				foreach (string el in tableIdsProp.propValues)
				{
					// Each stored table id is converted with Convert.ToInt32, which throws
					// FormatException on non-numeric text.
					tableIds.Add (System.Convert.ToInt32 (el));
				}
			}

      // Built before the matches because PropertyToMatch resolves match players by id from this
      // list.
      List<Property> playerProperties = profile.getPropertyList ("player");
      var players = new List<Player> ();
      foreach (var prop in playerProperties) {
				players.Add (PropertyToPlayer (prop));
			}

      List<Property> matchProperties = profile.getPropertyList ("match");
      var matches = new List<Match> ();
      foreach (var prop in matchProperties) {
				matches.Add (PropertyToMatch (prop, players, importStartedMatchesStatus));
			}

      return new TournamentGame (name, tableIds, players, gameName, gameParamNo, gameParamsA, gameParamsB, teamSize, matchRounds, winPoints, drawPoints, losePoints) {
				matches = new ObservableCollection<Match> (matches),
				isFinished = isFinished,
				askToContinueIt = askToContinueIt
			};
    }

    public static Profile TournamentToProfile (TournamentGame tournament) {
      // Each key written here must match the name ProfileToTournament reads back.
      Profile profile = new Profile (tournament.name);

      profile.addProperty ("name", tournament.name);
      profile.addProperty ("gameName", tournament.gameName);
      profile.addProperty ("matchRounds", tournament.matchRounds);
      profile.addProperty ("teamSize", tournament.teamSize);
      profile.addProperty ("winPoints", tournament.winPoints);
      profile.addProperty ("drawPoints", tournament.drawPoints);
      profile.addProperty ("losePoints", tournament.losePoints);
      // The table ids are copied into a new list before being stored.
      Property tableIdProp = new Property ("tableIds", new List<int> (tournament.tableIds));
      profile.addProperty (tableIdProp);
      profile.addProperty ("gameParamNo", tournament.gameParamNo);
      profile.addProperty ("isFinished", tournament.isFinished);
      profile.addProperty ("askToContinueIt", tournament.askToContinueIt);
      profile.addProperty ("gameParamsA", tournament.gameParamsA.BuildSettingString ());
      profile.addProperty ("gameParamsB", tournament.gameParamsB.BuildSettingString ());

      foreach (var player in tournament.players) {
				profile.addProperty (PlayerToProperty (player));
			}

      foreach (var match in tournament.matches) {
				profile.addProperty (MatchToProperty (match));
			}
      return profile;
    }
		}
	}
