using System;
using System.Collections.Generic;
using System.Linq;

namespace privaLia.Sound
{
    /// <summary>
    /// One sound of a sound package: its files (relative to the package folder) per gameParamNo, each with a weight
    /// for the random pick, and the volume (0..100) it is played with.
    /// </summary>
    public class SoundItem
    {
        private static readonly Random rnd = new Random();

        private List<KeyValuePair<string, int>> _allGames = new List<KeyValuePair<string, int>>();
        private Dictionary<int, List<KeyValuePair<string, int>>> _games = new Dictionary<int, List<KeyValuePair<string, int>>>();

        public SoundItem(string name)
        {
            this.name = name;
        }

        public string name { get; set; }

        public int volume { get; set; } = 100;

        public int arrayId { get; set; }

        public int arrayId2 { get; set; }

        public bool containsAnyFiles => _allGames.Count > 0 || _games.Count > 0;

        public bool ContainsSoundFiles(int game)
        {
            return CountSoundFiles(game) > 0;
        }

        public int CountSoundFiles(int game)
        {
            return GetSoundFiles(game).Count;
        }

        /// <summary>
        /// Picks one of the files for the game, each with the chance of its weight among all weights.
        /// </summary>
        public string GetRandomSoundFile(int game)
        {
            var files = GetSoundFiles(game);
            if (files.Count == 0)
            {
                return null;
            }
            int pick = rnd.Next(Math.Max(1, files.Sum(f => f.Value)));
            foreach (var file in files)
            {
                pick -= file.Value;
                if (pick < 0)
                {
                    return file.Key;
                }
            }
            return files[rnd.Next(files.Count)].Key;
        }

        public void AddSoundFilesForAllGames(string path, int percent)
        {
            _allGames.Add(new KeyValuePair<string, int>(path, percent));
        }

        public void AddSoundFilesForGame(int game, string path, int percent)
        {
            if (!_games.ContainsKey(game))
            {
                _games[game] = new List<KeyValuePair<string, int>>();
            }
            _games[game].Add(new KeyValuePair<string, int>(path, percent));
        }

        public void Clear()
        {
            _allGames.Clear();
            _games.Clear();
        }

        private List<KeyValuePair<string, int>> GetSoundFiles(int game)
        {
            var files = new List<KeyValuePair<string, int>>(_allGames);
            if (_games.TryGetValue(game, out var gameFiles))
            {
                files.AddRange(gameFiles);
            }
            return files;
        }
    }
}
