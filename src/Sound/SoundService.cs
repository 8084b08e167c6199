/*
 * Tracks the table's game state across successive UpdateValues calls and answers which sounds are
 * due right now. UpdateValues compares each snapshot with the stored previous one to detect goals,
 * new games, game over, payments and button pushes, and arms one-shot flags for them. It also
 * advances the time counters once each time game time increases. The is…Playable methods check
 * these counters and flags, and several clear their flag or reset a counter when they return true.
 * Each should therefore be called once per decision, after UpdateValues for the current cycle.
 */
using privaLia.Settings;
using privaLia.Utils;
using log4net;
using System;

namespace privaLia.Sound
{
    public class SoundService
    {

        private static readonly ILog soundLogger = LogManager.GetLogger("sound");

        /// <summary>
        /// Last game time seen, in seconds (isTimeSoundPlayable divides it by 60 for minutes); a
        /// smaller incoming value marks a new game.
        /// </summary>
        private int _gameTime;
        private int _scoreA;
        private int _scoreB;
        private int _seriesA;
        private int _seriesB;
        private int _gamesCount;
        private int _gamestatus;
        private int _gamestatusOld;
        private int _timeSinceLastGoal;
        /// <summary>
        /// Gap between the previous goal and the latest one, copied from _timeSinceLastGoal when a
        /// goal is detected; the fast-goal and late-goal checks read it.
        /// </summary>
        private int _timeForGoalSound;
        /// <summary>
        /// These time-since counters advance by one each time game time increases while in game,
        /// and are reset by goals, new games or the playable checks.
        /// </summary>
        private int _timeSinceLastRandomSound;
        private int _timeSinceLastBoringSound;
        private int _lastTimeSound;
        private int _lastSubgameNo;

        private bool _gameOverAndCommentNotPlayed;
        private bool _gameOverAndTimeIsUpNotPlayed;
        private bool _winAndSoundNotPlayed;
        private bool _moneyPaidAndSoundNotPlayed;
        private bool _goalHappened;
        private bool _goalManyHappened;
        private bool _isInGame;
        private bool _isGameOver;
        private bool _backToMenu;

        private DateTime _lastHelloSoundTime = DateTime.Now;

        private RandomHelper _rndBoring = new RandomHelper();
        private RandomHelper _rndRandom = new RandomHelper();
        private RandomHelper _rndScoreRandom = new RandomHelper();

        /// <summary>
        /// Win-goal target captured at the first game-time step of a game, null until then; it is
        /// compared with _goalsToWinWithOvertime, the latest target, to detect overtime.
        /// </summary>
        private int? _goalsToWinWithoutOvertime;
        /// <summary>
        /// Both money totals start at 10000 and hold the previous snapshot for the payment check.
        /// </summary>
        private int _moneySum = 10000;
        private int _moneyCur = 10000;

        private bool _soundLogging;

        private int _tableId;

        private int _buttonpushesCount;
        /// <summary>
        /// 100 differs from any early score, so the first score-sound check of a game treats the
        /// score as new.
        /// </summary>
        private int _lastScoreSoundA = 100;
        private int _lastScoreSoundB = 100;
        private bool _easterEgg;
        private bool _overtimeCommentNotPlayed = true;
        private bool _gameStartCommentNotPlayed = true;

        /// <summary>
        /// 0 until the first goal of a game, then 1 for side A or 2 for side B.
        /// </summary>
        int _lastGoalTeam;
        bool _goalAgainst;

        private int _seriesDestroyedA;
        private int _seriesDestroyedB;
        /// <summary>
        /// Latest win-goal target from UpdateValues; it is 100 only until the first update.
        /// </summary>
        private int _goalsToWinWithOvertime = 100;

        /// <summary>
        /// One counter per symbol, indexed by symbol number minus one and cleared on each new game.
        /// </summary>
        private int[] _drinkGameCount = new int[6];

        private DateTime _lastButtonPushTime = DateTime.Now;
        private DateTime _lastGamePlayed = DateTime.Now;
        private DateTime _lastButtonPushSoundTime = DateTime.Now;

        public SoundService(int tableId)
        {
            _tableId = tableId;
            drinkCountNullen();
        }

        /// <summary>
        /// Order matters here. New-game and goal detection compare against the stored previous
        /// values, which are only overwritten further down. _soundLogging is also set before
        /// LogKickerStatus reads it.
        /// </summary>
        public void UpdateValues(GameValues gameValues, int winGoals, bool loggingEnabled)
        {

            _soundLogging = loggingEnabled;

            LogKickerStatus(gameValues);

            //neues spiel
            bool isNewGame = gameValues.gameTime < _gameTime;
            // Clears the goal-sequence state before the goal check, so a goal in the first update
            // of a new game is not rated against the previous game's last scorer.
            if (isNewGame)
            {
                _lastGoalTeam = 0;
                _goalAgainst = false;
                _goalManyHappened = false;
            }


            //goal
            bool playerAGoal = gameValues.scoreA > _scoreA;
            bool playerBGoal = gameValues.scoreB > _scoreB;
            // Catches the first goal of a game whose previous scores were higher. Going from 6:4
            // to 1:0 at time 0 is no increase for either side, but a total of 1 after a previous
            // total other than 1 still counts as a goal.
            bool gameStartedWithGoal = gameValues.gameTime == 0 && gameValues.scoreA + gameValues.scoreB == 1 && !(_scoreA + _scoreB == 1);

            //torsound

            if (playerAGoal || playerBGoal || gameStartedWithGoal)
            {
                _goalHappened = true;
                // Change in each side's series counter during this update; a drop from 5 to 0
                // gives −5, which isBlindesHuhnGoalSoundPlayable checks.
                _seriesDestroyedA = gameValues.playerASeries - _seriesA;
                _seriesDestroyedB = gameValues.playerBSeries - _seriesB;

                _goalManyHappened = false;

                // When exactly one side scored, the goal counts as against when the other side
                // scored the previous goal, e.g. A then B. The first goal of a game never counts
                // as against.
                if (playerAGoal ^ playerBGoal)
                {
                    int activeTeamInNewGoal = playerAGoal ? 1 : 2;
                    _goalAgainst = _lastGoalTeam == 0 ? false : !(_lastGoalTeam == activeTeamInNewGoal);
                    _lastGoalTeam = activeTeamInNewGoal;
                }
                else if (gameStartedWithGoal)
                {
                    _lastGoalTeam = gameValues.scoreA == 1 ? 1 : 2;
                    _goalAgainst = false;
                }
                else
                {
                    _goalAgainst = false;
                }

                // A jump of two or more for one side in a single update counts as several goals at
                // once.
                if (gameValues.scoreB > _scoreB + 1 || gameValues.scoreA > _scoreA + 1)
                {
                    _goalManyHappened = true;
                }

                // Copied before the reset, so the fast-goal and late-goal checks see the gap that
                // led up to this goal.
                _timeForGoalSound = _timeSinceLastGoal;
                _timeSinceLastGoal = 0;

                // randomText values are 1-based symbol numbers; anything above 6 would index
                // outside the six counters and throw.
                if (gameValues.randomTextA > 0)
                {
                    _drinkGameCount[gameValues.randomTextA - 1]++;
                }

                if (gameValues.randomTextB > 0)
                {
                    _drinkGameCount[gameValues.randomTextB - 1]++;
                }

            }
            else
            {
                _goalHappened = false;
                _goalManyHappened = false;
            }

            //Sachen, die auf ein neues Spiel resetet werden müssen
            if (isNewGame)
            {
                drinkCountNullen();

                _gameTime = 0;
                _timeSinceLastGoal = 0;
                _timeForGoalSound = 0;
                _timeSinceLastBoringSound = 0;
                _lastScoreSoundA = 100;
                _lastScoreSoundB = 100;
                _lastTimeSound = 0;
                _gameStartCommentNotPlayed = true;
                _goalsToWinWithoutOvertime = null;
                _overtimeCommentNotPlayed = true;
                _gameOverAndTimeIsUpNotPlayed = false;
                if (_soundLogging)
                {
                    soundLogger.Debug("NEW GAME");
                }
            }

            //game over
            if (_gamestatus != gameValues.gameStatus || _gamesCount < gameValues.gamesSum)
            {
                if (gameValues.isGameOver)
                {
                    if (_soundLogging)
                    {
                        soundLogger.Debug("GAME ENDED");
                    }
                    _winAndSoundNotPlayed = true;
                    _gameOverAndCommentNotPlayed = true;
                    _gameOverAndTimeIsUpNotPlayed = true;
                    _lastGamePlayed = DateTime.Now;
                }
            }

            //money inserted
            if (gameValues.moneySum - _moneySum + (gameValues.moneyCur - _moneyCur) > 0)
            {
                _moneyPaidAndSoundNotPlayed = true;
            }

            //save current values to
            _moneySum = gameValues.moneySum;
            _moneyCur = gameValues.moneyCur;

            // Uses the previous _isGameOver before it is overwritten below, so this is true only
            // for the one update in which game over ends.
            _backToMenu = _isGameOver && !gameValues.isGameOver;
            _scoreA = gameValues.scoreA;
            _scoreB = gameValues.scoreB;
            _seriesA = gameValues.playerASeries;
            _seriesB = gameValues.playerBSeries;
            _goalsToWinWithOvertime = winGoals;
            _isInGame = gameValues.isInGame;
            _isGameOver = gameValues.isGameOver;
            _gamestatusOld = _gamestatus;
            _gamestatus = gameValues.gameStatus;
            _gamesCount = gameValues.gamesSum;

            // Restarts the hello-sound interval on entering the PAY status or on a button push.
            if ((_gamestatusOld != _gamestatus && _gamestatus == (int)GameValues.GAME_STATUS.PAY) || gameValues.isGameParamNoChanged)
            {
                resetHelloSound();
            }

            // Counters move only when game time increases, so repeated updates with the same time
            // do not advance them. This is also the only place where the random helpers get
            // NewRandomNo.
            if (_isInGame)
            {
                if (_gameTime < gameValues.gameTime)
                {
                    // Captures the win target at the first time step of a game, after the new-game
                    // reset cleared it.
                    if (!_goalsToWinWithoutOvertime.HasValue)
                    {
                        _goalsToWinWithoutOvertime = winGoals;
                    }
                    _timeSinceLastRandomSound++;
                    _timeSinceLastBoringSound++;
                    _timeSinceLastGoal++;
                    _gameTime = gameValues.gameTime;
                    _rndBoring.NewRandomNo();
                    _rndRandom.NewRandomNo();
                    _rndScoreRandom.NewRandomNo();
                }
            }

            if (gameValues.gameStatus == (byte)GameValues.GAME_STATUS.SUBGAME) //subgame
            {
                _lastSubgameNo = gameValues.subgameParamNo;
            }

            if (gameValues.isGameParamNoChanged)
            {
                _buttonpushesCount++;
                _lastButtonPushTime = DateTime.Now;
                soundLogger.Debug("BUTTONPUSHES COUNT:" + _buttonpushesCount + ", LAST BUTTONPUSH TIME:" + _lastButtonPushTime);
            }

            // The push count only builds up while pushes come less than 5 seconds apart.
            if (_lastButtonPushTime.AddSeconds(5) < DateTime.Now)
            {
                _buttonpushesCount = 0;
            }
        }


        /// <summary>
        /// Looks up the sound for the current score, then for the mirrored score, so 3:1 and 1:3
        /// can share one entry. Scores above 10 return null, and the array must be at least 11 ×
        /// 11.
        /// </summary>
        public SoundItem findScoreRandomSound(SoundItem[,] sounds)
        {
            if (_scoreA > 10 || _scoreB > 10)
            {
                return null;
            }
            else if (sounds[_scoreA, _scoreB] != null)
            {
                soundLogger.Debug("SCORERANDOMSOUND: SCORE" + _scoreA + ":" + _scoreB);
                return sounds[_scoreA, _scoreB];
            }
            else if (sounds[_scoreB, _scoreA] != null)
            {
                soundLogger.Debug("SCORERANDOMSOUND: SCORE" + _scoreA + ":" + _scoreB);
                return sounds[_scoreB, _scoreA];
            }

            return null;
        }

        /// <summary>
        /// Narrow means a difference of 1 or 2, and clear means 5 or more; e.g. 6:4 is narrow, 6:1
        /// is clear and 6:3 is neither.
        /// </summary>
        public bool isNarrowWin()
        {
            return (Math.Abs(_scoreA - _scoreB)) <= 2 && _scoreA != _scoreB;
        }

        public bool isClearWin()
        {
            return (Math.Abs(_scoreA - _scoreB)) >= 5;
        }

        /// <summary>
        /// True only in the single update where game over ends and the scores are back at 0:0.
        /// </summary>
        public bool backToMenu()
        {
            return _backToMenu && _scoreA + _scoreB == 0;
        }

        /// <summary>
        /// A goal within 10 time steps of the previous one by the same side, except the game's
        /// first goal.
        /// </summary>
        public bool isFastGoal()
        {
            if (_timeForGoalSound <= 10 && !isGoalAgainst() && !isFirstGoal())
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("FASTGOAL, TIME SINCE LAST GOAL:" + _timeForGoalSound);
                }
                return true;
            }
            return false;
        }

        public bool isFastGoalAgainst()
        {
            if (_timeForGoalSound <= 10 && isGoalAgainst())
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("FASTGOALAGAINST, TIME SINCE LAST GOAL:" + _timeForGoalSound);
                }
                return true;
            }
            return false;
        }

        public bool isGoalAgainst()
        {
            return !isFirstGoal() && _goalAgainst;
        }

        public bool isGoalMany()
        {
            return _goalManyHappened;
        }

        /// <summary>
        /// The first goal is recognised purely by the score total being 1.
        /// </summary>
        public bool isFirstGoal()
        {
            return (_scoreA + _scoreB).Equals(1);
        }


        /// <summary>
        /// Returning true resets the shared random-sound counter. That also holds back the score
        /// sound for 12 steps and the boring sound for 6.
        /// </summary>
        public bool isRandomSoundPlayable()
        {
            if (_isInGame && _timeSinceLastRandomSound >= 15 && _timeSinceLastBoringSound >= 15 && _gameTime >= 25 && _timeSinceLastGoal >= 13 && _timeSinceLastGoal < 200 && (_rndRandom.RandomChanceInPercent(12, false)))
            {

                if (_soundLogging)
                {
                    soundLogger.Debug("RANDOMSOUND IS PLAYABLE. GAMETIME:" + _gameTime + ", TIME SINCE LAST GOAL:" + _timeSinceLastGoal + ", TIME SINCE LAST RANDOMSOUND:" + _timeSinceLastRandomSound);
                }
                _timeSinceLastRandomSound = 0;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Also requires the score to differ from the one at the last score sound, so the same
        /// score is not announced twice in one game.
        /// </summary>
        public bool isScoreRandomSoundPlayable()
        {
            if (_isInGame && _gameTime >= 25 && _timeSinceLastRandomSound >= 12 && _timeSinceLastGoal >= 15 && _timeSinceLastGoal <= 200 && (_rndScoreRandom.RandomChanceInPercent(9, false)))
            {
                if (!_lastScoreSoundA.Equals(_scoreA) || !_lastScoreSoundB.Equals(_scoreB))
                {
                    if (_soundLogging)
                    {
                        soundLogger.Debug("SCORESOUND IS PLAYABLE, GAMETIME:" + _gameTime + ", LAST SCORESOUND:" + _scoreA + ":" + _scoreB + ", TIME SINCE LAST GOAL:" + _timeSinceLastGoal + ", TIME SINCE LAST RANDOMSOUND:" + _timeSinceLastRandomSound);
                    }
                    _lastScoreSoundA = _scoreA;
                    _lastScoreSoundB = _scoreB;
                    _timeSinceLastRandomSound = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets only the boring counter, which in turn holds back random sounds for 15 steps.
        /// </summary>
        public bool isBoringSoundPlayable()
        {
            if (_isInGame && _timeSinceLastBoringSound >= 25 && _timeSinceLastRandomSound >= 6 && _timeSinceLastGoal >= 40 && _timeSinceLastGoal < 200 && _rndBoring.RandomChanceInPercent(10, false))
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("BORINGSOUND IS PLAYABLE. TIME SINCE LAST BORING SOUND:" + _timeSinceLastBoringSound + ", TIME SINCE LAST GOAL:" + _timeSinceLastGoal);
                }
                _timeSinceLastBoringSound = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Has no one-shot flag, so it stays true until the next goal or a new game replaces the
        /// gap behind the latest goal.
        /// </summary>
        public bool isLateGoalSoundPlayable()
        {
            if (_isInGame && _timeForGoalSound >= 60)
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("LATEGOAL IS PLAYABLE. TIME SINCE LAST GOAL:" + _timeSinceLastGoal);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the series drop recorded at the latest goal is 4 or more for one side and the
        /// other side now has exactly 1 goal.
        /// </summary>
        public bool isBlindesHuhnGoalSoundPlayable()
        {
            if (_isInGame)
            {

                if ((_seriesDestroyedA <= -4 && _scoreB == 1) || (_seriesDestroyedB <= -4 && _scoreA == 1))
                {
                    if (_soundLogging)
                    {
                        soundLogger.Debug("BLINDESHUHN IS PLAYABLE.");
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// actualSeries must not be negative; values at or past the array end return false.
        /// </summary>
        public bool isSeriesGoalSoundPlayable(int gameParamNo, SoundItemAB[] seriesGoalSounds, int actualSeries, bool isPlayerB)
        {

            if (actualSeries >= seriesGoalSounds.Length)
            {
                return false;
            }

            bool soundPresent = seriesGoalSounds[actualSeries] != null &&
                ((isPlayerB && seriesGoalSounds[actualSeries].playerB.ContainsSoundFiles(gameParamNo)) ||
                (!isPlayerB && seriesGoalSounds[actualSeries].playerA.ContainsSoundFiles(gameParamNo)));

            if (seriesGoalSounds[actualSeries] != null && soundPresent)
            {

                if (_soundLogging)
                {
                    soundLogger.Debug("SERIESSOUND IS PLAYABLE");
                }
                return true;
            }
            return false;
        }

        public bool isGameOverCommentPlayable()
        {
            if (_gameOverAndCommentNotPlayed)
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("GAMEOVER-COMMENT IS PLAYABLE");
                }
                _gameOverAndCommentNotPlayed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the status is not yet a win, the flag stays armed and a later call can still succeed.
        /// </summary>
        public bool isWinSoundPlayable()
        {
            if (_gamestatus.Equals((int)GameValues.GAME_STATUS.WIN_A) || _gamestatus.Equals((int)GameValues.GAME_STATUS.WIN_B))
            {
                if (_winAndSoundNotPlayed)
                {
                    if (_soundLogging)
                    {
                        soundLogger.Debug("WIN-COMMENT IS PLAYABLE");
                    }
                    _winAndSoundNotPlayed = false;
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Fires once per game when the win target has grown since the game's first time step, e.g.
        /// from 6 to 7.
        /// </summary>
        public bool isOvertimeCommentPlayable()
        {
            if (_overtimeCommentNotPlayed && _goalsToWinWithoutOvertime.HasValue && _goalsToWinWithoutOvertime.Value < _goalsToWinWithOvertime && _isInGame)
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("OVERTIMECOMMENT IS PLAYABLE");
                }
                _overtimeCommentNotPlayed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Armed at game over and disarmed on a new game. It returns true once when neither side
        /// reached the latest win target, e.g. 4:3 with a target of 6.
        /// </summary>
        public bool isTimeIsUpSoundPlayable()
        {
            if (_scoreA < _goalsToWinWithOvertime && _scoreB < _goalsToWinWithOvertime && _gameOverAndTimeIsUpNotPlayed)
            {
                _gameOverAndTimeIsUpNotPlayed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// _gamestatusOld is the status before the latest update. So this holds only for the update
        /// where the status went from SUBGAME to GAME, and not if that update also brought a goal.
        /// </summary>
        public bool isMinigameEndSoundPlayable()
        {
            if (_isInGame && _gamestatus.Equals((int)GameValues.GAME_STATUS.GAME) && _gamestatusOld.Equals((int)GameValues.GAME_STATUS.SUBGAME) && !_goalHappened)
            {
                return true;
            }
            return false;
        }

        public bool isMoneySoundPlayable()
        {
            if (_moneyPaidAndSoundNotPlayed)
            {
                _moneyPaidAndSoundNotPlayed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires at most once per game, and only at 0:0 within the first 10 seconds.
        /// </summary>
        public bool isGameStartCommentPlayable()
        {

            if (_isInGame && _gameStartCommentNotPlayed && _scoreA == 0 && _scoreB == 0 && _gameTime < 10)
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("GAMESTARTCOMMENT IS PLAYABLE");
                }
                _gameStartCommentNotPlayed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// symbolNo is 1-based; above 6 gives false, and 0 or less would throw. The first counted
        /// hit of a symbol gives 1 and false; a second hit gives true.
        /// </summary>
        public bool isDrinkAlreadyEmpty(int symbolNo)
        {
            if (symbolNo > _drinkGameCount.Length)
            {
                return false;
            }

            return (_drinkGameCount[symbolNo - 1] > 1);
        }

        /// <summary>
        /// Fires once per new minute of game time, more than 15 steps after a goal; e.g. at 125
        /// seconds min is 2. _lastTimeSound starts at 0 each game, so the first minute never
        /// triggers.
        /// </summary>
        public bool isTimeSoundPlayable()
        {
            int min = _gameTime / 60; // get minutes without decimal points (negative number are rounded up)
            if (_isInGame && !(min).Equals(_lastTimeSound) && (_timeSinceLastGoal > 15))
            {
                if (_soundLogging)
                {
                    soundLogger.Debug("TIMESOUND IS PLAYABLE, GAMETIME:" + _gameTime + ", LAST TIME SOUND:" + _lastTimeSound + ", TIME SINCE LAST GOAL:" + _timeSinceLastGoal);
                }
                _lastTimeSound = min;
                return true;
            }
            return false;
        }

        public bool isGoalOverlayPlayable()
        {
            return _goalHappened;
        }

        /// <summary>
        /// _lastSubgameNo changes only during SUBGAME status, so the result persists after the
        /// subgame ends.
        /// </summary>
        public bool isBackToZeroPlayable()
        {
            return _lastSubgameNo == 10 || _lastSubgameNo == 11 || _lastSubgameNo == 12 || _lastSubgameNo == 18;
        }

        private double lastHelloSoundInMinutes()
        {
            return ((DateTime.Now - _lastHelloSoundTime).TotalMinutes);
        }

        /// <summary>
        /// Null means 3 minutes. It also requires 3 minutes since the last game over and since the
        /// last button push.
        /// </summary>
        public bool isHelloSoundPlayable(int? minutesInSettings)
        {
            if (minutesInSettings == null)
            {
                minutesInSettings = 3;
            }
            return lastHelloSoundInMinutes() > minutesInSettings && _lastGamePlayed.AddMinutes(3) < DateTime.Now && _lastButtonPushTime.AddMinutes(3) < DateTime.Now;
        }

        public void resetHelloSound()
        {
            _lastHelloSoundTime = DateTime.Now;
        }

        /// <summary>
        /// Ten or more pushes in close succession. Returning true clears the count and starts the
        /// 4-second window read by wasButtonSoundPlayed.
        /// </summary>
        public bool hasTooManyButtonPushes()
        {
            if (_buttonpushesCount >= 10)
            {
                _buttonpushesCount = 0;
                _lastButtonPushSoundTime = DateTime.Now;
                return true;
            }
            return false;
        }
        public void switchOnEasterEgg()
        {
            _easterEgg = true;
        }

        /// <summary>
        /// One-shot: true once after each switchOnEasterEgg.
        /// </summary>
        public bool isEasterEggOn()
        {
            if (_easterEgg)
            {
                _easterEgg = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs background files for this game parameter, then any one of three settings to be on.
        /// These are: an enabled mp3 folder with a path, background music when the file is music,
        /// or atmosphere when it is not. Unset settings are skipped.
        /// </summary>
        public bool isBackgroundSoundPlayable(int gameParamNo, SoundPackage package, Global.GlobalSettings settings)
        {
            if (package.background.ContainsSoundFiles(gameParamNo))
            {
                if (settings.useMp3Folder != null)
                {
                    if (settings.useMp3Folder.Value && string.IsNullOrEmpty(settings.mp3Folder) == false)
                    {
                        return true;
                    }
                }
                if (settings.soundBackground != null)
                {
                    if (settings.soundBackground.Value && package.backgroundIsMusic[gameParamNo])
                    {
                        return true;
                    }
                }
                if (settings.soundAtmosphere != null)
                {
                    if (settings.soundAtmosphere.Value && !package.backgroundIsMusic[gameParamNo])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool wasButtonSoundPlayed()
        {
            return _lastButtonPushSoundTime.AddSeconds(4) >= DateTime.Now;
        }

        private void drinkCountNullen()
        {
            for (int i = 0; i < _drinkGameCount.Length; i++)
            {
                _drinkGameCount[i] = 0;
            }
        }

        /// <summary>
        /// Logs the incoming snapshot's change flags, only when sound logging is on.
        /// </summary>
        private void LogKickerStatus(GameValues gameValues)
        {
            if (_soundLogging)
            {
                if (gameValues.gameParamChanged)
                {
                    soundLogger.Debug("GAME:" + gameValues.gameParamStringExt);
                }
                if (gameValues.scoreChanged)
                {
                    soundLogger.Debug("SCORE:" + gameValues.scoreA + ":" + gameValues.scoreB);
                }
                if (gameValues.gameStatusChanged)
                {
                    soundLogger.Debug("GAMESTATUS:" + gameValues.gameStatus);
                }
                if (gameValues.gameStarting)
                {
                    soundLogger.Debug("GAME STARTS!");
                }
            }
        }
    }
}
