/*
 * Switches a table into and out of an app-driven tournament, and sets up the tournament game in
 * parameter slot 5. ActivateTournament saves the current monitor, payment, price, wait and
 * button-lock values through AppTournamentSettingsImportExport, then forces tournament values.
 * DeactivateTournament reads that saved file back, so it only restores earlier values if
 * ActivateTournament ran first. StartTournament copies a template slot, chosen by gameId, into
 * slot 5 of both parameter arrays, overlays the element's goal and time values and fills display
 * texts 60 and 61. EndTournament puts back what StartTournament recorded for that table in the
 * static dictionary, and every method persists its changes with SaveAppTournamentData.
 */
using privaLia.Converter;
using privaLia.Export;
using privaLia.Global;
using privaLia.Settings;
using privaLia.Utils;
using System.Collections.Generic;

namespace privaLia.AppTournament
{
    /// <summary>
    /// Static, so the snapshot dictionary below is shared by every caller in the process; entries
    /// are keyed by table.kickerNo.
    /// </summary>
    public static class AppTournamentGame
    {
        // Was StartTournament je Kicker überschreibt (Spielmodus 5, Texte 60/61), damit EndTournament es zurücksetzen kann
        private static readonly Dictionary<int, (string gameParamsA, string gameParamsB, string text60, string text61, int fakeGameParamNo)> beforeTournamentGame
            = new Dictionary<int, (string, string, string, string, int)>();

        public static void ActivateTournament(
            SoccerTable table,
            TableCommander tblCommander
            )
        {
            // The snapshot is written before any value is changed. Writing it after the
            // assignments below would save the tournament values, and DeactivateTournament would
            // then restore those.
            AppTournamentSettingsImportExport.Save(new AppTournamentSettings
            {
                monitorShowIdlePicture = tblCommander.globalSettings.monitorShowIdlePicture,
                monitorShowGameTime = tblCommander.globalSettings.monitorShowGameTime,
                monitorShowMoney = tblCommander.globalSettings.monitorShowMoney,
                automaticCashlessPayment = tblCommander.globalSettings.automaticCashlessPayment,
                automaticRemoteControlRecipient = tblCommander.globalSettings.automaticRemoteControlRecipient,
                automaticLiveMatchStreaming = tblCommander.globalSettings.automaticLiveMatchStreaming,
                automaticMonitorStart = tblCommander.globalSettings.automaticMonitorStart,
                moneyPrice = table.settings1.moneyPrice,
                standardGameWait = table.settings1.standardGameWait,
                lockButton1 = table.settings2.setting.switch1Lock,
                lockButton2 = table.settings2.setting.switch2Lock
            });

            tblCommander.globalSettings.monitorShowIdlePicture = false;
            tblCommander.globalSettings.monitorShowGameTime = true;
            tblCommander.globalSettings.monitorShowMoney = false;
            tblCommander.globalSettings.automaticCashlessPayment = false;
            tblCommander.globalSettings.automaticRemoteControlRecipient = true;
            tblCommander.globalSettings.automaticLiveMatchStreaming = false;
            tblCommander.globalSettings.automaticMonitorStart = true;
            tblCommander.globalSettings.appTournWebInterface = true;
            tblCommander.globalSettings.appTournWebInterfaceIn = true;
            tblCommander.globalSettings.appTournWebInterfaceOut = true;
            // The web interface URLs are not part of the saved snapshot. DeactivateTournament only
            // clears the three interface flags and leaves these URLs as set here.
            tblCommander.globalSettings.appTournWebInterfaceInURL = "http://localhost:3001";
            tblCommander.globalSettings.appTournWebInterfaceOutURL = "http://localhost:3001";

            // gameParamNo 5 is the same slot number that StartTournament fills with the tournament
            // game.
            table.settings1.moneyPrice = 0;
            table.settings1.standardGameWait = 0;
            table.settings2.setting.switch1Lock = true;
            table.settings2.setting.switch2Lock = true;
            table.settings2.gameParamNo.value = 5;

            // DeactivateTournament passes the same flag pattern; StartTournament and EndTournament
            // pass a different one.
            tblCommander.SaveAppTournamentData(table, true, true, false, false, true);
        }

        public static void DeactivateTournament(
            SoccerTable table,
            TableCommander tblCommander
            )
        {
            // When no settings file was saved, Import returns its own defaults, so deactivating
            // without a prior activation applies those defaults rather than the earlier values.
            AppTournamentSettings tournamentSettings = AppTournamentSettingsImportExport.Import();

            tblCommander.globalSettings.monitorShowIdlePicture = tournamentSettings.monitorShowIdlePicture;
            tblCommander.globalSettings.monitorShowGameTime = tournamentSettings.monitorShowGameTime;
            tblCommander.globalSettings.monitorShowMoney = tournamentSettings.monitorShowMoney;
            tblCommander.globalSettings.automaticCashlessPayment = tournamentSettings.automaticCashlessPayment;
            tblCommander.globalSettings.automaticRemoteControlRecipient = tournamentSettings.automaticRemoteControlRecipient;
            tblCommander.globalSettings.automaticLiveMatchStreaming = tournamentSettings.automaticLiveMatchStreaming;
            tblCommander.globalSettings.automaticMonitorStart = tournamentSettings.automaticMonitorStart;
            // These flags are cleared unconditionally, because the snapshot does not hold them.
            tblCommander.globalSettings.appTournWebInterface = false;
            tblCommander.globalSettings.appTournWebInterfaceIn = false;
            tblCommander.globalSettings.appTournWebInterfaceOut = false;

            table.settings1.moneyPrice = tournamentSettings.moneyPrice;
            table.settings1.standardGameWait = tournamentSettings.standardGameWait;
            table.settings2.setting.switch1Lock = tournamentSettings.lockButton1;
            table.settings2.setting.switch2Lock = tournamentSettings.lockButton2;
            // The game parameter number is reset to 0 and not to a saved value, since the snapshot
            // does not store it.
            table.settings2.gameParamNo.value = 0;

            tblCommander.SaveAppTournamentData(table, true, true, false, false, true);
        }

        public static void StartTournament(
            SoccerTable table,
            TableCommander tblCommander,
            AppTournGetElement element)
        {
            // Only the first start per table records a snapshot. Repeated starts for the same
            // table before EndTournament keep the original slot 5 and texts, so EndTournament
            // returns to the state from before the first start.
            if (!beforeTournamentGame.ContainsKey(table.kickerNo))
            {
                beforeTournamentGame[table.kickerNo] = (table.gameParamsAArray.GetElement(5).BuildSettingString(),
                    table.gameParamsBArray.GetElement(5).BuildSettingString(),
                    table.displayTextArray.GetElement(60).clearText,
                    table.displayTextArray.GetElement(61).clearText,
                    table.tournamentFakeGameParamNo);
            }

            // gameId picks the template slot (1, 2, 3, otherwise 0) whose setting string
            // overwrites slot 5 of both arrays before the element's values are laid on top.
            // Example: gameId 2 copies slot 2, then sets goalsWin from gameMaxGoals and goalsFinal
            // to 1.
            switch (element.gameId)
            {
                case 1:
                    table.gameParamsAArray.GetElement(5).ReadSettingString(table.gameParamsAArray.GetElement(1).BuildSettingString(), true);
                    table.gameParamsBArray.GetElement(5).ReadSettingString(table.gameParamsBArray.GetElement(1).BuildSettingString(), true);
                    // Case 1 fills the series fields instead of goalsWin and goalsStart, and
                    // forces goalsDiff to 0 whatever the element holds. In an unchecked context
                    // the byte casts keep only the low 8 bits, so a gameMaxGoals of 300 becomes
                    // 44.
                    table.gameParamsAArray.GetElement(5).goalsSeries = (byte)element.gameMaxGoals;
                    table.gameParamsAArray.GetElement(5).seriesStartA = (byte)element.goalsStartA;
                    table.gameParamsAArray.GetElement(5).seriesStartB = (byte)element.goalsStartB;
                    table.gameParamsAArray.GetElement(5).goalsDiff = 0;
                    table.gameParamsAArray.GetElement(5).timeMax = element.gameMaxTime;
                    break;

                case 2:
                    table.gameParamsAArray.GetElement(5).ReadSettingString(table.gameParamsAArray.GetElement(2).BuildSettingString(), true);
                    table.gameParamsBArray.GetElement(5).ReadSettingString(table.gameParamsBArray.GetElement(2).BuildSettingString(), true);
                    table.gameParamsAArray.GetElement(5).goalsWin = (byte)element.gameMaxGoals;
                    table.gameParamsAArray.GetElement(5).goalsFinal = 1;
                    table.gameParamsAArray.GetElement(5).goalsStartA = (byte)element.goalsStartA;
                    table.gameParamsAArray.GetElement(5).goalsStartB = (byte)element.goalsStartB;
                    table.gameParamsAArray.GetElement(5).goalsDiff = (byte)element.goalsDiff;
                    table.gameParamsAArray.GetElement(5).timeMax = element.gameMaxTime;
                    break;

                case 3:
                    table.gameParamsAArray.GetElement(5).ReadSettingString(table.gameParamsAArray.GetElement(3).BuildSettingString(), true);
                    table.gameParamsBArray.GetElement(5).ReadSettingString(table.gameParamsBArray.GetElement(3).BuildSettingString(), true);
                    table.gameParamsAArray.GetElement(5).goalsWin = (byte)element.gameMaxGoals;
                    // This matches case 2, except that goalsFinal is 0 and a fixed subGames
                    // pattern is set.
                    table.gameParamsAArray.GetElement(5).goalsFinal = 0;
                    table.gameParamsAArray.GetElement(5).goalsStartA = (byte)element.goalsStartA;
                    table.gameParamsAArray.GetElement(5).goalsStartB = (byte)element.goalsStartB;
                    table.gameParamsAArray.GetElement(5).goalsDiff = (byte)element.goalsDiff;
                    table.gameParamsAArray.GetElement(5).timeMax = element.gameMaxTime;
                    table.gameParamsAArray.GetElement(5).subGames = BoolArrayConverter.OrderChangedHexStringToBoolArray("0B243B00");
                    break;

                default:
                    // Any gameId other than 1, 2 or 3 is rewritten to 0 on the caller's element.
                    // That makes slot 0 the template, and tournamentFakeGameParamNo below records
                    // 0.
                    element.gameId = 0;
                    table.gameParamsAArray.GetElement(5).ReadSettingString(table.gameParamsAArray.GetElement(0).BuildSettingString(), true);
                    table.gameParamsBArray.GetElement(5).ReadSettingString(table.gameParamsBArray.GetElement(0).BuildSettingString(), true);
                    table.gameParamsAArray.GetElement(5).goalsWin = (byte)element.gameMaxGoals;
                    table.gameParamsAArray.GetElement(5).goalsFinal = 1;
                    table.gameParamsAArray.GetElement(5).goalsStartA = (byte)element.goalsStartA;
                    table.gameParamsAArray.GetElement(5).goalsStartB = (byte)element.goalsStartB;
                    table.gameParamsAArray.GetElement(5).goalsDiff = (byte)element.goalsDiff;
                    table.gameParamsAArray.GetElement(5).timeMax = element.gameMaxTime;
                    break;
            }

            // A null or empty name falls back to a fixed title; the manual text below follows the
            // same rule.
            if (element.gameName == null || element.gameName == "")
            {
                table.displayTextArray.GetElement(60).clearText = "[CUP] App-Turnier";
            }
            else
            {
                table.displayTextArray.GetElement(60).clearText = element.gameName;
            }

            if (element.gameManual == null || element.gameManual == "")
            {
                table.displayTextArray.GetElement(61).clearText = " Mehrere Spieler oder Teams *";
            }
            else
            {
                table.displayTextArray.GetElement(61).clearText = element.gameManual;
            }

            // These fixed values come after the template copy, so they override whatever the
            // template slot held. name 60 and manual 61 point slot 5 at the display texts set
            // above.
            table.gameParamsAArray.GetElement(5).setting.hidden = true;
            table.gameParamsAArray.GetElement(5).setting.resetWithGoal = false;
            table.gameParamsAArray.GetElement(5).switchValGame = 7;
            table.gameParamsAArray.GetElement(5).switchValFinal = 7;
            table.gameParamsAArray.GetElement(5).switchValWin = 9;
            table.gameParamsAArray.GetElement(5).name = 60;
            table.gameParamsAArray.GetElement(5).manual = 61;

            // Only these two B-side fields are overridden; every other B value comes from the
            // template slot.
            table.gameParamsBArray.GetElement(5).textTemp1Gamestart = 10;
            table.gameParamsBArray.GetElement(5).textTemp2Gamestart = 11;

            // This stores the effective gameId, which is 0 after the default case.
            table.tournamentFakeGameParamNo = element.gameId;

            tblCommander.SaveAppTournamentData(table,
                false,
                true,
                true,
                true,
                true
                );
        }

        public static void EndTournament(
            SoccerTable table,
            TableCommander tblCommander
            )
        {
            // Without a snapshot for this table (no StartTournament, or already ended), nothing is
            // changed and nothing is saved.
            if (!beforeTournamentGame.TryGetValue(table.kickerNo, out var before))
            {
                return;
            }
            // Removing the entry lets the next StartTournament record a fresh snapshot.
            beforeTournamentGame.Remove(table.kickerNo);

            // Restoring from the saved setting strings brings back every slot 5 field, including
            // the fixed ones StartTournament set.
            table.gameParamsAArray.GetElement(5).ReadSettingString(before.gameParamsA, true);
            table.gameParamsBArray.GetElement(5).ReadSettingString(before.gameParamsB, true);
            table.displayTextArray.GetElement(60).clearText = before.text60;
            table.displayTextArray.GetElement(61).clearText = before.text61;
            table.tournamentFakeGameParamNo = before.fakeGameParamNo;

            tblCommander.SaveAppTournamentData(table,
                false,
                true,
                true,
                true,
                true
                );
        }
    }
}
