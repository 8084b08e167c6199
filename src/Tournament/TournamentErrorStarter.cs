/*
 * Recovers a tournament that was left running, but only when no tournament is active on the table
 * commander. The tournament file name is read from the saved memory list, the file is imported
 * with started-match status, and the user is asked whether to continue it. On yes, the tournament
 * is rebuilt around the connected tables that still hold a memory, and unfinished matches are
 * matched to those tables. Every table is then activated and a monitor dialog is opened. On no,
 * the tournament stops asking to be continued, and each table with a stored memory can have its
 * pre-tournament settings written back.
 */
using privaLia.Global;
using System.Collections.ObjectModel;

namespace privaLia.Tournament
{
    public class TournamentErrorStarter
    {
        private TableCommander tblCommander;
        public TournamentErrorStarter(TableCommander tblCommander)
        {
            this.tblCommander = tblCommander;
        }
        /// <summary>
        /// Does nothing while tblCommander.tournament is set. An empty stored file name, a null
        /// import result, a finished tournament or askToContinueIt being false also end it without
        /// change.
        /// </summary>
        public void CheckForTournamentErrors()
        {
            if(tblCommander.tournament == null)
            {
                TournamentMemoryList memoryList = new TournamentMemoryList();
                if(memoryList.tournamentFileName != "")
                {
                    // The second argument true keeps the started status of matches from the file,
                    // and the table loop below then clears it for unfinished matches that no
                    // longer fit their table.
                    TournamentGame tournament = TournamentImportExport.ImportTournament(Utils.FolderHelper.TOURNAMENT_FOLDER + memoryList.tournamentFileName, true);
                    if(tournament == null)
                    {
                        return;
                    }
                    if(!tournament.isFinished && tournament.askToContinueIt)
                    {
                        if (!Translator.ShowConfirmation("tournament.startagain"))
                        {
                            tournament.askToContinueIt = false;
                            tournament.Save();
                            WriteBackTournamentMemories(memoryList);
                            return;
                        }
                        // tableIds comes from the stored memories, not from the file, and it must
                        // be set before the loop, which tests membership in it.
                        tournament.tableIds = FindAllTableIdsOfTournament(memoryList);
                        foreach (var table in tblCommander.tables)
                        {
                            // Only tables with gameParamNo 5 whose id is in tableIds rejoin; other
                            // connected tables are left out.
                            if(table.gameValues.gameParamNo == 5 && tournament.tableIds.Contains(table.kickerNo))
                            {
                                tournament.tablesInUse.Add(table.kickerNo);
                                foreach (Match m in tournament.matches)
                                {
                                    // An unfinished match that IsProbablySameMatch finds on this
                                    // table, by table id and both player names, is treated as
                                    // still on that table. An unfinished match assigned to this
                                    // table that does not fit gets isStarted cleared.
                                    if (!m.isFinished && m.IsProbablySameMatch(table.kickerNo, table.gameValues.playerNameAString, table.gameValues.playerNameBString))
                                    {
                                        tournament.matchesOnTables.Add(m);
                                    }
                                    else if (!m.isFinished && m.tableId == table.kickerNo)
                                    {
                                        m.isStarted = false;
                                    }
                                }
                            }
                        }
                        // The tournament is installed on tblCommander and shown only when
                        // TournamentActivateAll succeeds; otherwise it stays unset and the user
                        // gets a note.
                        if (tournament.TournamentActivateAll(tblCommander, true))
                        {
                            tblCommander.tournament = tournament;
                            ShowTournamentMonitor();
                        }
                        else
                        {
                            Translator.ShowNote("notAllTablesReady");
                        }
                    }
                }
                

            }
        }
        /// <summary>
        /// For each connected table with a stored memory, asks separately, showing the table's name
        /// and number, whether to restore its settings from before the tournament.
        /// </summary>
        private void WriteBackTournamentMemories(TournamentMemoryList list)
        {
            foreach(var table in tblCommander.tables)
            {
                if (list.ContainsMemory(table.kickerNo))
                {
                    TournamentMemory memory = list.GetTournamentMemoryById(table.kickerNo);
                    if (Translator.ShowConfirmation("tournament.writesavedmemory", table.kickerNameString + " (" + table.kickerNo + ")"))
                    {
                        this.WriteMemoryOnTable(table, memory);
                    }
                }
            }
        }
        /// <summary>
        /// Null entries in tables are skipped. An id is added once per matching table, so two
        /// tables with the same kickerNo add it twice.
        /// </summary>
        private ObservableCollection<int> FindAllTableIdsOfTournament(TournamentMemoryList list)
        {
            ObservableCollection<int> result = new ObservableCollection<int>();
            foreach(var table in tblCommander.tables)
            {
                if(table != null && list.ContainsMemory(table.kickerNo))
                {
                    result.Add(table.kickerNo);
                }
            }
            return result;
        }
        private void ShowTournamentMonitor()
        {
            TournamentMonitor tournamentMonitor = new TournamentMonitor(tblCommander);
            tournamentMonitor.ShowDialog();
        }
        /// <summary>
        /// Writes the saved pre-tournament state back to one table through tblCommander, then
        /// clears joinedInTournament. The goal change values in sub-game parameters 8, 25 and 26
        /// are first set to goalsWin of game parameter 3 and sent. They are sent again after
        /// GoldenGoalValueToPartyGameWinValue(true) has run. settings2 is sent last with
        /// SaveSettings2, once names, colors, game number and switch locks are in place.
        /// </summary>
        public void WriteMemoryOnTable(Settings.SoccerTable tbl, TournamentMemory memory)
        {
            tbl.settings2.gameParamNo.write = true;
            tbl.displayTextArray.GetElement(tbl.settings2.playerNameA).clearText = memory.playerNameBeforeTournamentA;
            tbl.displayTextArray.GetElement(tbl.settings2.playerNameB).clearText = memory.playerNameBeforeTournamentB;
            tbl.settings2.isPlayerNamesChanged = true;
            tbl.subGameParamsArray.GetElement(8).goalAChngA.val = tbl.gameParamsAArray.GetElement(3).goalsWin;
            tbl.subGameParamsArray.GetElement(8).goalBChngB.val = tbl.gameParamsAArray.GetElement(3).goalsWin;
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 8, tbl.subGameParamsArray.GetElement(8), false);
            tbl.subGameParamsArray.GetElement(25).goalAChngA.val = tbl.gameParamsAArray.GetElement(3).goalsWin;
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 25, tbl.subGameParamsArray.GetElement(25), false);
            tbl.subGameParamsArray.GetElement(26).goalBChngB.val = tbl.gameParamsAArray.GetElement(3).goalsWin;
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 26, tbl.subGameParamsArray.GetElement(26), false);
            tbl.displayReplacerTextArray.GetElement(tbl.settings1.textTemp1Standby).clearText = memory.standbyTextBeforeTournament1;
            tbl.displayReplacerTextArray.GetElement(tbl.settings1.textTemp2Standby).clearText = memory.standbyTextBeforeTournament2;
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_TEXTTEMP, tbl.settings1.textTemp1Standby, tbl.displayReplacerTextArray.GetElement(tbl.settings1.textTemp1Standby), false);
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_TEXTTEMP, tbl.settings1.textTemp2Standby, tbl.displayReplacerTextArray.GetElement(tbl.settings1.textTemp2Standby), false);
            tbl.GoldenGoalValueToPartyGameWinValue(true);
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 8, tbl.subGameParamsArray.GetElement(8), false);
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 25, tbl.subGameParamsArray.GetElement(25), false);
            tblCommander.SaveSetting(tbl, USBCommand.TYPE.TYPE_SUBGAMEPARAM, 26, tbl.subGameParamsArray.GetElement(26), false);
            tbl.settings2.colorFieldA = memory.colorBeforeTournamentA;
            tbl.settings2.colorFieldB = memory.colorBeforeTournamentB;
            tbl.settings2.colorReturnBoxA = memory.colorBeforeTournamentA;
            tbl.settings2.colorReturnBoxB = memory.colorBeforeTournamentB;
            tbl.settings2.gameParamNo.value = memory.gameBeforeTournament;
            tbl.settings2.setting.switch1Lock = memory.switch1LockBeforeTournament;
            tbl.settings2.setting.switch2Lock = memory.switch2LockBeforeTournament;
            tblCommander.SaveSettings2(tbl, true);
            tbl.joinedInTournament = false;
        }
    }
}
