/*
 * Turns raw status, error and weekday numbers into display text. Game status and weekday names are
 * looked up through Translator, with an optional culture passed straight on. Special status and
 * error codes map to fixed English text. Each method casts the byte to its GameValues enum and
 * switches on it, so any value without a listed case falls to a default text instead of failing.
 */
using System;
using privaLia.Settings;
using privaLia.Global;
using System.Globalization;

namespace privaLia.Converter
{
    public class EnumToStringConverter
    {
        public static string GameStatusToString(byte gameStatus, CultureInfo language = null)
        {
            // The cast never fails, because any byte converts to the enum; values with no case
            // show " - ".
            switch ((GameValues.GAME_STATUS)gameStatus)
            {
                case GameValues.GAME_STATUS.BLOCKED: return Translator.Get("gamestatus.blocked", language);
                case GameValues.GAME_STATUS.STANDBY: return Translator.Get("gamestatus.standby", language);
                case GameValues.GAME_STATUS.PAY: return Translator.Get("gamestatus.pay", language);
                case GameValues.GAME_STATUS.GAMESTART: return Translator.Get("gamestatus.gamestart", language);
                case GameValues.GAME_STATUS.GAME: return Translator.Get("gamestatus.game", language);
                case GameValues.GAME_STATUS.SUBGAME: return Translator.Get("gamestatus.subgame", language);
                // The A and B variants share one translation key and append an untranslated " A"
                // or " B" to the translated text.
                case GameValues.GAME_STATUS.FINAL_A: return Translator.Get("gamestatus.final", language) + " A";
                case GameValues.GAME_STATUS.FINAL_B: return Translator.Get("gamestatus.final", language) + " B";
                case GameValues.GAME_STATUS.FINAL: return Translator.Get("gamestatus.final", language);
                case GameValues.GAME_STATUS.WIN_A: return Translator.Get("gamestatus.win", language) + " A";
                case GameValues.GAME_STATUS.WIN_B: return Translator.Get("gamestatus.win", language) + " B";
                case GameValues.GAME_STATUS.DRAW: return Translator.Get("gamestatus.draw", language);
                default: return " - ";
            }
        }

        public static string SpecialStatusToString(byte specialStatus)
        {
            // These labels are fixed English and are not translated. Any value without a case
            // gives "None".
            switch ((GameValues.SPEC_STATUS)specialStatus)
            {
                case GameValues.SPEC_STATUS.STARTUP: return "Startup";
                case GameValues.SPEC_STATUS.GAMECHANGE: return "Gamechange";
                case GameValues.SPEC_STATUS.GOAL_A: return "Goal A";
                case GameValues.SPEC_STATUS.GOAL_B: return "Goal B";
                case GameValues.SPEC_STATUS.SUBGAME_START: return "Subgame Start";
                case GameValues.SPEC_STATUS.SUBGAME_END: return "Subgame End";
                case GameValues.SPEC_STATUS.SKIPBACK_A: return "Skipback A";
                case GameValues.SPEC_STATUS.SKIPBACK_B: return "Skipback B";
                case GameValues.SPEC_STATUS.RESET: return "Reset";
                case GameValues.SPEC_STATUS.ERROR: return "Error";
                default: return "None";
            }
        }

        public static string ErrorCodeToString(byte errorCode)
        {
            // Follows the same pattern as the special status: fixed English text, and "None" for
            // every other code.
            switch ((GameValues.ERROR_CODE)errorCode)
            {
                case GameValues.ERROR_CODE.SETTING: return "Setting";
                case GameValues.ERROR_CODE.I2C_WAIT_OVERDUE: return "I2C-wait overdue";
                case GameValues.ERROR_CODE.I2C_WCOL: return "I2C writing collision";
                case GameValues.ERROR_CODE.I2C_NO_ACK: return "I2C no acknowledge";
                case GameValues.ERROR_CODE.SUBGAME_NOT_FOUND: return "Subgame not found";
                default: return "None";
            }
        }

        public static string WeekdayToString(int weekdayNo, CultureInfo language = null)
        {
            // Numbering starts at Monday, so 0 is Monday and 6 is Sunday. In System.DayOfWeek, 0
            // is Sunday, so a DayOfWeek value needs shifting first. Values outside 0..6 give an
            // empty string.
            switch (weekdayNo)
            {
                case 0: return Translator.Get("weekdays.mon", language);
                case 1: return Translator.Get("weekdays.tue", language);
                case 2: return Translator.Get("weekdays.wed", language);
                case 3: return Translator.Get("weekdays.thu", language);
                case 4: return Translator.Get("weekdays.fri", language);
                case 5: return Translator.Get("weekdays.sat", language);
                case 6: return Translator.Get("weekdays.sun", language);
                default: return "";
            }
        }
    }
}
