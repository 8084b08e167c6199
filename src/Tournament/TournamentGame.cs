/*
 * Holds one tournament: its fixed setup, the match schedule drawn once at construction and the
 * ranking of the players. Tables are served through AssignNextMatch, EndMatch and PostponeMatch,
 * which all take updateLock, so the match queue, tablesInUse and matchesOnTables change together.
 * The table-side part of this partial class calls them while already holding that lock, which C#
 * locks allow on the same thread. Save writes the .tmt file and, while tables are taken, the
 * memory file.
 */
using privaLia.Export;
using privaLia.Settings;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace privaLia.Tournament
{
    public partial class TournamentGame : Global.BasicNotifyPropertyChanged
    {
        private readonly object updateLock = new object();

        public string name { get; }
        public string gameName { get; }
        public ObservableCollection<int> tableIds { get; set; }
        public List<Player> players { get; }
        public int gameParamNo { get; }
        public GameParamsA gameParamsA { get; }
        public GameParamsB gameParamsB { get; }
        public int teamSize { get; }
        public int matchRounds { get; }
        public int winPoints { get; }
        public int drawPoints { get; }
        public int losePoints { get; }
        public bool isFinished { get; set; }
        public bool askToContinueIt { get; set; } = true;
        public ObservableCollection<Match> matches { get; set; }
        public ObservableCollection<int> tablesInUse { get; } = new ObservableCollection<int>();
        public ObservableCollection<Match> matchesOnTables { get; } = new ObservableCollection<Match>();
        public ObservableCollection<Player> playerTable { get; private set; }
        public ObservableCollection<SoccerTable> tables { get; private set; } = new ObservableCollection<SoccerTable>();
        public TournamentMemoryList tournamentMemoryList { get; } = new TournamentMemoryList();

        public TournamentGame(string name, List<int> tableIds, List<Player> players, string gameName, int gameParamNo,
            GameParamsA gameParamsA, GameParamsB gameParamsB, int teamSize, int matchRounds, int winPoints,
            int drawPoints, int losePoints)
        {
            this.name = name;
            this.tableIds = new ObservableCollection<int>(tableIds);
            this.players = players;
            this.gameName = gameName;
            this.gameParamNo = gameParamNo;
            this.gameParamsA = gameParamsA;
            this.gameParamsB = gameParamsB;
            this.teamSize = teamSize;
            this.matchRounds = matchRounds;
            this.winPoints = winPoints;
            this.drawPoints = drawPoints;
            this.losePoints = losePoints;
            // CreateMatches reads players, teamSize and matchRounds, so it must follow their
            // assignment; UpdatePlayerTable then gives the first ranking.
            matches = new ObservableCollection<Match>(CreateMatches());
            UpdatePlayerTable();
        }

        private string fileName => ProfileImportExport.makeValidFilename(name) + ".tmt";

        // the .tmt file; while tables play the tournament the memory file names it for a restart
        public bool Save()
        {
            // The memory list is written only once TournamentActivateAll has filled tables; the
            // return value is that of the .tmt export alone.
            tournamentMemoryList.tournamentFileName = fileName;
            if (tables.Count > 0)
                tournamentMemoryList.Save();
            return TournamentImportExport.ExportTournament(this);
        }

        private List<Match> CreateMatches()
        {
            var result = new List<Match>();
            // Shared by every round, so the helper sees the pairings already drawn.
            var usedMatches = new List<Match>();
            if (teamSize > 1)
            {
                // changing partners: new teams every round
                for (int round = 0; round < matchRounds; round++)
                    result.AddRange(TournamentHelper.GetRandomMatchRound(TournamentHelper.GetRandomTeamList(players, teamSize), usedMatches, false));
                return result;
            }

            // Single players keep one random team list for the whole tournament.
            List<Team> teams = TournamentHelper.GetRandomTeamList(players);
            // matchRounds 0 keeps asking for rounds, with the third argument true, until one comes
            // back empty; any other value gives exactly that many rounds.
            if (matchRounds == 0)
            {
                List<Match> round;
                while ((round = TournamentHelper.GetRandomMatchRound(teams, usedMatches, true)).Count > 0)
                    result.AddRange(round);
            }
            else
            {
                for (int round = 0; round < matchRounds; round++)
                    result.AddRange(TournamentHelper.GetRandomMatchRound(teams, usedMatches, false));
            }
            return result;
        }

        // gives the next match whose players are free to the table
        public Match AssignNextMatch(int tableId)
        {
            lock (updateLock)
            {
                // Matches are scanned in list order, so postponed matches, moved to the end, are
                // offered last. Null means no waiting match has all its players idle, for example
                // when every remaining match shares a player with a match still on a table.
                foreach (Match match in matches)
                {
                    if (!match.isFinished && !match.isStarted && match.tableId == 0 && TournamentHelper.ArePlayersIdle(match, matches))
                    {
                        match.tableId = tableId;
                        tablesInUse.Add(tableId);
                        matchesOnTables.Add(match);
                        return match;
                    }
                }
                return null;
            }
        }

        public void EndMatch(Match match, int scoreA, int scoreB, int gameTimeInSec)
        {
            lock (updateLock)
            {
                // EndGame receives the points for win, draw and loss; the player ranking is
                // rebuilt after it.
                match.EndGame(scoreA, scoreB, gameTimeInSec, winPoints, drawPoints, losePoints);
                matchesOnTables.Remove(match);
                // match.tableId is left as it is; only the table's entry in tablesInUse is freed.
                tablesInUse.Remove(match.tableId);
                UpdatePlayerTable();
                // Once no match is left to play the tournament is finished, and UpdateTournament
                // then starts giving the tables back.
                if (TournamentHelper.CalculateMatchesToGo(matches) == 0)
                    isFinished = true;
            }
        }

        // matchId: the match's index in matches; it leaves its table and is played after the others
        public void PostponeMatch(int matchId)
        {
            lock (updateLock)
            {
                // An index outside matches or a finished match leaves everything unchanged.
                if (matchId < 0 || matchId >= matches.Count || matches[matchId].isFinished)
                    return;
                Match match = matches[matchId];
                matchesOnTables.Remove(match);
                tablesInUse.Remove(match.tableId);
                match.tableId = 0;
                match.isStarted = false;
                match.isPostponed = true;
                // Moving changes the indexes: with five matches, postponing index 1 puts it at
                // index 4 and shifts the former indexes 2 to 4 down by one, so a matchId holds
                // only until the next postponement.
                matches.Move(matchId, matches.Count - 1);
            }
        }

        private void UpdatePlayerTable()
        {
            List<Player> ranked = players.OrderByDescending(x => x.points).ThenByDescending(x => x.goalsDiff).ThenByDescending(x => x.goals).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                Player before = i > 0 ? ranked[i - 1] : null;
                bool sameAsBefore = before != null && before.points == ranked[i].points && before.goalsDiff == ranked[i].goalsDiff && before.goals == ranked[i].goals;
                // Players equal in all three keys share the rank of the first of them and the next
                // rank skips: points 6, 4, 4, 1 with equal goal figures for the fours give ranks
                // 1, 2, 2, 4.
                ranked[i].ranking = sameAsBefore ? before.ranking : i + 1;
            }
            // A new collection is built each time and announced by hand, since the private setter
            // raises no notification itself.
            playerTable = new ObservableCollection<Player>(ranked);
            NotifyPropertyChanged("playerTable");
        }
    }
}
