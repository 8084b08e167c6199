/*
 * Builds the default global monitor profile with every display value hard-coded. The profile has
 * black background, white Arial text, score bars, a history row, goal, final and win effects
 * turned on, and no images, videos, or seasonal effects (snow, fireworks, fog, confetti).
 */
using privaLia.Settings;

namespace privaLia.Monitor
{
    public class MonitorPackageDefault
    {
        /// <summary>
        /// Returns a new object on each call, so a caller can change the defaults it gets without
        /// affecting later callers. Many values come in Single and Multiple pairs, for example a
        /// score font size of 220 against 24 and a box width of 700 against 550.
        /// </summary>
        public static MonitorPackage getDefaultMonitorPackage()
        {
            // Colors are written as six-digit hex strings without a prefix. fontColorOccupied is
            // the exception: it holds two such values joined by a hyphen. Media paths are left
            // empty, and an empty gamestartVideo makes
            // MonitorPackageHelper.getGameVideoPathByGameNo return "". All four table-name,
            // player-name, game-mode and description flags are set true further down.
            MonitorPackage package = new MonitorPackage()
            {
                name = "Defaultprofile",
                type = MonitorPackage.MONITOR_PACKAGE_TYPE.global,
                maxTables = 4,
                backgroundImageSingle = "",
                backgroundImageMultiple = "",
                foregroundImageSingle = "",
                foregroundImageMultiple = "",
                backgroundColor = "000000",
                backgroundStretch = false,
                showVideo = false,
                backgroundVideoSingle = "",
                backgroundVideoMultiple = "",
                boxBackgroundColor = "FFFFFF",
                boxBackgroundOpacity = 0,
                boxBackgroundOpacityMultiple = 0,
                idlePicture = "",
                idleVideo = "",
                boxPosXSingle = 0,
                boxPosXMultiple = 0,
                boxPosYSingle = 0,
                boxPosYMultiple = 0,
                boxWidthSingle = 700,
                boxWidthMultiple = 550,
                marginInfoblock = 10,
                scoreMargin = 0,
                symbolsHeight = 0,
                textAlign = "left",
                scoreVerticalAlign = "center",

                usePlayerColors = true,
                playerColorsOnlyBars = false,
                playerColorsNotAsBorder = false,

                fontOpacity = 1.0,
                fontFamily = "Arial",
                fontColor = "FFFFFF",
                fontColorFinalMultiple = "FFAAAA",
                fontColorDrawSingle = "8080FF",
                fontColorDrawMultiple = "8080FF",
                fontColorWinSingle = "80FF80",
                fontColorWinMultiple = "80FF80",
                fontColorOccupied = "FFFFFF-AAAAAA",
            };
            package.fontColorCornerTop = package.fontColor;
            package.fontColorCornerBottom = package.fontColorCornerTop;

            package.fontSizeScoreSingle = 220;
            package.fontSizeScoreMultiple = 24;
            package.fontSizeSingle = 20;
            package.fontSizeMultiple = 18;
            package.fontSizePlayername = 50;
            package.fontSizeGameDescriptionSingle = 16;
            package.fontSizeTablenameSingle = 60;
            package.fontSizeTablenameMultiple = 24;

            package.showGameModus = true;
            package.showGameDescription = true;
            package.showTableName = true;
            package.showPlayerNames = true;
            package.showSubgames = true;
            package.showSubgameDescription = true;
            package.showInUse = true;
            package.showScoreSeparator = true;
            package.showMinigameSymbols = false;
            package.showDrinkSymbols = false;
            package.showGameSymbols = false;
            package.showBall = true;
            package.ballArrowColor = "";
            package.historyFontSizeSingle = 20;
            package.historyFontSizeMultiple = 20;
            package.historyFontFamily = package.fontFamily;
            package.historyDisplayStyle = "row";
            package.historyOpacity = 1.0;
            package.historyOpacityMultiple = 1;
            package.historyBackgroundColor = "FFFFFF";
            package.historyFontColor = "000000";
            package.historyHeightSingle = 115;
            package.historyWidthSingle = 0;
            package.historyHeightMultiple = 0;
            package.historyWidthMultiple = 0;
            package.historyTextAlign = "Center";
            package.historyMargin = 0;
            package.historyTextType = 0;
            package.historyMaxValuesSingle = 4;
            package.historyMaxValuesMultiple = 4;
            package.effectGoalColor = "80FF80";
            package.effectFinalColor = "FF8080";
            package.effectDrawColor = "8080FF";
            package.effectWinColor = "55AA55";
            package.effectGoalSize = 80;
            package.effectWinSize = 15;
            package.effectWinLife = 10;
            package.effectWinSpeed = 10;
            package.effectWinRadius = 22;
            package.effectGoalEnabled = true;
            package.effectFinalEnabled = true;
            package.effectWinEnabled = true;
            package.effectSymbols = 1;
            package.showLogo = true;
            package.logoInvert = false;
            package.logoOpacity = 1.0;
            package.barHeightSingle = 200;
            package.barWidthSingle = 70;
            package.barHeightMultiple = 10;
            package.barOpacity = 1.0;
            package.barBorderThickness = 2;
            package.barBorderThicknessMultiple = package.barBorderThickness;
            package.barBorderOpacitySingle = 1.0;
            package.barBorderOpacityMultiple = package.barBorderOpacitySingle;
            package.symbolBackgroundImage = "";
            package.symbolBackgroundOpacity = 1.0;
            package.gamestartVideo = "";
            package.goalAVideo = "";
            package.goalBVideo = "";
            package.winAVideo = "";
            package.winBVideo = "";
            package.drawVideo = "";
            package.isSnowing = false;
            package.isFireworks = false;
            package.isFog = false;
            package.isConfetti = false;
            // Some fields copy other fields and are assigned after the object initializer, because
            // the initializer cannot read the package it is building. Both corner colors become
            // "FFFFFF" through the chain fontColor to CornerTop to CornerBottom. historyFontFamily
            // becomes "Arial". The Multiple bar border thickness and opacity copy the Single
            // values of 2 and 1.0. These copies happen only here, so later changes to the source
            // fields do not follow.
            return package;
        }

    }
}
