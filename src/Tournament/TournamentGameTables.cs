/*
 * Puts the tournament onto its tables and drives it from the table timer. TournamentActivateAll
 * resolves every table id first, then records each table's state, writes the tournament's game
 * into slot 5 and pushes the data. UpdateTournament moves each table through assigning, starting
 * and ending its match, saving the .tmt whenever a match changes state. Once the tournament is
 * finished, TournamentDeactivateAll writes the recorded states back.
 */
using privaLia.Global;
using privaLia.Settings;
using System.Collections.ObjectModel;
using System.Linq;

namespace privaLia.Tournament
{
    // the tournament on the tables: slot 5 carries the chosen game, the switches are locked
    // and each table's state before the tournament is kept in tournamentMemoryList
    public partial class TournamentGame
    {
        public bool TournamentActivateAll(TableCommander tblCommander, bool isRestart)
        {
            // Built in full before tables is replaced, so one missing or busy table returns false
            // with the previous tables and all table settings untouched.
            var activeTables = new ObservableCollection<SoccerTable>();
            foreach (int tableId in tableIds)
            {
                SoccerTable table = tblCommander.GetTableByFirmwareId(tableId);
                if (table == null || table.busy)
                    return false;
                activeTables.Add(table);
            }
            tables = activeTables;
            tournamentMemoryList.tournamentFileName = fileName;

            foreach (SoccerTable table in tables)
            {
                tournamentMemoryList.AddTournamentMemory(table, !isRestart);

                // The tournament's parameters are serialised and read into slot 5 of both
                // parameter arrays, overwriting the slot; the state recorded just above is what
                // restores it.
                table.gameParamsAArray.GetElement(5).ReadSettingString(gameParamsA.BuildSettingString(), true);
                table.gameParamsBArray.GetElement(5).ReadSettingString(gameParamsB.BuildSettingString(), true);
                table.gameParamsAArray.GetElement(5).setting.hidden = true;
                // The slot's name and manual point at display texts 60 and 61, which are then
                // filled with the tournament name and the game name.
                table.gameParamsAArray.GetElement(5).name = 60;
                table.gameParamsAArray.GetElement(5).manual = 61;
                table.displayTextArray.GetElement(60).clearText = name;
                table.displayTextArray.GetElement(61).clearText = gameName;
                // The real gameParamNo is kept apart, because the table itself runs slot 5.
                table.tournamentFakeGameParamNo = gameParamNo;
                table.settings2.setting.switch1Lock = true;
                table.settings2.setting.switch2Lock = true;
                // Slot 5 is also what UpdateTournament checks for; a table whose game values show
                // another slot is skipped.
                table.settings2.gameParamNo.value = 5;
                table.joinedInTournament = true;

                tblCommander.SaveAppTournamentData(table, false, true, true, true, true);
            }

            lock (updateLock)
            {
                // unfinished matches that are on no table go back to the queue
                foreach (Match match in matches)
                {
                    if (!match.isFinished && !matchesOnTables.Contains(match))
                    {
                        // AssignNextMatch only offers matches with tableId 0, so a match still
                        // naming a table it is no longer on would otherwise never be played again.
                        match.tableId = 0;
                        match.isStarted = false;
                    }
                }
            }
            return true;
        }

        public bool TournamentDeactivateAll(TableCommander tblCommander)
        {
            // UpdateTournament calls this on every tick after the end, so a refusal is retried
            // until the last game is over.
            if (tables.Any(x => x.gameValues.isInGame))
                return false;

            var errorStarter = new TournamentErrorStarter(tblCommander);
            foreach (SoccerTable table in tables)
            {
                TournamentMemory memory = tournamentMemoryList.GetTournamentMemoryById(table.kickerNo);
                if (memory != null)
                    errorStarter.WriteMemoryOnTable(table, memory);
            }
            return true;
        }

        public void PostponeMatch(int matchId, ref TableCommander tblCommander)
        {
            PostponeMatch(matchId);
        }

        // called by TableCommander's timer after it has read the tables' game values
        public void UpdateTournament(TableCommander tblCommander)
        {
            // a finished tournament waits until its tables can be given back
            if (isFinished && !tables.Any(x => x.joinedInTournament))
                return;

            // the .tmt keeps the matches on the tables and the results for a resume after a restart
            bool changed = false;
            lock (updateLock)
            {
                foreach (SoccerTable table in tables)
                {
                    // A table switched to another slot drops out of the tournament until it is
                    // back on slot 5.
                    if (table.busy || table.gameValues.gameParamNo != 5)
                        continue;

                    Match match = matchesOnTables.FirstOrDefault(x => x.tableId == table.kickerNo);
                    if (match == null)
                    {
                        // A table still in a game or showing a game over gets no new match, so
                        // after a match ends the next one is assigned only once the table has left
                        // its game-over state.
                        if (table.gameValues.isInGameOrGameOver)
                            continue;
                        match = AssignNextMatch(table.kickerNo);
                        if (match != null)
                        {
                            WriteMatchOnTable(tblCommander, table, match);
                            changed = true;
                        }
                    }
                    else if (!match.isStarted)
                    {
                        // A match counts as started only when its table reports a running game,
                        // not when it is assigned.
                        if (table.gameValues.isInGame)
                        {
                            match.StartGame();
                            changed = true;
                        }
                    }
                    else if (table.gameValues.isGameOver)
                    {
                        // Ending frees the table; on the next tick it has no match and is offered
                        // the next one.
                        EndMatch(match, table.gameValues.scoreA, table.gameValues.scoreB, table.gameValues.gameTime);
                        changed = true;
                    }
                    else
                    {
                        // Live scores are copied on every tick but do not set changed, so they
                        // alone never cause a save.
                        match.UpdateScore(table.gameValues.scoreA, table.gameValues.scoreB);
                    }
                }
            }

            // Saving and giving back the tables happen outside the lock; isFinished can only have
            // become true inside EndMatch.
            if (changed)
                Save();
            if (isFinished)
                TournamentDeactivateAll(tblCommander);
        }

        // names and colours go to the table with the timer's next SaveSettings2/SaveDisplayText,
        // the standby texts show the coming match
        private void WriteMatchOnTable(TableCommander tblCommander, SoccerTable table, Match match)
        {
            // The name texts are those whose indexes settings2 uses for the player names; field
            // and return-box colours both take the team colour.
            table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = match.teamA.name;
            table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = match.teamB.name;
            table.settings2.colorFieldA = match.teamA.color;
            table.settings2.colorFieldB = match.teamB.color;
            table.settings2.colorReturnBoxA = match.teamA.color;
            table.settings2.colorReturnBoxB = match.teamB.color;
            table.settings2.isPlayerNamesChanged = true;
            table.displayReplacerTextArray.GetElement(table.settings1.textTemp1Standby).clearText = match.teamA.name;
            table.displayReplacerTextArray.GetElement(table.settings1.textTemp2Standby).clearText = match.teamB.name;
            // Unlike names and colours, the standby texts are sent to the table right away.
            tblCommander.SaveSetting(table, USBCommand.TYPE.TYPE_TEXTTEMP, table.settings1.textTemp1Standby, table.displayReplacerTextArray.GetElement(table.settings1.textTemp1Standby), false);
            tblCommander.SaveSetting(table, USBCommand.TYPE.TYPE_TEXTTEMP, table.settings1.textTemp2Standby, table.displayReplacerTextArray.GetElement(table.settings1.textTemp2Standby), false);
        }
    }
}
