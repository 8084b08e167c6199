/*
 * Builds a MonitorPackage display profile from a configuration file. It checks that the file
 * exists, passes the path to ProfileImportExport.importFile, and then copies a fixed list of named
 * properties from the result onto a new MonitorPackage, reading each as a string, int, double or
 * bool to match the field. Many reads pass a value already copied onto the profile as their second
 * argument, so the order of the assignments matters. The method keeps no state between calls and
 * returns null when the file does not exist.
 */
using System;
using System.IO;

namespace privaLia.Monitor
{
    /// <summary>
    /// Holds only the static import method, so callers never need an instance and nothing is shared
    /// between imports.
    /// </summary>
    public class MonitorPackageImport
    {
		/// <summary>
		/// Importiert eine Profil Konfigurationsdatei
		/// </summary>
        public static MonitorPackage ImportFromFile(string filePath, string folderPath)
        {
            // Callers must handle a null result. File.Exists also returns false for a null or
            // empty path and for a path the process cannot check, so all of these give null rather
            // than an exception.
            if (!File.Exists(filePath)) return null;

            // A fresh profile is created on each call. Any field this method does not assign keeps
            // whatever value a new MonitorPackage starts with.
            var profile = new MonitorPackage();
            // Every later read goes through this parsed object. The profile fields are filled only
            // from it, apart from the three path fields set from the arguments.
            var prof = Export.ProfileImportExport.importFile(filePath);


            // Both paths are stored exactly as passed in, with no normalisation. The next line
            // relies on folderPath matching the text inside filePath.
            profile.filePath = filePath;
            profile.folderPath = folderPath;
            // Replace removes every occurrence of folderPath, not just a leading one. For example,
            // "C:\p\a.cfg" with folderPath "C:\p\" gives "a.cfg", but folderPath "C:\p" gives
            // "\a.cfg". An empty folderPath makes string.Replace throw ArgumentException, and a
            // null one makes it throw ArgumentNullException.
            profile.fileName = filePath.Replace(folderPath, "");
            profile.name = prof.getPropertyValue("name","Standard");
            profile.type = prof.getPropertyIntValue("type");

            // Reads with an explicit second argument, like this one with 4, differ from the
            // one-argument reads such as "type" above. Keep the form that is already used when
            // editing a line.
            profile.maxTables = prof.getPropertyIntValue("maxTables", 4);

            profile.backgroundColor = prof.getPropertyValue("backgroundColor", "000000");
            profile.backgroundImageSingle = prof.getPropertyValue("backgroundImageSingle");
            profile.backgroundImageMultiple = prof.getPropertyValue("backgroundImageMultiple");
            profile.foregroundImageSingle = prof.getPropertyValue("foregroundImageSingle");
            profile.foregroundImageMultiple = prof.getPropertyValue("foregroundImageMultiple");
            profile.backgroundStretch = prof.getPropertyBoolValue("backgroundStretch", false);

            profile.idlePicture = prof.getPropertyValue("idlePicture");
            profile.idleVideo = prof.getPropertyValue("idleVideo");

            profile.showVideo = prof.getPropertyBoolValue("showVideo", false);
            profile.backgroundVideoSingle = prof.getPropertyValue("backgroundVideoSingle");
            profile.backgroundVideoMultiple = prof.getPropertyValue("backgroundVideoMultiple");

            profile.boxBackgroundColor = prof.getPropertyValue("boxBackgroundColor", "FFFFFF");
            profile.boxBackgroundOpacity = prof.getPropertyDoubleValue("boxBackgroundOpacity", 0);
            // The multiple-layout opacity is chained to the single value read just above, so that
            // value must be assigned first. If the line order were swapped, this read would
            // receive the field's starting value instead.
            profile.boxBackgroundOpacityMultiple = prof.getPropertyDoubleValue("boxBackgroundOpacityMultiple", profile.boxBackgroundOpacity);

            profile.boxPosXSingle = prof.getPropertyIntValue("boxPosXSingle");
            profile.boxPosXMultiple = prof.getPropertyIntValue("boxPosXMultiple");
            profile.boxPosYSingle = prof.getPropertyIntValue("boxPosYSingle");
            profile.boxPosYMultiple = prof.getPropertyIntValue("boxPosYMultiple");
            profile.boxWidthSingle = prof.getPropertyIntValue("boxWidthSingle", 700);
            profile.boxWidthMultiple = prof.getPropertyIntValue("boxWidthMultiple", 550);
            profile.marginInfoblock = prof.getPropertyIntValue("marginInfoblock", 10);
            profile.scoreMargin = prof.getPropertyIntValue("scoreMargin");
            profile.symbolsHeight = prof.getPropertyIntValue("symbolsHeight", 0);
            profile.textAlign = prof.getPropertyValue("textAlign", "left");

            profile.scoreVerticalAlign = prof.getPropertyValue("scoreVerticalAlign", "center");

            profile.usePlayerColors = prof.getPropertyBoolValue("usePlayerColors", true);
            profile.playerColorsOnlyBars = prof.getPropertyBoolValue("playerColorsOnlyBars", false);
            profile.playerColorsNotAsBorder = prof.getPropertyBoolValue("playerColorsNotAsBorder", false);

            profile.fontColor = prof.getPropertyValue("fontColor", "FFFFFF");
            profile.fontColorFinalMultiple = prof.getPropertyValue("fontColorFinalMultiple", "FFAAAA");
            profile.fontColorWinSingle = prof.getPropertyValue("fontColorWinSingle", "80FF80");
            profile.fontColorWinMultiple = prof.getPropertyValue("fontColorWinMultiple", "80FF80");
            // The draw colours reuse the win colours read in the two lines above. With neither
            // "fontColorWinSingle" nor "fontColorDrawSingle" in the file, both calls receive
            // "80FF80" as their second argument.
            profile.fontColorDrawSingle = prof.getPropertyValue("fontColorDrawSingle", profile.fontColorWinSingle);
            profile.fontColorDrawMultiple = prof.getPropertyValue("fontColorDrawMultiple", profile.fontColorWinMultiple);

            profile.fontColorOccupied = prof.getPropertyValue("fontColorOccupied", "FFFFFF-AAAAAA");

            // The corner colours take profile.fontColor, assigned earlier, as their second
            // argument. The same field is reused for effectGoalColor further down.
            profile.fontColorCornerTop = prof.getPropertyValue("fontColorCornerTop", profile.fontColor);
            profile.fontColorCornerBottom = prof.getPropertyValue("fontColorCornerBottom", profile.fontColor);

            profile.fontFamily = prof.getPropertyValue("fontFamily", "Arial");
            profile.fontOpacity = prof.getPropertyDoubleValue("fontOpacity", 1);
            profile.fontSizeSingle = prof.getPropertyIntValue("fontSizeSingle", 20);
            profile.fontSizeMultiple = prof.getPropertyIntValue("fontSizeMultiple", 18);
            profile.fontSizeScoreSingle = prof.getPropertyIntValue("fontSizeScoreSingle", 220);
            profile.fontSizeScoreMultiple = prof.getPropertyIntValue("fontSizeScoreMultiple", 24);
            profile.fontSizeTablenameSingle = prof.getPropertyIntValue("fontSizeTablenameSingle", 60);
            profile.fontSizeTablenameMultiple = prof.getPropertyIntValue("fontSizeTablenameMultiple", 24);
            profile.fontSizeGameDescriptionSingle = prof.getPropertyIntValue("fontSizeGameDescriptionSingle", 16);
            profile.fontSizePlayername = prof.getPropertyIntValue("fontSizePlayername", 50);
            // This reads the raw text and parses it here instead of using getPropertyIntValue. A
            // value like "36" sets fontSizeRematch to 36. A null, empty or non-numeric value like
            // "36px" makes TryParse return false, and the field keeps its initial value.
            if (int.TryParse(prof.getPropertyValue("fontSizeRematch", null), out int rematchSize))
                profile.fontSizeRematch = rematchSize;

            profile.showGameModus = prof.getPropertyBoolValue("showGameModus", true);
            profile.showGameDescription = prof.getPropertyBoolValue("showGameDescription", true);
            profile.showTableName = prof.getPropertyBoolValue("showTableName", true);
            profile.showPlayerNames = prof.getPropertyBoolValue("showPlayerNames", true);
            profile.showSubgames = prof.getPropertyBoolValue("showSubgames", true);
            profile.showSubgameDescription= prof.getPropertyBoolValue("showSubgameDescription", true);
            profile.showInUse = prof.getPropertyBoolValue("showInUse", true);
            profile.showScoreSeparator = prof.getPropertyBoolValue("showScoreSeparator", true);
            profile.showMinigameSymbols = prof.getPropertyBoolValue("showMinigameSymbols", false);
            profile.showDrinkSymbols = prof.getPropertyBoolValue("showDrinkSymbols", false);
            profile.showGameSymbols = prof.getPropertyBoolValue("showGameSymbols", false);
            profile.showBall = prof.getPropertyBoolValue("showBall", true);
            profile.ballArrowColor = prof.getPropertyValue("ballArrowColor", "");
            profile.rematchColor = prof.getPropertyValue("rematchColor", "");

            profile.historyDisplayStyle = prof.getPropertyValue("historyDisplayStyle", "row");

            profile.historyBackgroundColor = prof.getPropertyValue("historyBackgroundColor", "FFFFFF");
            profile.historyOpacity = prof.getPropertyDoubleValue("historyOpacity", 1);
            // Same chaining as the box opacity: the multiple value follows historyOpacity. So
            // historyOpacity must stay assigned before this line.
            profile.historyOpacityMultiple = prof.getPropertyDoubleValue("historyOpacityMultiple", profile.historyOpacity);
            profile.historyHeightSingle = prof.getPropertyIntValue("historyHeightSingle", 115);
            profile.historyWidthSingle = prof.getPropertyIntValue("historyWidthSingle");
            profile.historyHeightMultiple = prof.getPropertyIntValue("historyHeightMultiple");
            profile.historyWidthMultiple = prof.getPropertyIntValue("historyWidthMultiple");
            profile.historyMargin = prof.getPropertyIntValue("historyMargin");
            profile.historyTextType = prof.getPropertyIntValue("historyTextType");
            profile.historyTextAlign = prof.getPropertyValue("historyTextAlign", "center");
            profile.historyFontColor = prof.getPropertyValue("historyFontColor", "000000");
            profile.historyFontSizeSingle = prof.getPropertyIntValue("historyFontSizeSingle", 20);
            profile.historyFontSizeMultiple = prof.getPropertyIntValue("historyFontSizeMultiple", 20);
            // The history font is chained to the main fontFamily read earlier. That makes "Arial"
            // the second argument here too when neither key gives another value.
            profile.historyFontFamily = prof.getPropertyValue("historyFontFamily", profile.fontFamily);
            profile.historyMaxValuesSingle = prof.getPropertyIntValue("historyMaxValuesSingle", 4);
            profile.historyMaxValuesMultiple = prof.getPropertyIntValue("historyMaxValuesMultiple", 4);

            profile.effectGoalSize = prof.getPropertyIntValue("effectGoalSize", 80);
            profile.effectWinSize = prof.getPropertyIntValue("effectWinSize", 15);
            profile.effectWinLife = prof.getPropertyIntValue("effectWinLife", 8);
            profile.effectWinSpeed = prof.getPropertyIntValue("effectWinSpeed", 10);
            profile.effectWinRadius = prof.getPropertyIntValue("effectWinRadius", 22);

            profile.effectGoalColor = prof.getPropertyValue("effectGoalColor", profile.fontColor);
            profile.effectFinalColor = prof.getPropertyValue("effectFinalColor", "FF0000");
            profile.effectWinColor = prof.getPropertyValue("effectWinColor", profile.fontColorWinSingle);
            // This depends on the line above. Moving it earlier would pass effectWinColor before
            // that field has been read from the file.
            profile.effectDrawColor = prof.getPropertyValue("effectDrawColor", profile.effectWinColor);

            profile.effectGoalEnabled = prof.getPropertyBoolValue("effectGoalEnabled", true);
            profile.effectFinalEnabled = prof.getPropertyBoolValue("effectFinalEnabled", true);
            profile.effectWinEnabled = prof.getPropertyBoolValue("effectWinEnabled", true);

            profile.effectSymbols = prof.getPropertyIntValue("effectSymbols", 1);
            profile.effectSymbolsDuration = prof.getPropertyDoubleValue("effectSymbolsDuration", 1);

            profile.showLogo = prof.getPropertyBoolValue("showLogo", true);
            profile.logoInvert = prof.getPropertyBoolValue("logoInvert", false);
            profile.logoOpacity = prof.getPropertyDoubleValue("logoOpacity", 1);

            profile.barHeightSingle = prof.getPropertyIntValue("barHeightSingle", 200);
            profile.barHeightMultiple = prof.getPropertyIntValue("barHeightMultiple", 10);
            profile.barWidthSingle = prof.getPropertyIntValue("barWidthSingle", 70);
            profile.barBorderThickness = prof.getPropertyIntValue("barBorderThickness", 2);
            // The multiple border thickness follows the single thickness from the line above. With
            // neither key set, both receive 2.
            profile.barBorderThicknessMultiple = prof.getPropertyIntValue("barBorderThicknessMultiple", profile.barBorderThickness);
            profile.barOpacity = prof.getPropertyDoubleValue("barOpacity", 1);
            profile.barBorderOpacitySingle = prof.getPropertyDoubleValue("barBorderOpacitySingle", 1);
            // The multiple border opacity follows barBorderOpacitySingle. barOpacity is read
            // separately and is not part of this chain.
            profile.barBorderOpacityMultiple = prof.getPropertyDoubleValue("barBorderOpacityMultiple", profile.barBorderOpacitySingle);

            profile.symbolBackgroundImage = prof.getPropertyValue("symbolBackgroundImage", "");
            profile.symbolBackgroundOpacity = prof.getPropertyDoubleValue("symbolBackgroundOpacity", 1);

            profile.gamestartVideo = prof.getPropertyValue("gamestartVideo", "");
            profile.goalAVideo = prof.getPropertyValue("goalAVideo", "");
            profile.goalBVideo = prof.getPropertyValue("goalBVideo", "");
            profile.winAVideo = prof.getPropertyValue("winAVideo", "");
            profile.winBVideo = prof.getPropertyValue("winBVideo", "");
            profile.drawVideo = prof.getPropertyValue("drawVideo", "");

            #region Special Effects

            // The four weather and celebration flags are read independently. Each one passes false
            // as its second argument, and none of them depends on another profile field.
            profile.isSnowing = prof.getPropertyBoolValue("isSnowing", false);
            profile.isFireworks = prof.getPropertyBoolValue("isFireworks", false);
            profile.isFog = prof.getPropertyBoolValue("isFog", false);
            profile.isConfetti = prof.getPropertyBoolValue("isConfetti", false);
            #endregion

            // The profile is returned fully populated from this call's reads. Nothing is cached,
            // so importing the same file twice gives two separate objects.
            return profile;
        }
    }
}
