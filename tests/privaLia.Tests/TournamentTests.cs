using privaLia.Converter;
using privaLia.Export;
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
        private readonly string folder;
        private readonly string oldFolder = FolderHelper.TOURNAMENT_FOLDER;

        public TournamentTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "tournament-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            FolderHelper.TOURNAMENT_FOLDER = folder;
        }

        public void Dispose()
        {
            FolderHelper.TOURNAMENT_FOLDER = oldFolder;
            Directory.Delete(folder, true);
        }

        private static List<Player> Players(int count)
        {
            return Enumerable.Range(1, count).Select(i => new Player(1000 + i, "Player " + i, "P" + i, new ColorHSV())).ToList();
        }

        private static void AssertNoPlayerTwice(List<Match> round)
        {
            var ids = round.SelectMany(m => m.teamA.players.Concat(m.teamB.players)).Select(p => p.id).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }

        [Fact]
        public void RoundRobinOfSixPlayersGivesEveryPairingOnce()
        {
            for (int run = 0; run < 30; run++)
            {
                List<Team> teams = TournamentHelper.GetRandomTeamList(Players(6));
                var usedMatches = new List<Match>();
                var pairings = new List<string>();
                List<Match> round;
                while ((round = TournamentHelper.GetRandomMatchRound(teams, usedMatches, true)).Count > 0)
                {
                    AssertNoPlayerTwice(round);
                    pairings.AddRange(round.Select(m => string.Join("-", new[] { m.teamA.players[0].id, m.teamB.players[0].id }.OrderBy(x => x))));
                }
                Assert.Equal(15, pairings.Count);
                Assert.Equal(15, pairings.Distinct().Count());
            }
        }

        [Fact]
        public void ChangingPartnersWithFourPlayersPairsEveryone()
        {
            List<Player> players = Players(4);
            var usedMatches = new List<Match>();
            for (int round = 0; round < 10; round++)
            {
                List<Match> matches = TournamentHelper.GetRandomMatchRound(TournamentHelper.GetRandomTeamList(players, 2), usedMatches, false);
                Assert.Single(matches);
                Assert.Equal(4, matches[0].teamA.players.Concat(matches[0].teamB.players).Distinct().Count());
            }
        }

        [Fact]
        public void CsvExportWritesRankingRowsAndColumns()
        {
            var table = new ObservableCollection<Player>
            {
                new Player(1001, "Anna", "AN", "FF0000", 2, 1, 0, 9, 4, 5) { ranking = 1 },
                new Player(1002, "Ben", "BE", "00FF00", 0, 1, 2, 4, 9, -1) { ranking = 2 },
            };

            string path = ExcelExport.ExportToCSV("Cup", table);

            string[] lines = File.ReadAllLines(path);
            Assert.StartsWith(folder + "Cup", path);
            Assert.Equal(3, lines.Length);
            Assert.All(lines, l => Assert.Equal(11, l.Split(',').Length));
            Assert.Equal("1,Anna,AN,3,2,1,0,9,4,5,5", lines[1]);
            Assert.Equal("2,Ben,BE,3,0,1,2,4,9,-5,-1", lines[2]);
        }

        [Fact]
        public void TournamentFilesAreTheTmtFilesOfTheFolder()
        {
            File.WriteAllText(folder + "a.tmt", "");
            File.WriteAllText(folder + "tournamentMemory.tmm", "");

            Assert.Equal(new[] { "a.tmt" }, FileHelper.getTournamentFiles());
            FolderHelper.TOURNAMENT_FOLDER = folder + "missing" + Path.DirectorySeparatorChar;
            Assert.Null(FileHelper.getTournamentFiles());
        }
    }
}
