/*
 * Picks and plays sounds for table-soccer tables on three WPF MediaPlayer instances: a background
 * music player, an effect player and an overlay player. CheckSounds is called with one table's
 * state and the global settings. It refreshes that table's SoundService (looked up by kicker
 * number), then walks a fixed sequence of event checks: reset, background start, easter egg, game
 * change, game start, payment, revert, win, final, goal, time up, minigame, game over, overtime,
 * timed, random and hello. Many of these checks return right after the sound they start. The three
 * "is playing" flags are shared state between those checks: the Play methods set them and the Stop
 * methods clear them, and each player's MediaEnded handler calls its Stop method. Every player
 * call is marshalled through that player's Dispatcher, and background songs are drawn from the
 * package or from a scanned mp3 folder.
 */
using privaLia.Global;
using privaLia.Settings;
using privaLia.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Remoting.Contexts;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Image = System.Windows.Controls.Image;

namespace privaLia.Sound
{
    /// <summary>
    /// One instance serves all tables, so the three players and their flags are shared by every
    /// table passed to CheckSounds; only the SoundService state is kept per table.
    /// </summary>
    public class SoundPlayerHandler
    {
        /// <summary>
        /// Debug output goes here only when _soundLogging is on, except for the "WAS EMPTY"
        /// messages in PlayEffectSound and PlayOverlaySound, which are written whatever
        /// _soundLogging is.
        /// </summary>
        private static readonly ILog soundLogger = LogManager.GetLogger("sound");

        /// <summary>
        /// Each of the three players has its own MediaEnded handler, wired in the constructor, that
        /// clears its playing flag when the file finishes.
        /// </summary>
        private MediaPlayer _backgroundPlayer = new MediaPlayer();
        /// <summary>
        /// Holds at most one effect at a time: a second PlayEffectSound in the same CheckSounds
        /// pass opens a new file on this player and replaces the first.
        /// </summary>
        private MediaPlayer _effectPlayer = new MediaPlayer();
        private MediaPlayer _goalOverlayPlayer = new MediaPlayer();


        /// <summary>
        /// Overwritten from settings on every CheckSounds call; until the first call it is 0.
        /// </summary>
        private int _currentVolumeBackground;
        /// <summary>
        /// Used for both effect and overlay volume; starts at 100 and is overwritten from settings
        /// on every CheckSounds call.
        /// </summary>
        private int _currentVolumeForeground = 100;

        /// <summary>
        /// One SoundService per kicker number, created lazily by GetSoundServiceOrCreateIt; the
        /// shown code never removes entries.
        /// </summary>
        private Dictionary<int, SoundService> _soundServices = new Dictionary<int, SoundService>();

        /// <summary>
        /// May be null when the constructor received null; getSoundPackageByPath checks for that.
        /// </summary>
        private ObservableCollection<SoundPackage> _soundPackages;

        /// <summary>
        /// Remembers recent background files so PlaySong can reject repeats; sized 25 in the
        /// constructor.
        /// </summary>
        private SoundHistory _soundHistory;

        /// <summary>
        /// The three flags are set to true before a Play method dispatches to its player and are
        /// cleared by the matching Stop method. Several branches of CheckSounds read
        /// _effectMusicIsPlaying to avoid talking over a running effect.
        /// </summary>
        private bool _bgMusicIsPlaying = false;
        private bool _effectMusicIsPlaying = false;
        private bool _overlayMusicIsPlaying = false;
        /// <summary>
        /// Copy of settings.logSound, refreshed at the start of each CheckSounds call; false before
        /// the first call.
        /// </summary>
        private bool _soundLogging = false;

        /// <summary>
        /// Collects every mp3 found by PopulateFolderMusicItem as full paths, which is why
        /// PlayBackgroundSound passes an empty folder prefix for it.
        /// </summary>
        private SoundItem _folderMusic = new SoundItem("foldermusic");
        /// <summary>
        /// Last folder handed to PopulateFolderMusicItem, compared in PlayBackgroundSound so the
        /// folder is rescanned only when the setting points somewhere else.
        /// </summary>
        private string _usedMp3Folder;

        /// <summary>
        /// Name of the last effect item started; it starts as "" so Equals can be called on it
        /// before any effect has played. It stops the reset sound from repeating and lets the
        /// welcome sound finish in CheckIfSoundStillNeeded.
        /// </summary>
        private string _lastPlayedEffect = "";
        /// <summary>
        /// Last background volume written, compared in SetBackgroundVolume to skip redundant volume
        /// updates.
        /// </summary>
        private int _lastBackgroundVolume;
        /// <summary>
        /// Used only through RandomChance(3) to sometimes skip the score-specific goal sounds.
        /// </summary>
        private RandomHelper _rnd = new RandomHelper();

        /// <summary>
        /// Setup tolerates a null package list: a note is shown and setup continues without
        /// packages.
        /// </summary>
        public SoundPlayerHandler(ObservableCollection<SoundPackage> soundPackages, GlobalSettings settings)
        {
            _soundPackages = soundPackages;
            // The note is shown and construction continues, so later lookups must cope with
            // _soundPackages being null.
            if (soundPackages == null)
            {
                Translator.ShowNote("foldermissing", "sounds");
            }
            // Each end event routes to the matching Stop method; this is how the playing flags get
            // reset after a file finishes on its own.
            _backgroundPlayer.MediaEnded += new EventHandler(OnBackgroundMusicEnded);
            _effectPlayer.MediaEnded += new EventHandler(OnEffectMusicEnded);
            _goalOverlayPlayer.MediaEnded += new EventHandler(OnOverlayMusicEnded);

            _soundHistory = new SoundHistory(25);
            // useMp3Folder is a nullable bool, so the null test and the == true comparison
            // together treat a missing value as off.
            if (settings.useMp3Folder != null && settings.useMp3Folder == true)
            {
                if (settings.mp3Folder != null)
                {
                    PopulateFolderMusicItem(settings.mp3Folder);
                }
            }
        }
        /// <summary>
        /// Check sounds
        /// </summary>
        public void CheckSounds(SoccerTable soccerTable, GlobalSettings settings, bool multiTables)
        {
            // CheckSounds runs one table's state against the package events in priority order. A
            // missing table or missing settings is ignored silently, and nothing is stopped.
            if (settings == null || soccerTable == null)
            {
                return;
            }

            // GetValueOrDefault turns an unset logSound into false.
            this._soundLogging = settings.logSound.GetValueOrDefault();

            //find package
            int gameParamNo = soccerTable.gameValues.gameParamNo;
            // Game parameter 5 borrows the tournament game's parameter, and every package lookup
            // indexed by gameParamNo below sees the substituted number. A few checks read
            // soccerTable.gameValues.gameParamNo directly and so still see the raw value.
            if (gameParamNo == 5)
            {
                gameParamNo = soccerTable.tournamentFakeGameParamNo; //use gameParamNo of tournamentgame instead
            }

            //default from settings in the first row
            this._currentVolumeBackground = (int)settings.soundVolumeBackground;
            // The volumes are re-read on every call, so a settings change takes effect on the next
            // pass; SetBackgroundVolume then pushes the background value to the player only if it
            // differs from the last one written.
            this._currentVolumeForeground = (int)settings.soundVolumeForeground;

            if (soccerTable.soundPackage != null)
            {
                SetBackgroundVolume(soccerTable.soundPackage.background);
            }

            //get soundservice
            SoundService kickerSoundService = GetSoundServiceOrCreateIt(soccerTable.kickerNo);
            // The service is updated before the sound-off check so its per-table counters and
            // flags stay current even while sound is disabled.
            kickerSoundService.UpdateValues(soccerTable.gameValues, soccerTable.winGoals, _soundLogging);


            //if sound is turned off
            if (settings.soundActivate == null || settings.soundActivate == false)
            {
                // Sound switched off, or the setting unset, silences all three players and ends
                // the pass.
                StopBackgroundSound();
                StopOverlaySound();
                StopEffectSound();
                return;
            }

            // A table without a package, or with a package that has no filePath, gets no sounds.
            // Every branch below relies on currentPackage being non-null.
            if (soccerTable.soundPackage == null || soccerTable.soundPackage.filePath == null)
            {
                return;
            }

            SoundPackage currentPackage = soccerTable.soundPackage;


            // The reset effect is played once per reset: after it starts, _lastPlayedEffect equals
            // its name and this branch is skipped, so a later pass with resetHappened still set
            // falls through to the normal checks. Everything is stopped first so the reset sound
            // plays alone.
            if (soccerTable.gameValues.resetHappened && !_lastPlayedEffect.Equals(currentPackage.reset.name))
            {
                StopBackgroundSound();
                StopEffectSound();
                StopOverlaySound();
                PlayEffectSound(currentPackage.reset, gameParamNo, currentPackage.folderPath,
                    currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                return;
            }

            //start music for game
            if (kickerSoundService.isBackgroundSoundPlayable(gameParamNo, currentPackage, settings) && soccerTable.gameValues.gameStatus >= 5)
            {
                // Background music starts only when the service allows it, gameStatus is at least
                // 5, the table is in a game and no song is already running. Otherwise, with a
                // single table and no effect running, the shared background player is stopped;
                // with several tables one table's state does not stop it here.
                if (!_bgMusicIsPlaying && soccerTable.gameValues.isInGame)
                {
                    //play background sound
                    PlayBackgroundSound(currentPackage, gameParamNo, settings);
                }
            }
            else if(!multiTables && !_effectMusicIsPlaying)
            {
                StopBackgroundSound();
            }


           

            // The easter egg plays with the background paused and ends the pass, so it takes
            // precedence over every event below.
            if (currentPackage.easterEgg != null && currentPackage.easterEgg.containsAnyFiles && kickerSoundService.isEasterEggOn())
            {
                PlayEffectSound(currentPackage.easterEgg, gameParamNo, currentPackage.folderPath, true);
                return;
            }

            //game change
            if (!multiTables && settings.soundGameChange.HasValue && settings.soundGameChange.Value && soccerTable.gameValues.gameParamChanged)
            {
                // A game change is announced only for a single table with the soundGameChange
                // setting on. The gameChanged effect is followed by an optional too-many-pushes
                // overlay and then, if explanations are on, an explanation overlay. This branch
                // returns in every case.
                PlayEffectSound(currentPackage.gameChanged, gameParamNo, currentPackage.folderPath,
                    currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                
                    // The too-many-pushes overlay needs files for this game parameter and a
                    // positive hasTooManyButtonPushes from the service.
                    if(currentPackage.tooManyPushes != null && currentPackage.tooManyPushes.ContainsSoundFiles(gameParamNo))
                    {
                        if (kickerSoundService.hasTooManyButtonPushes())
                        {
                            PlayOverlaySound(currentPackage.tooManyPushes, gameParamNo,
                            currentPackage.folderPath, true);
                        }
                        // When the service reports a button sound and the overlay player is busy,
                        // the explanation is skipped so it does not replace that overlay.
                        if(kickerSoundService.wasButtonSoundPlayed() && _overlayMusicIsPlaying)
                        {
                            return; //no explanation
                        }
                       
                    }
                    
               

                // Explanation variants are matched on the game parameter and the table's target.
                // For example, gameParamNo 0 with goalsToWin 10 picks gameExplanation10, while
                // gameParamNo 0 with goalsToWin 8 falls through to the generic gameExplanation.
                if (settings.soundExplanations.GetValueOrDefault())
                {
                        // Each variant is used only when its item exists and has files; a missing
                        // variant falls through to the next check.
                        if (gameParamNo== 0 && soccerTable.settingInterface.goalsToWin == 6 && currentPackage.gameExplanation6 != null && currentPackage.gameExplanation6.containsAnyFiles)
                        {
                            PlayOverlaySound(currentPackage.gameExplanation6, gameParamNo,
                                currentPackage.folderPath, true);
                            return;
                        }
                        if (gameParamNo == 0 && soccerTable.settingInterface.goalsToWin == 10 && currentPackage.gameExplanation10 != null && currentPackage.gameExplanation10.containsAnyFiles)
                        {
                            PlayOverlaySound(currentPackage.gameExplanation10, gameParamNo,
                              currentPackage.folderPath, true);
                            return;
                        }
                    if (gameParamNo == 1 && soccerTable.settingInterface.seriesToWin == 3 && currentPackage.gameExplanation3 != null && currentPackage.gameExplanation3.containsAnyFiles)
                        {
                            PlayOverlaySound(currentPackage.gameExplanation3, gameParamNo,
                                currentPackage.folderPath, true);
                            return;
                        }
                    
                        // Generic fallback; PlayOverlaySound returns quietly if this item is null
                        // or empty.
                        PlayOverlaySound(currentPackage.gameExplanation, gameParamNo,
                            currentPackage.folderPath, true);                 
                }

                // Returning here also keeps game start, payment and goal sounds out of the same
                // pass as a game change.
                return;
            }

            //game start
            if (!multiTables && kickerSoundService.isGameStartCommentPlayable())
            {
                // Any running overlay is stopped before the start sound. The start branch does not
                // return, so a payment sound in the same pass opens on the same effect player and
                // replaces it.
                StopOverlaySound();
                if (settings.soundExplanations.HasValue && settings.soundExplanations.Value
                      && currentPackage.gameStart.ContainsSoundFiles(gameParamNo))
                {
                    PlayEffectSound(currentPackage.gameStart, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                }
                else
                {
                    PlayEffectSound(currentPackage.gameStartDefault, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                }
                
            }

            //pay
            if(!multiTables && settings.soundPay.HasValue && settings.soundPay.Value)
            {
                // The money sound needs a single table, the soundPay setting on and the service's
                // consent; once the pay effect is started the pass ends at the return below.
                if (kickerSoundService.isMoneySoundPlayable())
                {
                    
                    PlayEffectSound(currentPackage.pay, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    
                    // An explanation follows only with explanations on, gameStatus above 3, and
                    // the table neither in a game nor at game over.
                    if (settings.soundExplanations.GetValueOrDefault()
                        && soccerTable.gameValues.gameStatus > 3 && !soccerTable.gameValues.isInGameOrGameOver)
                    {
                        // The left-coin explanation is chosen by the exact paymentType string
                        // "coinleft", card payment by settings.isCardPayment(), and the generic
                        // explanation otherwise. generalExplanationCard and generalExplanation are
                        // dereferenced without a null check, so the package must supply them.
                        if(settings.paymentType == "coinleft" && currentPackage.generalExplanationLeft != null && currentPackage.generalExplanationLeft.ContainsSoundFiles(gameParamNo))
                        {
                            PlayOverlaySound(currentPackage.generalExplanationLeft, gameParamNo,
                                currentPackage.folderPath, true);
                            return;
                        }
                        else if(settings.isCardPayment() && currentPackage.generalExplanationCard.containsAnyFiles)
                        {
                            PlayOverlaySound(currentPackage.generalExplanationCard, gameParamNo,
                                currentPackage.folderPath, true);
                            return;
                        } else if(currentPackage.generalExplanation.containsAnyFiles)
                        {
                            PlayOverlaySound(currentPackage.generalExplanation, gameParamNo,
                                currentPackage.folderPath, true);
                        }
                       
                    } 
                    

                    // Reached whether or not an explanation played, so a payment always ends the
                    // pass once the money sound was allowed.
                    return;
                }
            }


            //revert
            if (soccerTable.gameValues.scoreChanged && soccerTable.gameValues.isScoreRevert && !soccerTable.gameValues.isNewGame && !kickerSoundService.backToMenu())
            {
                // A revert is voiced only when exactly one side's score changed; if both changed,
                // neither branch runs and the pass continues to the win and goal checks. In each
                // branch the overlay is started before the effect.
                if (soccerTable.gameValues.scoreBChanged && !soccerTable.gameValues.scoreAChanged)
                {
                    // In game parameter 3, a score that fell back to zero plays backToZero with
                    // the overlay forced on. The normal revert path lets the overlay through only
                    // for game parameters 1 and 3.
                    if (gameParamNo == 3 && soccerTable.gameValues.isGoalsBackToZero && kickerSoundService.isBackToZeroPlayable())
                    {
                        PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, true);
                        PlayEffectSound(currentPackage.backToZero.playerB, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    }
                    else
                    {
                        PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, gameParamNo == 1 || gameParamNo == 3);
                        PlayEffectSound(currentPackage.revert.playerB, gameParamNo, currentPackage.folderPath, 
                            currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    }
                    return;
                }
                else if (soccerTable.gameValues.scoreAChanged && !soccerTable.gameValues.scoreBChanged)
                {
                    if (gameParamNo == 3 && soccerTable.gameValues.isGoalsBackToZero && kickerSoundService.isBackToZeroPlayable())
                    {
                        PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, true);
                        PlayEffectSound(currentPackage.backToZero.playerA, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    }
                    else
                    {
                        PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, gameParamNo == 1 || gameParamNo == 3);
                        PlayEffectSound(currentPackage.revert.playerA, gameParamNo, currentPackage.folderPath, 
                            currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    }
                    return;

                }
            }

            //win
            if (soccerTable.gameValues.scoreChanged && soccerTable.gameValues.isWin && kickerSoundService.isWinSoundPlayable())
            {
                // PlayWinSound chooses the A or B variant from isWinB and starts the overlay only
                // if the win effect actually played.
                PlayWinSound(gameParamNo, currentPackage, soccerTable.gameValues.isWinB);
                return;
            }

            //final
            if (gameParamNo != 2 && soccerTable.gameValues.scoreChanged && soccerTable.gameValues.gameStatusChanged && soccerTable.gameValues.isFinal && !soccerTable.gameValues.isGoalRevert)
            {
                // Final sounds are skipped for game parameter 2 and for goal reverts, and need
                // both a score change and a status change in the same pass.
                PlayFinalSound(gameParamNo, currentPackage, soccerTable.gameValues.isFinalB);
                return;
            }


            //goal
            if (soccerTable.gameValues.scoreChanged && !kickerSoundService.backToMenu())
            {
                // The goal chain tries special sounds in a fixed order. Each candidate calls
                // PlayEffectSound only after its cheaper conditions hold, and a false return (no
                // files) moves on to the next candidate. The first one that plays adds the goal
                // overlay, gated by isGoalOverlayPlayable, and returns.
                if (soccerTable.gameValues.scoreAChanged)
                {
                    // The A branch runs when only A scored, or when both changed on the first
                    // goal. For example, both sides changing on the first goal with no special
                    // sound available passes through both player branches without playing, because
                    // the plain-goal checks need only one side changed, and ends in bothChanged
                    // below.
                    if (!soccerTable.gameValues.scoreBChanged || kickerSoundService.isFirstGoal())
                    {
                        // goalMany is tried only in game parameter 3 and only when the service
                        // reports isGoalMany.
                        if (gameParamNo == 3 && kickerSoundService.isGoalMany() &&
                            PlayEffectSound(currentPackage.goalMany.playerA, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        // Drink sounds are used only in game parameter 2; the item is looked up by
                        // randomTextA, and its files are checked against the raw game parameter.
                        if (gameParamNo == 2 &&
                            (currentPackage.drinkSounds[soccerTable.gameValues.randomTextA].playerA.ContainsSoundFiles(soccerTable.gameValues.gameParamNo))
                            && PlayDrinkSound(ref soccerTable, ref currentPackage, false))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFirstGoal() && currentPackage.goalFirst.playerA.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalFirst.playerA, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath,kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isBlindesHuhnGoalSoundPlayable() && currentPackage.goalBlindesHuhn.playerA.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalBlindesHuhn.playerA, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFastGoal() && currentPackage.goalFast.playerA.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalFast.playerA, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFastGoalAgainst() && currentPackage.goalFastAgainst.playerA.ContainsSoundFiles(gameParamNo) &&
                           PlayEffectSound(currentPackage.goalFastAgainst.playerA, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        // The score cell is indexed as [scorer's score, opponent's score], for
                        // example A scoring to 3:1 reads [3,1].playerA. Scores above 10 skip this,
                        // so the array must cover at least 0 to 10 on both axes. The sound is also
                        // skipped whenever RandomChance(3) returns true.
                        if (soccerTable.gameValues.scoreB <= 10 && soccerTable.gameValues.scoreA <= 10
                            && currentPackage.scoreGoalSounds[soccerTable.gameValues.scoreA, soccerTable.gameValues.scoreB].playerA.ContainsSoundFiles(gameParamNo) && 
                            !_rnd.RandomChance(3) &&
                           PlayEffectSound(currentPackage.scoreGoalSounds[soccerTable.gameValues.scoreA, soccerTable.gameValues.scoreB].playerA, gameParamNo,
                            currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }

                        // The series index is bounds-checked against the array length before it is
                        // read, and the service gets the final say through
                        // isSeriesGoalSoundPlayable with false for player A.
                        if (currentPackage.goalSeriesSounds.Length > soccerTable.gameValues.playerASeries && currentPackage.goalSeriesSounds[soccerTable.gameValues.playerASeries].playerA.ContainsSoundFiles(soccerTable.gameValues.gameParamNo) && kickerSoundService.isSeriesGoalSoundPlayable(gameParamNo, currentPackage.goalSeriesSounds, soccerTable.gameValues.playerASeries, false) &&
                         PlayEffectSound(currentPackage.goalSeriesSounds[soccerTable.gameValues.playerASeries].playerA,
                                gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }

                        // Last special candidate before the plain goal sound.
                        if (kickerSoundService.isLateGoalSoundPlayable() && currentPackage.goalLate.playerA.ContainsSoundFiles(gameParamNo) &&
                           PlayEffectSound(currentPackage.goalLate.playerA, gameParamNo, currentPackage.folderPath,
                            currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }

                        // The plain goal sound runs only when just one side changed; with both
                        // changed the pass falls on to the B branch and then to bothChanged.
                        if (!soccerTable.gameValues.scoreAChanged || !soccerTable.gameValues.scoreBChanged)
                        {
                            PlayEffectSound(currentPackage.goal.playerA, gameParamNo, currentPackage.folderPath,
                                currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                            PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                    }
                }
                // Mirror of the A chain, with playerB items and true passed where the A chain
                // passes false.
                if (soccerTable.gameValues.scoreBChanged)
                {
                    // Entered for a lone B goal, or for the first goal when both changed and the A
                    // chain did not return.
                    if (!soccerTable.gameValues.scoreAChanged || kickerSoundService.isFirstGoal())
                    {
                        if (gameParamNo == 3 && kickerSoundService.isGoalMany() &&
                            PlayEffectSound(currentPackage.goalMany.playerB, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (gameParamNo == 2 &&
                            (currentPackage.drinkSounds[soccerTable.gameValues.randomTextB].playerB.ContainsSoundFiles(soccerTable.gameValues.gameParamNo))
                            && PlayDrinkSound(ref soccerTable, ref currentPackage, true))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFirstGoal() && currentPackage.goalFirst.playerB.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalFirst.playerB, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isBlindesHuhnGoalSoundPlayable() && currentPackage.goalBlindesHuhn.playerB.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalBlindesHuhn.playerB, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFastGoal() && currentPackage.goalFast.playerB.ContainsSoundFiles(gameParamNo) &&
                            PlayEffectSound(currentPackage.goalFast.playerB, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        if (kickerSoundService.isFastGoalAgainst() && currentPackage.goalFastAgainst.playerB.ContainsSoundFiles(gameParamNo) &&
                          PlayEffectSound(currentPackage.goalFastAgainst.playerB, gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                        // Indexed [scoreB, scoreA], so B scoring to 1:3 (A 1, B 3) reads
                        // [3,1].playerB, the mirror of A's cell.
                        if (soccerTable.gameValues.scoreB <= 10 && soccerTable.gameValues.scoreA <= 10
                            && currentPackage.scoreGoalSounds[soccerTable.gameValues.scoreB, soccerTable.gameValues.scoreA].playerB.ContainsSoundFiles(gameParamNo)
                            && !_rnd.RandomChance(3) &&
                            PlayEffectSound(currentPackage.scoreGoalSounds[soccerTable.gameValues.scoreB, soccerTable.gameValues.scoreA].playerB,
                            gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }

                        //new Series to WinSounds
                        if(currentPackage.goalSeriesSounds.Length > soccerTable.gameValues.playerBSeries && currentPackage.goalSeriesSounds[soccerTable.gameValues.playerBSeries].playerB.ContainsSoundFiles(soccerTable.gameValues.gameParamNo ) && kickerSoundService.isSeriesGoalSoundPlayable(gameParamNo, currentPackage.goalSeriesSounds, soccerTable.gameValues.playerBSeries, true) &&
                          PlayEffectSound(currentPackage.goalSeriesSounds[soccerTable.gameValues.playerBSeries].playerB,
                                gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }

                        if (kickerSoundService.isLateGoalSoundPlayable() && currentPackage.goalLate.playerB.ContainsSoundFiles(gameParamNo) &&
                           PlayEffectSound(currentPackage.goalLate.playerB, gameParamNo, currentPackage.folderPath,
                            currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                        {
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }



                        // Same single-side guard as for A; when both changed, the pass reaches the
                        // bothChanged block.
                        if (!soccerTable.gameValues.scoreAChanged || !soccerTable.gameValues.scoreBChanged)
                        {
                            PlayEffectSound(currentPackage.goal.playerB, gameParamNo, currentPackage.folderPath,
                                currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                            PlayOverlaySound(currentPackage.goalOverlay.playerB, gameParamNo, currentPackage.folderPath, kickerSoundService.isGoalOverlayPlayable());
                            return;
                        }
                    }
                }
                // Used when both scores changed together and no side-specific sound returned
                // first. The A overlay is forced on because no single scorer is chosen.
                if (soccerTable.gameValues.scoreAChanged && soccerTable.gameValues.scoreBChanged)
                {
                    PlayEffectSound(currentPackage.bothChanged, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    PlayOverlaySound(currentPackage.goalOverlay.playerA, gameParamNo, currentPackage.folderPath, true);
                    return;
                }
            }


            // The time-up effect does not return. Because it sets _effectMusicIsPlaying, the
            // game-over comments below are skipped in the same pass.
            if (soccerTable.gameValues.gameStatusChanged && soccerTable.gameValues.isGameOver && kickerSoundService.isTimeIsUpSoundPlayable())
            {
                PlayEffectSound(currentPackage.timeIsUp, gameParamNo, currentPackage.folderPath,
                    currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
            }

            //minigame
            if(soccerTable.gameValues.gameStatusChanged && soccerTable.gameValues.gameStatus == (byte)GameValues.GAME_STATUS.SUBGAME)
            {
                // Entered only on the pass where the status switches to SUBGAME. The minigame's
                // own sound is used if it exists and has files, otherwise minigameDefault; the
                // branch always ends the pass.
                if (currentPackage.minigameSounds[soccerTable.gameValues.subgameParamNo] != null 
                    && currentPackage.minigameSounds[soccerTable.gameValues.subgameParamNo].ContainsSoundFiles(gameParamNo))
                {
                    // With explanations on and an explanation available, the explanation becomes
                    // the effect. minigamesoundWhileExplanation then decides whether the minigame
                    // sound itself or subgameOverlay runs on the overlay player.
                    if (settings.soundExplanations.GetValueOrDefault()
                        && currentPackage.minigameSoundsExplanation[soccerTable.gameValues.subgameParamNo].ContainsSoundFiles(gameParamNo)
                        && currentPackage.minigameSounds[soccerTable.gameValues.subgameParamNo].ContainsSoundFiles(gameParamNo))
                    {
                        if (currentPackage.minigamesoundWhileExplanation)
                        {
                            PlayEffectSound(currentPackage.minigameSoundsExplanation[soccerTable.gameValues.subgameParamNo], gameParamNo, currentPackage.folderPath,
                           currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                            PlayOverlaySound(currentPackage.minigameSounds[soccerTable.gameValues.subgameParamNo], gameParamNo, currentPackage.folderPath, true);
                        }
                        else
                        {
                            PlayEffectSound(currentPackage.minigameSoundsExplanation[soccerTable.gameValues.subgameParamNo], gameParamNo, currentPackage.folderPath,
                          currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                            PlayOverlaySound(currentPackage.subgameOverlay, gameParamNo, currentPackage.folderPath, true);
                        }
                        

                    }

                    else
                    {
                        // Without an explanation, the minigame sound is the effect and
                        // subgameOverlay plays beside it.
                        PlayEffectSound(currentPackage.minigameSounds[soccerTable.gameValues.subgameParamNo], gameParamNo, currentPackage.folderPath,
                           currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                        PlayOverlaySound(currentPackage.subgameOverlay, gameParamNo, currentPackage.folderPath, true);
                    }
                    
                }
                else
                {
                    PlayEffectSound(currentPackage.minigameDefault, gameParamNo, currentPackage.folderPath,
                     currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    PlayOverlaySound(currentPackage.subgameOverlay, gameParamNo, currentPackage.folderPath, true);
                }
                return;
            }
            // Runs on any status change the service accepts, without returning, so later checks
            // may still replace it on the effect player.
            if(soccerTable.gameValues.gameStatusChanged && kickerSoundService.isMinigameEndSoundPlayable())
            {
                PlayEffectSound(currentPackage.minigameEnd, gameParamNo, currentPackage.folderPath,
                     currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
            }

            //game over and draw
            if (!multiTables && !_effectMusicIsPlaying && soccerTable.gameValues.isGameOver)
            {
                // Evaluated once and reused by every comment below. Clear win is tried first, then
                // narrow win, then draw, then the generic win comment, and each one needs files
                // for this game parameter.
                bool gameOverCommentPlayable = kickerSoundService.isGameOverCommentPlayable();
                if (kickerSoundService.isClearWin() && currentPackage.winCommentClear.ContainsSoundFiles(gameParamNo) && gameOverCommentPlayable)
                {
                    PlayEffectSound(currentPackage.winCommentClear, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    return;
                }

                if (kickerSoundService.isNarrowWin() && currentPackage.winCommentNarrow.ContainsSoundFiles(gameParamNo) && gameOverCommentPlayable)
                {
                    PlayEffectSound(currentPackage.winCommentNarrow, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    return;
                }

                if (soccerTable.gameValues.isDraw && gameOverCommentPlayable)
                {
                    PlayEffectSound(currentPackage.draw, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    return;
                }

                if (gameOverCommentPlayable)
                {
                    PlayEffectSound(currentPackage.winComment, gameParamNo, currentPackage.folderPath,
                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]);
                    return;
                }
            }

            //overtime
            if (!multiTables && !_effectMusicIsPlaying && kickerSoundService.isOvertimeCommentPlayable() && !gameParamNo.Equals(3)
              && PlayEffectSound(currentPackage.overtimeComment, gameParamNo, currentPackage.folderPath,
                                    currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
            {
                // Overtime ends the pass only if its effect actually started; an empty item lets
                // the timed sounds run.
                return;
            }


            //time sounds don't play in global mode
            if (!multiTables && !_effectMusicIsPlaying 
                && !gameParamNo.Equals(3))
            {
                // Integer division picks one slot per started minute, for example gameTime 125
                // gives index 2. The slot must be inside the array, non-null and have files.
                int timeIndex = soccerTable.gameValues.gameTime / 60;

                if ((timeIndex < currentPackage.timeSounds.Length)
                        && currentPackage.timeSounds[timeIndex] != null
                        && currentPackage.timeSounds[timeIndex].ContainsSoundFiles(gameParamNo)
                        && kickerSoundService.isTimeSoundPlayable()
                    && PlayEffectSound(currentPackage.timeSounds[timeIndex], gameParamNo, currentPackage.folderPath,
                                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo])
                         )
                {
                    return;
                }
            }

            //time sounds don't play in global mode
            if (!multiTables && !gameParamNo.Equals(3)
               && soccerTable.gameValues.isInGame && !_effectMusicIsPlaying)
            {
                //random 
                if ((currentPackage.boring != null && currentPackage.boring.ContainsSoundFiles(gameParamNo)) && kickerSoundService.isBoringSoundPlayable()
                    && PlayEffectSound(currentPackage.boring, gameParamNo, currentPackage.folderPath,
                                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                {
                    // Idle sounds run only while in a game with no effect running; a single sound
                    // that actually starts ends the pass.
                    return;
                }

                // Either score orientation having files is enough to ask the service, which picks
                // the actual item with findScoreRandomSound. That item is checked again before
                // playing.
                if ((currentPackage.scoreRandomSounds[soccerTable.gameValues.scoreA, soccerTable.gameValues.scoreB].ContainsSoundFiles(soccerTable.gameValues.gameParamNo)
                    || currentPackage.scoreRandomSounds[soccerTable.gameValues.scoreB, soccerTable.gameValues.scoreA].ContainsSoundFiles(soccerTable.gameValues.gameParamNo)) && kickerSoundService.isScoreRandomSoundPlayable())
                {
                    SoundItem randomScore = kickerSoundService.findScoreRandomSound(currentPackage.scoreRandomSounds);
                    if (randomScore.ContainsSoundFiles(gameParamNo) && PlayEffectSound(randomScore, gameParamNo, currentPackage.folderPath,
                                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                    {
                        return;
                    }
                }

                // Generic random sound, tried last among the idle sounds.
                if (currentPackage.random.ContainsSoundFiles(gameParamNo) && kickerSoundService.isRandomSoundPlayable()
                   && PlayEffectSound(currentPackage.random, gameParamNo, currentPackage.folderPath,
                                        currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
                {
                    return;
                }
            }

            //iterate hello sound

            if(settings.soundHello != null && settings.soundHello == true && soccerTable.gameValues.gameStatus != 1) //ready
            {
                // The hello sound is for a single table, outside a game, once the service decides
                // the interval from soundHelloMin has passed. gameStatus 1 is excluded by the
                // enclosing check.
                if (!multiTables && !soccerTable.gameValues.isInGame && kickerSoundService.isHelloSoundPlayable(settings.soundHelloMin))
                {
                    SoundItem currentHelloSong = currentPackage.hello;
                    String currentHelloFolder = currentPackage.folderPath;
                    // A configured soundHelloFile replaces the package's hello item. The full path
                    // is stored and the folder prefix is set to "" so concatenation leaves it
                    // unchanged; if the file does not exist the new item stays empty and nothing
                    // plays.
                    if (!string.IsNullOrWhiteSpace(settings.soundHelloFile))
                    {
                        currentHelloSong = new SoundItem("hello");
                        currentHelloFolder = "";
                        if (File.Exists(settings.soundHelloFile))
                        {
                            currentHelloSong.AddSoundFilesForAllGames(settings.soundHelloFile, 1);
                        }
                    }
                    if(currentHelloSong != null && currentHelloSong.ContainsSoundFiles(gameParamNo)) { 
                        PlayEffectSound(currentHelloSong, gameParamNo, currentHelloFolder, true);
                        // The service's hello timer is reset only after a hello actually started,
                        // so an empty item leaves it due on later passes.
                        kickerSoundService.resetHelloSound();
                    }
                }
            }

        }

        /// <summary>
        /// Linear search by exact filePath. It returns null for a null or empty path, a null list
        /// or no match, and each package's filePath must be non-null for Equals to be called.
        /// </summary>
        public SoundPackage getSoundPackageByPath(string soundPackagePath)
        {
            if (soundPackagePath != null && soundPackagePath != "" && this._soundPackages != null)
            {
                foreach (SoundPackage package in this._soundPackages)
                {
                    if (package.filePath.Equals(soundPackagePath))
                    {
                        return package;
                    }
                }
            }
            return null;
        }

       

        /// <summary>
        /// Decides whether the players may keep running between table updates.
        /// </summary>
        public void CheckIfSoundStillNeeded(GlobalSettings globalSettings, bool anyWebTableUpdating, bool localTablesExisting)
        {
            // && binds tighter than ||, so this reads as (no web table updating and no local
            // tables) or sound off or unset.
            if (!anyWebTableUpdating && !localTablesExisting
               || globalSettings.soundActivate == null || globalSettings.soundActivate == false)
            {
                // While the welcome sound is the last effect started, nothing is stopped, so it
                // can finish even with no tables present.
                if (!_lastPlayedEffect.Equals("welcomeSound"))
                {
                    StopBackgroundSound();
                    StopEffectSound();
                    StopOverlaySound();
                }

            }
            else if (!globalSettings.soundBackground.GetValueOrDefault())
            {
                // With background music off, the background player keeps running only if the
                // atmosphere setting is on.
                if (!globalSettings.soundAtmosphere.GetValueOrDefault())
                {
                    StopBackgroundSound();
                }

            }
        }

        /// <summary>
        /// Records the folder even when it does not exist, so PlayBackgroundSound will not rescan
        /// the same missing path on every song.
        /// </summary>
        public void PopulateFolderMusicItem(string folderPath)
        {
            _usedMp3Folder = folderPath;
            _folderMusic.Clear();
            if (folderPath != null && Directory.Exists(folderPath))
            {
                DirectoryInfo d = new DirectoryInfo(folderPath);

                // The search is recursive, and each mp3 is added under its full path for all game
                // parameters.
                foreach (FileInfo f in d.GetFiles("*.mp3", SearchOption.AllDirectories))
                {
                    _folderMusic.AddSoundFilesForAllGames(f.FullName, 1);
                }
            }


        }

        public void PlayWelcomeSound()
        {
            SoundItem welcomeMusic= new SoundItem("welcomeSound");
            // Registered for game parameter 0 only, as a file name relative to the application
            // folder.
            welcomeMusic.AddSoundFilesForGame(0, "welcomeSound.mp3", 1);
            // The item name "welcomeSound" is what CheckIfSoundStillNeeded checks to avoid
            // stopping it early.
            PlayEffectSound(welcomeMusic, 0, FolderHelper.APP_FOLDER, true);
        }

        /// <summary>
        /// Creates the table's service if needed, so the easter egg can be armed before the table's
        /// first CheckSounds call.
        /// </summary>
        public void SwitchEasterEggOn(int kickerNo)
        {
            GetSoundServiceOrCreateIt(kickerNo).switchOnEasterEgg();
        }

        /// <summary>
        /// Returns true only if an effect was started. drinkEmpty is preferred when it has files
        /// and the service reports that drink index as already empty; otherwise the drink item at
        /// the random index is played.
        /// </summary>
        private bool PlayDrinkSound(ref SoccerTable soccerTable, ref SoundPackage currentPackage, bool isPlayerB)
        {
            if (!isPlayerB && soccerTable.gameValues.randomTextA > 0)
            {

                // _soundServices is read with the indexer, so CheckSounds must already have
                // created this table's service; it does so before the goal chain.
                if (currentPackage.drinkEmpty.GetByBoolean(isPlayerB).ContainsSoundFiles(soccerTable.gameValues.gameParamNo) && _soundServices[soccerTable.kickerNo].isDrinkAlreadyEmpty(soccerTable.gameValues.randomTextA))
                {
                    return PlayEffectSound(currentPackage.drinkEmpty.GetByBoolean(isPlayerB), soccerTable.gameValues.gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[soccerTable.gameValues.gameParamNo]);
                }
                return PlayEffectSound(currentPackage.drinkSounds[soccerTable.gameValues.randomTextA].GetByBoolean(isPlayerB), soccerTable.gameValues.gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[soccerTable.gameValues.gameParamNo]);

            }
            else if (soccerTable.gameValues.randomTextB > 0)
            {
                if (currentPackage.drinkEmpty.GetByBoolean(isPlayerB).ContainsSoundFiles(soccerTable.gameValues.gameParamNo) && _soundServices[soccerTable.kickerNo].isDrinkAlreadyEmpty(soccerTable.gameValues.randomTextB))
                {
                    return PlayEffectSound(currentPackage.drinkEmpty.GetByBoolean(isPlayerB), soccerTable.gameValues.gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[soccerTable.gameValues.gameParamNo]);
                }
                return PlayEffectSound(currentPackage.drinkSounds[soccerTable.gameValues.randomTextB].GetByBoolean(isPlayerB), soccerTable.gameValues.gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[soccerTable.gameValues.gameParamNo]);
            }
            // A random index of 0 or less for both players plays nothing, and the goal chain moves
            // on to the next candidate.
            return false;
        }
        /// <summary>
        /// The flag is cleared before the dispatch, so CheckSounds may start a new song on a later
        /// pass. Setting Clock to null detaches any clock before Stop.
        /// </summary>
        public void StopBackgroundSound()
        {
            if (_bgMusicIsPlaying)
            {
                if(_soundLogging) soundLogger.Debug("BACKGROUNDSOUND WAS STOPPED");
                _bgMusicIsPlaying = false;
                _backgroundPlayer.Dispatcher.Invoke(() =>
                {
                    this._backgroundPlayer.Clock = null;
                    this._backgroundPlayer.Stop();
                });
            }

        }

        /// <summary>
        /// Besides stopping the effect, this resumes the background player if a song is still
        /// marked as playing, undoing the pause PlayEffectSound applies. Because the effect
        /// player's MediaEnded calls this, the background resumes when an effect finishes.
        /// </summary>
        private void StopEffectSound()
        {
            if (_effectMusicIsPlaying)
            {
                if (_soundLogging) soundLogger.Debug("EFFECTSOUND WAS STOPPED");
                //we start the background music again
                if (_bgMusicIsPlaying)
                {
                    _backgroundPlayer.Dispatcher.Invoke(() =>
                    {
                        if(_soundLogging) soundLogger.Debug("BACKGROUNDMUSIC CONTINUED AFTER EFFECTSOUND");
                        this._backgroundPlayer.Play();
                    });


                }
                _effectPlayer.Dispatcher.Invoke(() =>
                {
                    this._effectPlayer.Clock = null;
                    this._effectPlayer.Stop();
                    // Unlike the background flag, this flag is cleared inside the dispatched call,
                    // after Stop.
                    _effectMusicIsPlaying = false;
                });
            }
        }

        private void StopOverlaySound()
        {
            if (_overlayMusicIsPlaying)
            {

                if (_soundLogging) soundLogger.Debug("OVERLAYSOUND WAS STOPPED");
                _goalOverlayPlayer.Dispatcher.Invoke(() =>
                {
                    this._goalOverlayPlayer.Clock = null;
                    this._goalOverlayPlayer.Stop();
                    // Clearing the flag lets the game-change check see the overlay player as free
                    // again.
                    _overlayMusicIsPlaying = false;
                });
            }
        }

        /// <summary>
        /// Returns false without touching any player when the item is null or has no files for this
        /// game parameter; the &amp;&amp; chains in CheckSounds depend on that to fall through to
        /// the next candidate. true means playback was requested on the effect player.
        /// </summary>
        private bool PlayEffectSound(SoundItem soundItem, int gameParamNo, string folderPath, bool noBackgroundSound)
        {
            if (soundItem == null || !soundItem.ContainsSoundFiles(gameParamNo)) {
                if(soundItem != null && _soundLogging) {
                    soundLogger.Debug("EFFECTSOUND " + soundItem.name + " CONTAINS NO FILES");
                } else
                {
                    soundLogger.Debug("EFFECTSOUND WAS EMPTY");
                }
                return false;
            }
                
            if(_soundLogging) soundLogger.Debug("EFFECTSOUND:" + soundItem.name + " (" + soundItem.CountSoundFiles(gameParamNo) + " Files)");
            // The path is a plain concatenation, so folderPath must end with a separator, or be ""
            // when the item stores full paths.
            String file = folderPath + soundItem.GetRandomSoundFile(gameParamNo);
            if (_soundLogging) soundLogger.Debug("EFFECTSOUND:" + file + " WAS CHOSEN");
            Uri uri = new Uri(file);

            // Set before playback so that checks made later in the same pass see the effect as
            // running.
            _effectMusicIsPlaying = true;

            //if we turned off background sounds
            if (noBackgroundSound)
            {
                // The background is paused, not stopped; StopEffectSound resumes it when the
                // effect ends.
                _backgroundPlayer.Dispatcher.Invoke(
                   () =>
                   {
                       if (_soundLogging) soundLogger.Debug("BACKGROUNDSOUND PAUSED DURING EFFECT " + file);
                       this._backgroundPlayer.Pause();
                   });
            }

            _effectPlayer.Dispatcher.Invoke(
                () =>
                {
                    this._effectPlayer.Clock = null;
                    // The volume comes from the foreground setting and the item's own volume
                    // through SoundVolumeConverter, using 100 as the third argument.
                    this._effectPlayer.Volume = SoundVolumeConverter.CalculateVolume(_currentVolumeForeground, soundItem.volume, 100);
                    this._effectPlayer.Open(uri);
                    this._effectPlayer.Play();
                    // Recorded only once the effect is opened and started, which the reset and
                    // welcome checks rely on.
                    _lastPlayedEffect = soundItem.name;
                }
                );
            return true;
        }

        /// <summary>
        /// Overlay counterpart of PlayEffectSound, with an extra isPlayable gate from the caller.
        /// It never pauses the background and does not update _lastPlayedEffect.
        /// </summary>
        private bool PlayOverlaySound(SoundItem soundItem, int gameParamNo, string folderPath, bool isPlayable)
        {

            // A false return covers a null item, an item with no files for this game parameter, or
            // a caller's veto.
            if (soundItem == null || !soundItem.ContainsSoundFiles(gameParamNo) || !isPlayable)
            {
                if (soundItem != null && _soundLogging)
                {
                    if (!soundItem.ContainsSoundFiles(gameParamNo))
                    {
                        soundLogger.Debug("OVERLAYSOUND " + soundItem.name + " CONTAINS NO FILES");
                    } else
                    {
                        soundLogger.Debug("OVERLAYSOUND " + soundItem.name + " WAS NOT PLAYABLE");
                    }    
                }
                else
                {
                    soundLogger.Debug("OVERLAYSOUND  WAS EMPTY");
                }
                return false;
            }
                

            String file = folderPath + soundItem.GetRandomSoundFile(gameParamNo);
            if (_soundLogging) soundLogger.Debug("OVERLAYSOUND:" + file + " WAS CHOSEN");
            Uri uri = new Uri(file);

            // Read by the game-change branch to decide whether an explanation may follow the
            // button sound.
            _overlayMusicIsPlaying = true;


            _goalOverlayPlayer.Dispatcher.Invoke(
                () =>
                {
                    this._goalOverlayPlayer.Clock = null;
                    this._goalOverlayPlayer.Volume = SoundVolumeConverter.CalculateVolume(_currentVolumeForeground, soundItem.volume, 100);
                    this._goalOverlayPlayer.Open(uri);
                    this._goalOverlayPlayer.Play();
                }
                );
            return true;
        }

        /// <summary>
        /// The win overlay plays only after the win effect actually starts.
        /// </summary>
        private void PlayWinSound(int gameParamNo, SoundPackage currentPackage, bool isPlayerB)
        {
            if (PlayEffectSound(currentPackage.win.GetByBoolean(isPlayerB), gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
            {
                // A false entry in backgroundSoundWhileWin for this game parameter stops the
                // background for the win sound; true leaves it to the pause rule in
                // PlayEffectSound.
                if (!currentPackage.backgroundSoundWhileWin[gameParamNo])
                {
                    StopBackgroundSound();
                }
                PlayOverlaySound(currentPackage.goalOverlay.GetByBoolean(isPlayerB), gameParamNo, currentPackage.folderPath, true);
            }

        }

        /// <summary>
        /// Like PlayWinSound but it never stops the background.
        /// </summary>
        private void PlayFinalSound(int gameParamNo, SoundPackage currentPackage, bool isPlayerB)
        {
            if (PlayEffectSound(currentPackage.final.GetByBoolean(isPlayerB), gameParamNo, currentPackage.folderPath, currentPackage.noBackgroundWhileEffectPlaying[gameParamNo]))
            {
                PlayOverlaySound(currentPackage.goalOverlay.GetByBoolean(isPlayerB), gameParamNo, currentPackage.folderPath, true);
            }

        }

        /// <summary>
        /// Pushes _currentVolumeBackground to the background player when it differs from the last
        /// value written, scaled by the package background item's volume.
        /// </summary>
        private void SetBackgroundVolume(SoundItem bgMusic)
        {
            if (bgMusic != null && this._backgroundPlayer != null)
            {

                if (!_lastBackgroundVolume.Equals(_currentVolumeBackground))
                {
                    //change the background volume
                    _backgroundPlayer.Dispatcher.Invoke(() =>
                    {
                        // With no source loaded, nothing is written, yet the value below is still
                        // recorded; PlaySong applies _currentVolumeBackground itself when it opens
                        // a song.
                        if (_backgroundPlayer.Source != null && !_lastBackgroundVolume.Equals(_currentVolumeBackground))
                        {
                            this._backgroundPlayer.Volume = SoundVolumeConverter.CalculateVolume(_currentVolumeBackground, bgMusic.volume, 100);
                        }
                    });
                    _lastBackgroundVolume = _currentVolumeBackground;
                }
            }
        }

        /// <summary>
        /// Chooses between folder music and the package's own background item.
        /// </summary>
        private void PlayBackgroundSound(SoundPackage package, int gameParamNo, GlobalSettings settings)
        {

            if (settings.useMp3Folder != null && settings.useMp3Folder == true && settings.mp3Folder != null)
            {
                // A changed mp3Folder setting triggers a rescan before the song is picked.
                if (!settings.mp3Folder.Equals(_usedMp3Folder))
                {
                    PopulateFolderMusicItem(settings.mp3Folder);
                }

                // The folder item holds full paths, hence the empty prefix; the package background
                // item is still passed so its volume scales the folder songs.
                PlaySong("", _folderMusic, gameParamNo, package.background);
            } else PlaySong(package.folderPath, package.background, gameParamNo, package.background);
        }

        /// <summary>
        /// Starts at most one song per call. The loop picks a random file; if nothing is playing
        /// and the history accepts it, the file is started and the flag set. The next iteration
        /// sees the flag and exits. A rejected pick also exits, so no song plays until a later
        /// CheckSounds call tries again.
        /// </summary>
        private void PlaySong(string folderPath, SoundItem musicItem, int gameParamNo, SoundItem bgMusic)
        {
            if (_soundLogging) soundLogger.Debug("BACKGROUNDSOUND FROM FOLDER: " + folderPath);


            if (musicItem == null || !musicItem.ContainsSoundFiles(gameParamNo))
            {
                if (_soundLogging) soundLogger.Debug("BACKGROUNDSOUND CONTAINS NO FILES");
                return;
            }

            bool soundNotIsPlayable = false;
            StringBuilder filepath = new StringBuilder(folderPath);

            while (!soundNotIsPlayable)
            {
                filepath = new StringBuilder(folderPath);
                filepath.Append(musicItem.GetRandomSoundFile(gameParamNo));

                // The history receives the item's file count along with the path when deciding
                // whether this path may be replayed.
                if (!_bgMusicIsPlaying && _soundHistory.IsPlayable(filepath.ToString(), musicItem.CountSoundFiles(gameParamNo)))
                {
                    if(_soundLogging) soundLogger.Debug("BACKGROUNDSOUND " + filepath + " WAS CHOSEN");
                    Uri uri = new Uri(filepath.ToString());
                    _bgMusicIsPlaying = true;

                    _backgroundPlayer.Dispatcher.Invoke(() =>
                    {
                        this._backgroundPlayer.Clock = null;
                        this._backgroundPlayer.Volume = SoundVolumeConverter.CalculateVolume(_currentVolumeBackground, bgMusic.volume, 100);
                        this._backgroundPlayer.Open(uri);
                        this._backgroundPlayer.Play();
                    });

                }
                else
                {
                    // Despite the name, this is the loop's exit condition.
                    soundNotIsPlayable = true;
                }
            }

        }

        private SoundService GetSoundServiceOrCreateIt(int tableId)
        {
            SoundService soundService;

            // TryGetValue leaves soundService null on a miss, which triggers creation below.
            this._soundServices.TryGetValue(tableId, out soundService);

            if (soundService == null)
            {
                this._soundServices[tableId] = new SoundService(tableId);
                soundService = this._soundServices[tableId];
            }

            return soundService;
        }

        /// <summary>
        /// Clearing the background flag here lets the next CheckSounds pass start another song.
        /// </summary>
        private void OnBackgroundMusicEnded(object sender, EventArgs e)
        {
            //if one of the soundfile ended
            StopBackgroundSound();
        }

        /// <summary>
        /// Ending the effect resumes a background song paused for it.
        /// </summary>
        private void OnEffectMusicEnded(object sender, EventArgs e)
        {
            StopEffectSound();

        }

        /// <summary>
        /// Clearing the overlay flag lets later checks treat the overlay player as free.
        /// </summary>
        private void OnOverlayMusicEnded(object sender, EventArgs e)
        {
            StopOverlaySound();

        }


    }
}
