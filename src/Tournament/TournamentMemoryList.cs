/*
 * Keeps, per table id, the settings a table had before it joined a tournament, together with the
 * name of the running tournament's file, and stores both in one profile file. Both values load
 * lazily from path + "tournamentMemory.tmm" the first time they are read. Each loaded flag stops a
 * second read, even when the file was empty or missing. AddTournamentMemory and
 * DeleteMemoriesAndFilename save straight away; DeleteMemory alone does not.
 */
using privaLia.Export;
using privaLia.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace privaLia.Tournament
{
    public class TournamentMemoryList
    {
        /// <summary>
        /// An empty list after loading is kept. The setter marks the list as loaded, so a value
        /// that was set is never replaced by the file.
        /// </summary>
        public List<TournamentMemory> memoryList
        {
            get
            {
                if(_memoryList.Count == 0 && !memoryListLoaded)
                {
                    List<TournamentMemory>  loadedMemoryList = this.LoadMemoryList();
                    memoryListLoaded = true;
                    if (loadedMemoryList != null)
                    {
                        _memoryList = loadedMemoryList;
                    }
                }
                return _memoryList;
            }
            set
            {
                _memoryList = value;
                memoryListLoaded = true;
            }
        }
        public string tournamentFileName
        {
            get
            {
                // A null load result leaves the name as an empty string, which
                // CheckForTournamentErrors treats as no tournament to recover.
                if (_tournamentFileName == "" && !tournamentFileNameLoaded)
                {
                    string loadedTournamentFilePath = this.LoadTournamentFilePath();
                    tournamentFileNameLoaded = true;
                    if (loadedTournamentFilePath!=null)
                    {
                        _tournamentFileName = loadedTournamentFilePath;
                    }
                }
                return _tournamentFileName;
            }
            set
            {
                _tournamentFileName = value;
                tournamentFileNameLoaded = true;
            }
        }
        private String path = Utils.FolderHelper.TOURNAMENT_FOLDER;
        private List<TournamentMemory> _memoryList = new List<TournamentMemory>();
        private string _tournamentFileName = "";
        private bool memoryListLoaded = false;
        private bool tournamentFileNameLoaded = false;
        /// <summary>
        /// A null path keeps the tournament folder as the base path.
        /// </summary>
        public TournamentMemoryList(string path = null)
        {
            if (path != null)
            {
                this.path = path;
            }
        }
        /// <summary>
        /// Null tables are ignored. Without forceOverwriting, a table that already has a memory
        /// keeps it unchanged.
        /// </summary>
        public void AddTournamentMemory(SoccerTable table, bool forceOverwriting = false)
        {
            if(table == null)
            {
                return;
            }
            if (forceOverwriting || !this.ContainsMemory(table.kickerNo))
            {
                // DeleteMemory looks up through memoryList, so the file is loaded before the new
                // entry goes into _memoryList, even when forceOverwriting skips ContainsMemory.
                // The new entry replaces any earlier one for the same table.
                this.DeleteMemory(table.kickerNo);
                this._memoryList.Add(
                    new TournamentMemory(
                        table.kickerNo,
                        table.displayTextArray.GetElement(table.settings2.playerNameA).clearText,
                        table.displayTextArray.GetElement(table.settings2.playerNameB).clearText,
                        table.settings2.colorFieldA,
                        table.settings2.colorFieldB,
                        table.gameValues.gameParamNo,
                        table.displayReplacerTextArray.GetElement(table.settings1.textTemp1Standby).clearText,
                        table.displayReplacerTextArray.GetElement(table.settings1.textTemp2Standby).clearText,
                        table.settings2.setting.switch1Lock,
                        table.settings2.setting.switch2Lock
                    )
                );
                this.Save();
            }
        }

        public TournamentMemory GetTournamentMemoryById(int tableId)
        {
            foreach (TournamentMemory memory in this.memoryList)
            {
                if (memory.tableId == tableId)
                {
                    return memory;
                }
            }
            return null;
        }

        /// <summary>
        /// Writing reads memoryList and tournamentFileName through their getters, so values not yet
        /// loaded are read from the file first and kept.
        /// </summary>
        public void Save()
        {
            ProfileImportExport.exportToFile(TournamentMemoryMapper.MemoryToProfile(this), this.path, "tmm");
        }

        public List<TournamentMemory> LoadMemoryList()
        {
            return TournamentMemoryMapper.ProfileToMemoryList(ProfileImportExport.importFile(this.path + "tournamentMemory.tmm"));
        }

        public string LoadTournamentFilePath()
        {
            return TournamentMemoryMapper.ProfileToTournamentFilePath(ProfileImportExport.importFile(this.path + "tournamentMemory.tmm"));
        }

        public bool ContainsMemory(int tableId)
        {
            bool containsMemory = false;
            foreach (TournamentMemory m in this.memoryList)
            {
                if (m.tableId.Equals(tableId))
                {
                    containsMemory = true;
                    break;
                }
            }
            return containsMemory;
        }

        /// <summary>
        /// Changes only the list in memory; callers must call Save to persist the change.
        /// </summary>
        public void DeleteMemory(int tableId)
        {
            TournamentMemory memory = this.GetTournamentMemoryById(tableId);
            if( memory != null)
            {
                this._memoryList.Remove(memory);
            }
        }
        /// <summary>
        /// Memories of tables not in tables stay. The file name is cleared in every case, and the
        /// result is saved.
        /// </summary>
        public void DeleteMemoriesAndFilename(ObservableCollection<SoccerTable> tables)
        {
            foreach(SoccerTable table in tables)
            {
                DeleteMemory(table.kickerNo);
            }
            tournamentFileName = "";
            Save();
        }
    }
}
