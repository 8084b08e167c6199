/*
 * Keeps game records newest first in an observable collection and rebuilds three history texts
 * (German, English and short) after each change made through its methods. Each text is built by
 * GetHistoryString from at most the 30 first entries using a template from HistoryStringTypes. The
 * texts are exposed as notifying properties for binding.
 */
using privaLia.Global;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace privaLia.Settings.GameStatistics
{
    public class GameStatisticsList : BasicNotifyPropertyChanged
    {
        public string historyShortString
        {
            get { return _historyShortString; }
            set { _historyShortString = value; NotifyPropertyChanged("historyShortString"); }
        }
        public string historyGermanString
        {
            get { return _historyGermanString; }
            set { _historyGermanString = value; NotifyPropertyChanged("historyGermanString"); }
        }
        public string historyEnglishString
        {
            get { return _historyEnglishString; }
            set { _historyEnglishString = value; NotifyPropertyChanged("historyEnglishString"); }
        }
        public ObservableCollection<GameStatisticsElement> statList
        {
            get { return _statList; }
            // Replacing the collection rebuilds the texts, but editing it directly (statList.Add,
            // statList.Remove) does not; only AddElement, DeleteElement, AddList and Clear call
            // UpdateLists.
            set { _statList = value; UpdateLists(); NotifyPropertyChanged("statList"); }
        }
        private ObservableCollection<GameStatisticsElement> _statList = new ObservableCollection<GameStatisticsElement>();

        private string _historyShortString = "";
        private string _historyGermanString = "";
        private string _historyEnglishString = "";

        public GameStatisticsList()
        {
        }

        public int Size()
        {
            return statList.Count();
        }

        public void Clear()
        {
            statList.Clear();
            UpdateLists();
        }

        public void AddElement(GameStatisticsElement gameStatistics)
        {
            // Inserting at 0 keeps the newest game first, so it heads every history text.
            statList.Insert(0, gameStatistics);
            UpdateLists();
        }

        public void DeleteElement(GameStatisticsElement gameStatistics)
        {
            statList.Remove(gameStatistics);
            UpdateLists();
        }

        public void AddList(GameStatisticsList gameStatisticsList)
        {
            foreach (GameStatisticsElement gse in gameStatisticsList.statList)
            {
                // Appended at the end in their own order, behind the existing entries.
                statList.Add(gse);
            }
            UpdateLists();
        }

        public GameStatisticsElement GetElement(int index)
        {
            // Only the upper bound is checked; a negative index throws
            // ArgumentOutOfRangeException.
            if (index >= statList.Count)
            {
                return null;
            }
            else
            {
                return statList[index];
            }
        }

        /// <summary>
        /// The limit counts positions, not printed lines: if 5 of the first 30 entries are 0:0
        /// games, only 25 lines appear. Each line ends with a line break from AppendLine.
        /// </summary>
        public string GetHistoryString(string templateString, int maxEntries)
        {
            StringBuilder historyString = new StringBuilder();
            int anzahl = maxEntries;
            if (anzahl > statList.Count)
            {
                anzahl = statList.Count;
            }
            for (int i = 0; i < anzahl; i++)
            {
                if (statList[i] != null && statList[i].GetString(templateString) != null)
                {
                    historyString.AppendLine(statList[i].GetString(templateString));
                }
            }
            return historyString.ToString();
        }

        public void UpdateLists()
        {
            // Each property setter already raises its notification, so every text raises it twice.
            historyGermanString = GetHistoryString(HistoryStringTypes.HISTORY_LONG_GERMAN, 30);
            NotifyPropertyChanged("historyGermanString");
            historyEnglishString = GetHistoryString(HistoryStringTypes.HISTORY_LONG_ENGLISH, 30);
            NotifyPropertyChanged("historyEnglishString");
            historyShortString = GetHistoryString(HistoryStringTypes.HISTORY_SHORT, 30);
            NotifyPropertyChanged("historyShortString");
        }
    }
}
