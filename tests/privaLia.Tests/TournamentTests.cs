/*
 * Checks the tournament code against files in a fresh temporary folder. The constructor points the
 * static tournament and history folders at that folder and Dispose points them back, so saves,
 * imports and CSV exports all land there. The tests cover how team lists and match rounds are
 * drawn, how points and ranking follow from ended matches, how matches are postponed, how games
 * and table memory are saved and loaded back, and how the CSV exports are laid out.
 */
using privaLia.Converter;
using privaLia.Export;
using privaLia.Settings;
using privaLia.Settings.GameStatistics;
using privaLia.Tournament;
using privaLia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using Xunit;

namespace privaLia.Tests
{
    public class TournamentTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, and it ends with a separator so that file names can be
        /// appended with plain string concatenation.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the folder as it was
        /// before the constructor overrides it.
        /// </summary>
        private readonly string oldFolder = FolderHelper.TOURNAMENT_FOLDER;
        private readonly string oldHistoryFolder = FolderHelper.HISTORY_FOLDER;

        public TournamentTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "tournament-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            FolderHelper.TOURNAMENT_FOLDER = folder;
            FolderHelper.HISTORY_FOLDER = folder;
        }

        public void Dispose()
        {
            FolderHelper.TOURNAMENT_FOLDER = oldFolder;
            FolderHelper.HISTORY_FOLDER = oldHistoryFolder;
            // Deleted recursively because tests leave .tmt, .tmm and CSV files behind.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Ids run from 1001 upward (three players give 1001, 1002 and 1003), and the tests below
        /// rely on these ids to tell players apart.
        /// </summary>
        private static List<Player> Players(int count)
        {
            return Enumerable.Range(1, count).Select(i => new Player(1000 + i, "Player " + i, "P" + i, new ColorHSV())).ToList();
        }

        /// <summary>
        /// Flattens both teams of every match in the round; fewer distinct ids than ids means one
        /// player sits in two matches or on both sides of one match.
        /// </summary>
        private static void AssertNoPlayerTwice(List<Match> round)
        {
            var ids = round.SelectMany(m => m.teamA.players.Concat(m.teamB.players)).Select(p => p.id).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }

        [Theory]
        [InlineData(6)]
        [InlineData(16)]
        public void RoundRobinGivesEveryPairingOnce(int count)
        {
            // The team list is drawn at random, so thirty runs are made to catch orders that only
            // fail now and then.
            for (int run = 0; run < 30; run++)
            {
                List<Team> teams = TournamentHelper.GetRandomTeamList(Players(count));
                var usedMatches = new List<Match>();
                var pairings = new List<string>();
                List<Match> round;
                // Rounds are drawn until an empty one comes back, and usedMatches carries over
                // from round to round.
                while ((round = TournamentHelper.GetRandomMatchRound(teams, usedMatches, true)).Count > 0)
                {
                    AssertNoPlayerTwice(round);
                    // The two ids are sorted before joining, so 1003 against 1001 and 1001 against
                    // 1003 both give "1001-1003"; only the first player of each team is read,
                    // because the teams here hold one player each.
                    pairings.AddRange(round.Select(m => string.Join("-", new[] { m.teamA.players[0].id, m.teamB.players[0].id }.OrderBy(x => x))));
                }
                // n players have n(n-1)/2 pairings: 15 for 6 players and 120 for 16. Equal counts
                // both with and without duplicates mean each pairing was played exactly once.
                Assert.Equal(count * (count - 1) / 2, pairings.Count);
                Assert.Equal(count * (count - 1) / 2, pairings.Distinct().Count());
            }
        }

        [Fact]
        public void LeftoverPlayersBeyondTheTeamCountAreAllPlaced()
        {
            List<Team> teams = null;
            // Runs on a worker task with a five-second limit, so a split that never finishes fails
            // the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => teams = TournamentHelper.GetRandomTeamList(Players(5), 3)).Wait(5000));
            // Five players with the argument 3 must end up as a single team that holds all five.
            Assert.Equal(5, Assert.Single(teams).playerCount);
        }

        [Fact]
        public void AverageColourOfHuesAroundTheWrapPointIsRed()
        {
            // The first hue is 255 and the other two are 0. A plain mean would give 85, so the
            // expected 0 only comes out when the hue is averaged around the circle, where 255 sits
            // next to 0.
            var colors = new List<ColorHSV> { new ColorHSV(255, 255, 255), new ColorHSV(0, 255, 255), new ColorHSV(0, 255, 255) };
            Assert.Equal(0, ColorUtils.GetAverageColor(colors).H);
        }

        [Fact]
        public void ChangingPartnersWithFourPlayersPairsEveryone()
        {
            List<Player> players = Players(4);
            var usedMatches = new List<Match>();
            // Teams of two are drawn anew each round while usedMatches keeps growing, so after ten
            // rounds a match must still come out and must hold all four players.
            for (int round = 0; round < 10; round++)
            {
                List<Match> matches = TournamentHelper.GetRandomMatchRound(TournamentHelper.GetRandomTeamList(players, 2), usedMatches, false);
                Assert.Single(matches);
                Assert.Equal(4, matches[0].teamA.players.Concat(matches[0].teamB.players).Distinct().Count());
            }
        }

        /// <summary>
        /// The last three arguments, 3, 1 and 0, match the points asserted below: two wins give 6
        /// and a draw gives 1. The games use tables 11 and 12.
        /// </summary>
        private static TournamentGame Game(List<Player> players, int matchRounds, int teamSize = 1)
        {
            return new TournamentGame("Cup 1", new List<int> { 11, 12 }, players, "game.0", 0, new GameParamsA(), new GameParamsB(),
                teamSize, matchRounds, 3, 1, 0);
        }

        [Fact]
        public void FinishedMatchesGivePointsAndRanking()
        {
            TournamentGame game = Game(Players(3), 0);
            // With three players and matchRounds 0, the schedule holds three matches.
            Assert.Equal(3, game.matches.Count);

            for (int i = 0; i < 3; i++)
            {
                Assert.False(game.isFinished);
                Match match = game.AssignNextMatch(11);
                Assert.Null(game.AssignNextMatch(12)); // with three players nobody is free for a second table
                match.StartGame();
                // Trace: player 1001 wins both of its matches 2:1 and gets 6 points. Players 1002
                // and 1003 each lose 1:2 to 1001 and draw 1:1 with each other, so each has 1 point
                // and a goal difference of -1, and they share rank 2.
                int idA = match.teamA.players[0].id, idB = match.teamB.players[0].id;
                // player 1 wins 2:1, players 2 and 3 play 1:1
                if (idA == 1001 || idB == 1001)
                    game.EndMatch(match, idA == 1001 ? 2 : 1, idA == 1001 ? 1 : 2, 300);
                else
                    game.EndMatch(match, 1, 1, 300);
            }

            Assert.True(game.isFinished);
            Assert.Empty(game.matchesOnTables);
            // The winner must be at the head of playerTable with 6 points and rank 1.
            Assert.Equal(new[] { 1001, 6, 1 }, new[] { game.playerTable[0].id, game.playerTable[0].points, game.playerTable[0].ranking });
            Assert.All(game.playerTable.Skip(1), p => Assert.Equal((1, 2, -1), (p.points, p.ranking, p.goalsDiff)));
        }

        [Fact]
        public void PlayersTakenIntoANewTournamentStartLevel()
        {
            List<Player> players = Players(2);
            TournamentGame first = Game(players, 1);
            Match match = first.AssignNextMatch(11);
            match.StartGame();
            first.EndMatch(match, 6, 1, 60);

            // The same player objects go into the second game, and only ClearPoints resets the 6:1
            // result of the first game.
            players.ForEach(p => p.ClearPoints());
            TournamentGame second = Game(players, 1);

            Assert.All(second.players, p => Assert.Equal((0, 0, 0, 0), (p.points, p.gamesPlayed, p.goals, p.goalsOpponent)));
        }

        [Fact]
        public void EndedMatchAnnouncesTheNewRanking()
        {
            TournamentGame game = Game(Players(2), 1);
            var changed = new List<string>();
            // Records every property name raised, so the test can see that a bound ranking view is
            // told to refresh.
            game.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Match match = game.AssignNextMatch(11);
            match.StartGame();

            game.EndMatch(match, 2, 1, 60);

            Assert.Contains("playerTable", changed);
        }

        [Fact]
        public void PostponedMatchLeavesItsTableAndComesLast()
        {
            TournamentGame game = Game(Players(4), 2);
            Match first = game.AssignNextMatch(11);

            // PostponeMatch takes the match's index in game.matches, not the match itself.
            game.PostponeMatch(game.matches.IndexOf(first));

            // The postponed match moves to the end of the schedule and gives its table back, so
            // the next assignment to table 11 picks a different match.
            Assert.Same(first, game.matches.Last());
            Assert.True(first.isPostponed);
            Assert.Empty(game.tablesInUse);
            Assert.NotSame(first, game.AssignNextMatch(11));
        }

        [Fact]
        public void SavedTournamentLoadsBackEqual()
        {
            var players = Players(4);
            // Only the first player gets an explicit colour, so the round trip is checked for a
            // colour that differs from the default.
            players[0].colorHEX = "FF0000";
            // Teams of two from four players, with one finished match and one running match, so
            // the saved file holds both states.
            TournamentGame game = Game(players, 2, 2);
            Match played = game.AssignNextMatch(11);
            played.StartGame();
            game.EndMatch(played, 5, 3, 120);
            Match running = game.AssignNextMatch(11);
            running.StartGame();
            // A fixed start time, so the loaded value can be compared exactly.
            running.gameStart = new DateTime(2024, 5, 1, 18, 30, 0);
            running.UpdateScore(1, 0);

            Assert.True(game.Save());
            // Save names the file after the tournament and records that name in the tournament
            // memory list.
            Assert.Equal("Cup 1.tmt", game.tournamentMemoryList.tournamentFileName);
            TournamentGame loaded = TournamentImportExport.ImportTournament(folder + "Cup 1.tmt", true);

            // The scalar settings are compared as one tuple, so a single mismatch shows every
            // value side by side.
            Assert.Equal((game.name, game.gameName, game.teamSize, game.matchRounds, game.winPoints, game.drawPoints, game.losePoints, game.isFinished),
                (loaded.name, loaded.gameName, loaded.teamSize, loaded.matchRounds, loaded.winPoints, loaded.drawPoints, loaded.losePoints, loaded.isFinished));
            Assert.Equal(game.tableIds, loaded.tableIds);
            Assert.Equal(game.gameParamsA.BuildSettingString(), loaded.gameParamsA.BuildSettingString());
            Assert.Equal(game.players.Select(p => (p.id, p.name, p.shortName, p.colorHEX, p.points, p.goals, p.goalsOpponent)),
                loaded.players.Select(p => (p.id, p.name, p.shortName, p.colorHEX, p.points, p.goals, p.goalsOpponent)));
            Assert.Equal(game.matches.Select(m => (m.ToString(), m.isFinished, m.isStarted, m.tableId, m.scoreA, m.scoreB)),
                loaded.matches.Select(m => (m.ToString(), m.isFinished, m.isStarted, m.tableId, m.scoreA, m.scoreB)));
            // The running match is found in the loaded game by its index, so this also depends on
            // the match order surviving the round trip.
            Assert.Equal(running.gameStart, loaded.matches[game.matches.IndexOf(running)].gameStart);
        }

        [Fact]
        public void TournamentMemoryIsWrittenAndReadBack()
        {
            var list = new TournamentMemoryList(folder)
            {
                memoryList = new List<TournamentMemory> { new TournamentMemory(11, "Team #1", "Gäste", new ColorHSV(0, 255, 255), new ColorHSV(170, 255, 255), 2, "Bitte", "Münze", true, false) },
                tournamentFileName = "Cup 1.tmt"
            };
            list.Save();

            // A second list over the same folder has to read from disk, because nothing is shared
            // with the first list in memory.
            var loaded = new TournamentMemoryList(folder);
            TournamentMemory memory = loaded.GetTournamentMemoryById(11);
            Assert.Equal("Cup 1.tmt", loaded.tournamentFileName);
            Assert.Equal((11, "Team #1", "Gäste", 2, "Bitte", "Münze", true, false),
                (memory.tableId, memory.playerNameBeforeTournamentA, memory.playerNameBeforeTournamentB, memory.gameBeforeTournament,
                 memory.standbyTextBeforeTournament1, memory.standbyTextBeforeTournament2, memory.switch1LockBeforeTournament, memory.switch2LockBeforeTournament));
            // Player.colorHEX converts the stored HSV: hue 0 becomes "FF0000", and hue 170, two
            // thirds of the way around the 0 to 255 hue range, becomes "0000FF".
            Assert.Equal(("FF0000", "0000FF"), (new Player { colorHSV = memory.colorBeforeTournamentA }.colorHEX, new Player { colorHSV = memory.colorBeforeTournamentB }.colorHEX));
        }

        [Fact]
        public void CsvExportWritesRankingRowsAndColumns()
        {
            var table = new ObservableCollection<Player>
            {
                new Player(1001, "Anna", "AN", "FF0000", 2, 1, 0, 9, 4, 5) { ranking = 1 },
                new Player(1002, "Ben", "BE", "00FF00", 0, 1, 2, 4, 9, -1) { ranking = 2 },
            };

            string path = ExcelExport.ExportToCSV("Cup 1/2: Finale", table);

            string[] lines = File.ReadAllLines(path);
            // The "/" in the title comes out as "_" in the file name, and the file lands in the
            // temporary folder.
            Assert.StartsWith(folder + "Cup 1_2", path);
            // One header line and one line per player.
            Assert.Equal(3, lines.Length);
            Assert.All(lines, l => Assert.Equal(11, l.Split(',').Length));
            Assert.Equal("1,Anna,AN,3,2,1,0,9,4,5,5", lines[1]);
            Assert.Equal("2,Ben,BE,3,0,1,2,4,9,-5,-1", lines[2]);
        }

        [Fact]
        public void GameHistoryOfATableIsExportedToTheHistoryFolder()
        {
            // A table built here with no device, whose statistics list gets one finished game.
            SoccerTable table = new SoccerTable(42, false);
            table.gameValues.gameStatisticsList.AddElement(new GameStatisticsElement(42) { playerNameA = "Anna", playerNameB = "Ben", scoreA = 6, scoreB = 4, modus = "Standard", gameTime = TimeSpan.FromMinutes(7) });

            string path = ExcelExport.ExportToCSV(table.gameValues.gameStatisticsList);

            string[] lines = File.ReadAllLines(path);
            Assert.StartsWith(folder, path);
            Assert.Equal(2, lines.Length);
            // The leading columns of the row are not checked; the seven-minute game time is
            // written as 7.
            Assert.EndsWith(",Anna,6,Ben,4,Standard,7", lines[1]);
        }

        [Fact]
        public void TournamentFilesAreTheTmtFilesOfTheFolder()
        {
            File.WriteAllText(folder + "a.tmt", "");
            // Only the .tmt file counts as a tournament file, and its name comes back without the
            // folder path.
            File.WriteAllText(folder + "tournamentMemory.tmm", "");

            Assert.Equal(new[] { "a.tmt" }, FileHelper.getTournamentFiles());
            FolderHelper.TOURNAMENT_FOLDER = folder + "missing" + Path.DirectorySeparatorChar;
            // A folder that does not exist gives null, not an empty list.
            Assert.Null(FileHelper.getTournamentFiles());
        }
    }
}
