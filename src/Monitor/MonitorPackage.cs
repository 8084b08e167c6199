/*
 * Holds one display configuration as a flat set of independent settings: file and folder paths,
 * image and video names, colour strings, sizes, margins, opacities and on/off flags. Each public
 * property reads its private backing field and, on assignment, stores the value and then calls
 * NotifyPropertyChanged from Global.BasicNotifyPropertyChanged with the property's own name. No
 * property reads or derives another, and nothing validates, converts or clamps a value, so the
 * object keeps exactly what callers assign. A new instance starts with language defaults: null
 * strings, 0 for int, 0.0 for double, false for bool, and null for fontSizeRematch.
 */
using System;
using System.Xml.Serialization;

namespace privaLia.Monitor
{
    /// <summary>
    /// The base class supplies NotifyPropertyChanged, and each setter here depends on it. The class
    /// itself adds only backing fields, accessors and two constructors.
    /// </summary>
    public class MonitorPackage : Global.BasicNotifyPropertyChanged
    {
        /// <summary>
        /// Werte für type: 0 = Zahlen, 1 = Balken, 2 = Zahlen und Balken
        /// </summary>
        public static class MONITOR_PACKAGE_TYPE
        {
            /// <summary>
            /// A const value is copied into calling code at compile time, so changing it means
            /// rebuilding every assembly that uses it. Because the value is 0, a newly built
            /// package whose type was never set already equals this constant.
            /// </summary>
            public const int global = 0;
        }

        /// <summary>
        /// Only the name constructor writes this field besides the name setter. No other member
        /// reads it.
        /// </summary>
        private string _name;
        /// <summary>
        /// The three path fields are kept separately. Assigning filePath does not split it into
        /// folderPath and fileName, and changing either part does not rebuild filePath. Callers
        /// that need the three to agree must set all of them.
        /// </summary>
        private string _filePath;
        private string _fileName;
        private string _folderPath;
        /// <summary>
        /// This field is stored as a plain int and is not limited to the constants in
        /// MONITOR_PACKAGE_TYPE. It starts at 0.
        /// </summary>
        private int _type;
        /// <summary>
        /// This field has no upper or lower bound here. It starts at 0, and negative values are
        /// kept as given.
        /// </summary>
        private int _maxTables;
        /// <summary>
        /// The image fields come in Single and Multiple pairs that never affect each other. Setting
        /// one member of a pair leaves the other null until it is assigned.
        /// </summary>
        private string _backgroundImageSingle;
        private string _backgroundImageMultiple;
        private string _foregroundImageSingle;
        private string _foregroundImageMultiple;
        /// <summary>
        /// The colour is kept as text and is never parsed here, so a badly formed colour string is
        /// stored without any error.
        /// </summary>
        private string _backgroundColor;
        /// <summary>
        /// This flag is false on a new instance because nothing in the constructors sets it.
        /// </summary>
        private bool _backgroundStretch;
        private string _idlePicture;
        private string _idleVideo;
        private bool _showVideo;
        /// <summary>
        /// This setter shows the pattern used throughout the class. It stores the value first and
        /// only then notifies, so a handler that reads name during the notification already sees
        /// the new value. It notifies on every assignment, including one that repeats the current
        /// value, and it accepts null.
        /// </summary>
        public String name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // The string passed here must stay identical to the property name. If the property
                // is renamed and the literal is not, the notification goes out under the old name.
                this.NotifyPropertyChanged("name");
            }
        }

        /// <summary>
        /// Assigning this property does not touch folderPath or fileName. Each of the three raises
        /// only its own notification.
        /// </summary>
        public String filePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                this.NotifyPropertyChanged("filePath");
            }
        }

        /// <summary>
        /// This property is independent of filePath. Setting folderPath to a new directory leaves
        /// filePath pointing at whatever it held before.
        /// </summary>
        public String folderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                _folderPath = value;
                this.NotifyPropertyChanged("folderPath");
            }
        }

        /// <summary>
        /// This property is kept apart from filePath. No code here joins folderPath and fileName.
        /// </summary>
        public String fileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                this.NotifyPropertyChanged("fileName");
            }
        }


        /// <summary>
        /// The value can be any int. The one shown constant, MONITOR_PACKAGE_TYPE.global, equals 0,
        /// which is also the default.
        /// </summary>
        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                // No range check runs before storing. For example, assigning 5 stores 5 and raises
                // the notification exactly as assigning 0 would.
                _type = value;
                this.NotifyPropertyChanged("type");
            }
        }

        /// <summary>
        /// The value is accepted without checks. A value of 0, which is the default, or a negative
        /// number is stored and announced like any other.
        /// </summary>
        public int maxTables
        {
            get
            {
                return _maxTables;
            }
            set
            {
                // The value is stored before the notification, so listeners read the updated
                // count.
                _maxTables = value;
                this.NotifyPropertyChanged("maxTables");
            }
        }


        /// <summary>
        /// This property and backgroundImageMultiple are separate slots. Nothing copies one into
        /// the other when only one is set.
        /// </summary>
        public String backgroundImageSingle
        {
            get
            {
                return _backgroundImageSingle;
            }
            set
            {
                _backgroundImageSingle = value;
                this.NotifyPropertyChanged("backgroundImageSingle");
            }
        }

        /// <summary>
        /// This property starts as null, as every string setting in the class does. Code that reads
        /// it must cope with null if it was never assigned.
        /// </summary>
        public String backgroundImageMultiple
        {
            get
            {
                return _backgroundImageMultiple;
            }
            set
            {
                _backgroundImageMultiple = value;
                this.NotifyPropertyChanged("backgroundImageMultiple");
            }
        }

        /// <summary>
        /// The foreground image pair works like the background pair. Single and Multiple are stored
        /// and notified separately.
        /// </summary>
        public String foregroundImageSingle
        {
            get
            {
                return _foregroundImageSingle;
            }
            set
            {
                _foregroundImageSingle = value;
                this.NotifyPropertyChanged("foregroundImageSingle");
            }
        }

        public String foregroundImageMultiple
        {
            get
            {
                return _foregroundImageMultiple;
            }
            set
            {
                _foregroundImageMultiple = value;
                this.NotifyPropertyChanged("foregroundImageMultiple");
            }
        }

        /// <summary>
        /// The text is not converted into a colour object here. Any conversion, and any error from
        /// bad text, happens wherever the string is later used.
        /// </summary>
        public String backgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
                this.NotifyPropertyChanged("backgroundColor");
            }
        }

        /// <summary>
        /// This is a plain flag and does not depend on which background image or video is set.
        /// </summary>
        public Boolean backgroundStretch
        {
            get
            {
                return _backgroundStretch;
            }
            set
            {
                _backgroundStretch = value;
                this.NotifyPropertyChanged("backgroundStretch");
            }
        }

        /// <summary>
        /// This property and idleVideo are independent, and showVideo is a separate flag. Setting
        /// idleVideo does not switch showVideo on.
        /// </summary>
        public String idlePicture
        {
            get
            {
                return _idlePicture;
            }
            set
            {
                _idlePicture = value;
                this.NotifyPropertyChanged("idlePicture");
            }
        }

        /// <summary>
        /// Clearing this property to null raises the notification like any other assignment.
        /// </summary>
        public String idleVideo
        {
            get
            {
                return _idleVideo;
            }
            set
            {
                _idleVideo = value;
                this.NotifyPropertyChanged("idleVideo");
            }
        }

        /// <summary>
        /// These backing fields are declared next to their properties rather than at the top of the
        /// class. They behave like the earlier fields and start as null.
        /// </summary>
        private string _backgroundVideoSingle;
        public String backgroundVideoSingle
        {
            get
            {
                return _backgroundVideoSingle;
            }
            set
            {
                // Storing a new path does not check that the file exists or is readable.
                _backgroundVideoSingle = value;
                this.NotifyPropertyChanged("backgroundVideoSingle");
            }
        }


        /// <summary>
        /// This property is separate from backgroundVideoSingle. Nothing copies one into the other.
        /// </summary>
        private string _backgroundVideoMultiple;
        public String backgroundVideoMultiple
        {
            get
            {
                return _backgroundVideoMultiple;
            }
            set
            {
                _backgroundVideoMultiple = value;
                this.NotifyPropertyChanged("backgroundVideoMultiple");
            }
        }

        /// <summary>
        /// This flag is false by default, so a new package reports showVideo as false even when
        /// video paths have been set.
        /// </summary>
        public Boolean showVideo
        {
            get
            {
                return _showVideo;
            }
            set
            {
                _showVideo = value;
                this.NotifyPropertyChanged("showVideo");
            }
        }





        //-------Infobox Design ------
        // Box Design:
        private string _boxBackgroundColor;
        /// <summary>
        /// The box colour is held as text with no parsing, just like backgroundColor. The two are
        /// separate values.
        /// </summary>
        public String boxBackgroundColor
        {
            get
            {
                return _boxBackgroundColor;
            }
            set
            {
                _boxBackgroundColor = value;
                this.NotifyPropertyChanged("boxBackgroundColor");


            }
        }

        private double _boxBackgroundOpacity;
        /// <summary>
        /// The opacity is a double with no clamping. Assigning 1.5 or -0.2 stores exactly that. A
        /// new instance starts at 0.0, not at 1.0.
        /// </summary>
        public double boxBackgroundOpacity
        {
            get
            {
                return _boxBackgroundOpacity;
            }
            set
            {
                _boxBackgroundOpacity = value;
                this.NotifyPropertyChanged("boxBackgroundOpacity");


            }
        }

        private double _boxBackgroundOpacityMultiple;
        /// <summary>
        /// This Multiple opacity is stored apart from boxBackgroundOpacity. Changing one leaves the
        /// other as it was.
        /// </summary>
        public double boxBackgroundOpacityMultiple
        {
            get
            {
                return _boxBackgroundOpacityMultiple;
            }
            set
            {
                _boxBackgroundOpacityMultiple = value;
                this.NotifyPropertyChanged("boxBackgroundOpacityMultiple");


            }
        }

        private int _boxPosXSingle;
        /// <summary>
        /// The box position and width settings come in Single and Multiple pairs of plain ints. For
        /// example, setting boxPosXSingle to 100 leaves boxPosXMultiple at its previous value,
        /// which is 0 on a new instance.
        /// </summary>
        public int boxPosXSingle
        {
            get
            {
                return _boxPosXSingle;
            }
            set
            {
                // Negative coordinates are accepted because the value is stored without checks.
                _boxPosXSingle = value;
                this.NotifyPropertyChanged("boxPosXSingle");


            }
        }

        private int _boxPosXMultiple;
        public int boxPosXMultiple
        {
            get
            {
                return _boxPosXMultiple;
            }
            set
            {
                _boxPosXMultiple = value;
                this.NotifyPropertyChanged("boxPosXMultiple");


            }
        }
        private int _boxPosYSingle;
        /// <summary>
        /// The Y positions follow the same pairing as the X positions. Each has its own field and
        /// its own notification name.
        /// </summary>
        public int boxPosYSingle
        {
            get
            {
                return _boxPosYSingle;
            }
            set
            {
                _boxPosYSingle = value;
                this.NotifyPropertyChanged("boxPosYSingle");


            }
        }

        private int _boxPosYMultiple;
        public int boxPosYMultiple
        {
            get
            {
                return _boxPosYMultiple;
            }
            set
            {
                _boxPosYMultiple = value;
                this.NotifyPropertyChanged("boxPosYMultiple");


            }
        }
        private int _boxWidthSingle;
        /// <summary>
        /// A width of 0 is the default and is not rejected. Consumers see 0 until a value is
        /// assigned.
        /// </summary>
        public int boxWidthSingle
        {
            get
            {
                return _boxWidthSingle;
            }
            set
            {
                _boxWidthSingle = value;
                this.NotifyPropertyChanged("boxWidthSingle");


            }
        }

        private int _boxWidthMultiple;
        public int boxWidthMultiple
        {
            get
            {
                return _boxWidthMultiple;
            }
            set
            {
                _boxWidthMultiple = value;
                this.NotifyPropertyChanged("boxWidthMultiple");


            }
        }

        private int _marginInfoblock;
        /// <summary>
        /// This margin is independent of scoreMargin and historyMargin. Each of the three is stored
        /// and notified separately.
        /// </summary>
        public int marginInfoblock
        {
            get
            {
                return _marginInfoblock;
            }
            set
            {
                _marginInfoblock = value;
                this.NotifyPropertyChanged("marginInfoblock");


            }
        }

        private int _scoreMargin;
        public int scoreMargin
        {
            get
            {
                return _scoreMargin;
            }
            set
            {
                _scoreMargin = value;
                this.NotifyPropertyChanged("scoreMargin");


            }
        }
        private int _symbolsHeight;
        /// <summary>
        /// This is a plain int with no tie to effectSymbols or to the symbol flags further down.
        /// </summary>
        public int symbolsHeight
        {
            get
            {
                return _symbolsHeight;
            }
            set
            {
                _symbolsHeight = value;
                this.NotifyPropertyChanged("symbolsHeight");


            }
        }

        private string _textAlign;
        /// <summary>
        /// Any string is accepted, and no fixed set of alignment values is enforced here. A
        /// misspelt value is stored as given.
        /// </summary>
        public String textAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                _textAlign = value;
                this.NotifyPropertyChanged("textAlign");
            }
        }

        private string _scoreVerticalAlign;
        /// <summary>
        /// This vertical alignment setting is separate from textAlign and from historyTextAlign.
        /// </summary>
        public String scoreVerticalAlign
        {
            get
            {
                return _scoreVerticalAlign;
            }
            set
            {
                _scoreVerticalAlign = value;
                this.NotifyPropertyChanged("scoreVerticalAlign");
            }
        }

        private bool _usePlayerColors;
        /// <summary>
        /// This flag and the two that follow are stored independently. Setting usePlayerColors to
        /// false does not reset playerColorsOnlyBars or playerColorsNotAsBorder, which keep their
        /// last values.
        /// </summary>
        public bool usePlayerColors
        {
            get
            {
                return _usePlayerColors;
            }
            set
            {
                // The value is stored before the notification, as in every other setter.
                _usePlayerColors=value;
                this.NotifyPropertyChanged("usePlayerColors");
            }
        }
        
        private bool _playerColorsOnlyBars;
        public bool playerColorsOnlyBars
        {
            get
            {
                return _playerColorsOnlyBars;
            }
            set
            {
                _playerColorsOnlyBars=value;
                this.NotifyPropertyChanged("playerColorsOnlyBars");
            }
        }
        private bool _playerColorsNotAsBorder;
        /// <summary>
        /// This flag starts as false and changes only when assigned.
        /// </summary>
        public bool playerColorsNotAsBorder
        {
            get
            {
                return _playerColorsNotAsBorder;
            }
            set
            {
                _playerColorsNotAsBorder=value;
                this.NotifyPropertyChanged("playerColorsNotAsBorder");
            }
        }

        // Font Design:
        private string _fontColor;
        /// <summary>
        /// The font colour strings below are each stored separately. Setting fontColor does not
        /// fill fontColorWinSingle, fontColorDrawSingle or the others, which stay null until set.
        /// </summary>
        public String fontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
                this.NotifyPropertyChanged("fontColor");


            }
        }
        private string _fontColorFinalMultiple;
        public String fontColorFinalMultiple
        {
            get
            {
                return _fontColorFinalMultiple;
            }
            set
            {
                // This property has no Single counterpart in the class. It is a standalone string
                // setting.
                _fontColorFinalMultiple = value;
                this.NotifyPropertyChanged("fontColorFinalMultiple");


            }
        }
        private string _fontColorDrawSingle;
        public String fontColorDrawSingle
        {
            get
            {
                return _fontColorDrawSingle;
            }
            set
            {
                _fontColorDrawSingle = value;
                this.NotifyPropertyChanged("fontColorDrawSingle");


            }
        }
        private string _fontColorDrawMultiple;
        public String fontColorDrawMultiple
        {
            get
            {
                return _fontColorDrawMultiple;
            }
            set
            {
                _fontColorDrawMultiple = value;
                this.NotifyPropertyChanged("fontColorDrawMultiple");


            }
        }
        private string _fontColorWinSingle;
        /// <summary>
        /// Win colours follow the Single and Multiple pairing. Each string is stored without a
        /// format check.
        /// </summary>
        public String fontColorWinSingle
        {
            get
            {
                return _fontColorWinSingle;
            }
            set
            {
                _fontColorWinSingle = value;
                this.NotifyPropertyChanged("fontColorWinSingle");


            }
        }
        private string _fontColorWinMultiple;
        public String fontColorWinMultiple
        {
            get
            {
                return _fontColorWinMultiple;
            }
            set
            {
                _fontColorWinMultiple = value;
                this.NotifyPropertyChanged("fontColorWinMultiple");


            }
        }

        private string _fontColorOccupied;
        /// <summary>
        /// This colour stands on its own and has no Single or Multiple variant.
        /// </summary>
        public String fontColorOccupied
        {
            get
            {
                return _fontColorOccupied;
            }
            set
            {
                _fontColorOccupied = value;
                this.NotifyPropertyChanged("fontColorOccupied");


            }
        }

        private string _fontColorCornerTop;
        /// <summary>
        /// The two corner colours are independent strings, and each starts as null.
        /// </summary>
        public String fontColorCornerTop
        {
            get
            {
                return _fontColorCornerTop;
            }
            set
            {
                _fontColorCornerTop = value;
                this.NotifyPropertyChanged("fontColorCornerTop");


            }
        }
        private string _fontColorCornerBottom;
        public String fontColorCornerBottom
        {
            get
            {
                return _fontColorCornerBottom;
            }
            set
            {
                _fontColorCornerBottom = value;
                this.NotifyPropertyChanged("fontColorCornerBottom");


            }
        }






        private string _fontFamily;
        /// <summary>
        /// The font family name is kept as text. Nothing here checks it against installed fonts.
        /// </summary>
        public String fontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
                this.NotifyPropertyChanged("fontFamily");


            }
        }

        private double _fontOpacity;
        /// <summary>
        /// The value is not clamped. A new instance holds 0.0 here, so an unset opacity reads as
        /// zero rather than as fully opaque.
        /// </summary>
        public double fontOpacity
        {
            get
            {
                return _fontOpacity;
            }
            set
            {
                _fontOpacity = value;
                this.NotifyPropertyChanged("fontOpacity");


            }
        }
        private int _fontSizeSingle;
        /// <summary>
        /// Font sizes are ints starting at 0, with no lower bound. Each Single and Multiple variant
        /// is a separate field.
        /// </summary>
        public int fontSizeSingle
        {
            get
            {
                return _fontSizeSingle;
            }
            set
            {
                _fontSizeSingle = value;
                this.NotifyPropertyChanged("fontSizeSingle");


            }
        }

        private int _fontSizeMultiple;
        public int fontSizeMultiple
        {
            get
            {
                return _fontSizeMultiple;
            }
            set
            {
                _fontSizeMultiple = value;
                this.NotifyPropertyChanged("fontSizeMultiple");


            }
        }

        private int _fontSizeScoreSingle;
        /// <summary>
        /// The score sizes are stored apart from fontSizeSingle and fontSizeMultiple. Changing the
        /// general size does not rescale them.
        /// </summary>
        public int fontSizeScoreSingle
        {
            get
            {
                return _fontSizeScoreSingle;
            }
            set
            {
                _fontSizeScoreSingle = value;
                this.NotifyPropertyChanged("fontSizeScoreSingle");


            }
        }


        private int _fontSizeScoreMultiple;
        public int fontSizeScoreMultiple
        {
            get
            {
                return _fontSizeScoreMultiple;
            }
            set
            {
                _fontSizeScoreMultiple = value;
                this.NotifyPropertyChanged("fontSizeScoreMultiple");


            }
        }


        private int _fontSizeTablenameSingle;
        /// <summary>
        /// The table name sizes follow the same Single and Multiple split as the other font sizes.
        /// </summary>
        public int fontSizeTablenameSingle
        {
            get
            {
                return _fontSizeTablenameSingle;
            }
            set
            {
                _fontSizeTablenameSingle = value;
                this.NotifyPropertyChanged("fontSizeTablenameSingle");


            }
        }
        private int _fontSizeTablenameMultiple;
        public int fontSizeTablenameMultiple
        {
            get
            {
                return _fontSizeTablenameMultiple;
            }
            set
            {
                _fontSizeTablenameMultiple = value;
                this.NotifyPropertyChanged("fontSizeTablenameMultiple");


            }
        }

        private int _fontSizeGameDescriptionSingle;
        /// <summary>
        /// Only a Single variant is declared for this size. It is an ordinary int starting at 0.
        /// </summary>
        public int fontSizeGameDescriptionSingle
        {
            get
            {
                return _fontSizeGameDescriptionSingle;
            }
            set
            {
                _fontSizeGameDescriptionSingle = value;
                this.NotifyPropertyChanged("fontSizeGameDescriptionSingle");


            }
        }


        private int _fontSizePlayername;
        /// <summary>
        /// This property is a single size with no Single or Multiple variant.
        /// </summary>
        public int fontSizePlayername
        {
            get
            {
                return _fontSizePlayername;
            }
            set
            {
                _fontSizePlayername = value;
                this.NotifyPropertyChanged("fontSizePlayername");


            }
        }

        // Additionals Font Design:
        private int? _fontSizeRematch;
        /// <summary>
        /// Unlike the other sizes, this one is nullable. It starts as null rather than 0, and null
        /// stays a state distinct from 0 that readers must handle.
        /// </summary>
        public int? fontSizeRematch
        {
            get
            {
                return _fontSizeRematch;
            }
            set
            {
                // Assigning null stores null and still raises the notification.
                _fontSizeRematch = value;
                this.NotifyPropertyChanged("fontSizeRematch");


            }
        }




        // Show Setting
        private Boolean _showTableName;
        /// <summary>
        /// The show flags below all start as false. A fresh package therefore reports every one of
        /// them off until it is set.
        /// </summary>
        public Boolean showTableName
        {
            get
            {
                return _showTableName;
            }
            set
            {
                _showTableName = value;
                this.NotifyPropertyChanged("showTableName");
            }
        }

        private Boolean _showPlayerNames;
        /// <summary>
        /// This flag is independent of showTableName and the other show flags. No flag here implies
        /// another.
        /// </summary>
        public Boolean showPlayerNames
        {
            get
            {
                return _showPlayerNames;
            }
            set
            {
                _showPlayerNames = value;
                this.NotifyPropertyChanged("showPlayerNames");
            }
        }
        

        private Boolean _showGameModus;
        public Boolean showGameModus
        {
            get
            {
                return _showGameModus;
            }
            set
            {
                _showGameModus = value;
                this.NotifyPropertyChanged("showGameModus");
            }
        }
        
        

        private Boolean _showGameDescription;
        /// <summary>
        /// This flag is not linked to fontSizeGameDescriptionSingle. The size keeps its value
        /// whichever way the flag is set.
        /// </summary>
        public Boolean showGameDescription
        {
            get
            {
                return _showGameDescription;
            }
            set
            {
                _showGameDescription = value;
                this.NotifyPropertyChanged("showGameDescription");
            }
        }
        
        


            private Boolean _showSubgames;
        /// <summary>
        /// This flag and showSubgameDescription are stored separately. Turning showSubgames off
        /// does not clear showSubgameDescription.
        /// </summary>
        public Boolean showSubgames
        {
            get
            {
                return _showSubgames;
            }
            set
            {
                _showSubgames = value;
                this.NotifyPropertyChanged("showSubgames");
            }
        }
        private Boolean _showSubgameDescription;
        public Boolean showSubgameDescription
        {
            get
            {
                return _showSubgameDescription;
            }
            set
            {
                _showSubgameDescription = value;
                this.NotifyPropertyChanged("showSubgameDescription");
            }
        }

        private Boolean _showInUse;
        /// <summary>
        /// This flag is a plain bool with its own notification, independent of fontColorOccupied.
        /// </summary>
        public Boolean showInUse
        {
            get
            {
                return _showInUse;
            }
            set
            {
                _showInUse = value;
                this.NotifyPropertyChanged("showInUse");
            }
        }

        private Boolean _showScoreSeparator;
        public Boolean showScoreSeparator
        {
            get
            {
                return _showScoreSeparator;
            }
            set
            {
                _showScoreSeparator = value;
                this.NotifyPropertyChanged("showScoreSeparator");
            }
        }

        

        private Boolean _showMinigameSymbols;

        /// <summary>
        /// The three symbol flags that start here are independent. Each can be on or off regardless
        /// of the others and of symbolsHeight.
        /// </summary>
        public Boolean showMinigameSymbols
        {
            get
            {
                return _showMinigameSymbols;
            }
            set
            {
                _showMinigameSymbols = value;
                this.NotifyPropertyChanged("showMinigameSymbols");
            }
        }

        private Boolean _showDrinkSymbols;

        public Boolean showDrinkSymbols
        {
            get
            {
                return _showDrinkSymbols;
            }
            set
            {
                _showDrinkSymbols = value;
                this.NotifyPropertyChanged("showDrinkSymbols");
            }
        }

        private Boolean _showGameSymbols;

        public Boolean showGameSymbols
        {
            get
            {
                return _showGameSymbols;
            }
            set
            {
                _showGameSymbols = value;
                this.NotifyPropertyChanged("showGameSymbols");
            }
        }

        private Boolean _showBall;
        /// <summary>
        /// This flag does not depend on ballArrowColor. The colour keeps its value when the flag is
        /// turned off.
        /// </summary>
        public Boolean showBall
        {
            get
            {
                return _showBall;
            }
            set
            {
                _showBall = value;
                this.NotifyPropertyChanged("showBall");
            }
        }

        private String _ballArrowColor;
        /// <summary>
        /// The colour is a string that is never parsed here. It starts as null.
        /// </summary>
        public String ballArrowColor
        {
            get
            {
                return _ballArrowColor;
            }
            set
            {
                _ballArrowColor = value;
                this.NotifyPropertyChanged("ballArrowColor");
            }
        }

        private String _rematchColor;
        /// <summary>
        /// This colour is separate from fontSizeRematch. Setting the colour leaves the size null
        /// until it is assigned.
        /// </summary>
        public String rematchColor
        {
            get
            {
                return _rematchColor;
            }
            set
            {
                _rematchColor = value;
                this.NotifyPropertyChanged("rematchColor");
            }
        }


        private String _historyDisplayStyle;
        /// <summary>
        /// The history style is free text with no fixed set of values enforced in this class.
        /// </summary>
        public String historyDisplayStyle
        {
            get
            {
                return _historyDisplayStyle;
            }
            set
            {
                _historyDisplayStyle = value;
                this.NotifyPropertyChanged("historyDisplayStyle");


            }
        }
        private int _historyHeightSingle;
        /// <summary>
        /// The history sizes are ints in Single and Multiple pairs, each starting at 0 and
        /// accepting any value.
        /// </summary>
        public int historyHeightSingle
        {
            get
            {
                return _historyHeightSingle;
            }
            set
            {
                _historyHeightSingle = value;
                this.NotifyPropertyChanged("historyHeightSingle");


            }
        }

        private int _historyWidthSingle;
        public int historyWidthSingle
        {
            get
            {
                return _historyWidthSingle;
            }
            set
            {
                _historyWidthSingle = value;
                this.NotifyPropertyChanged("historyWidthSingle");


            }
        }
        private int _historyHeightMultiple;
        public int historyHeightMultiple
        {
            get
            {
                return _historyHeightMultiple;
            }
            set
            {
                _historyHeightMultiple = value;
                this.NotifyPropertyChanged("historyHeightMultiple");


            }
        }

        private int _historyWidthMultiple;
        public int historyWidthMultiple
        {
            get
            {
                return _historyWidthMultiple;
            }
            set
            {
                _historyWidthMultiple = value;
                this.NotifyPropertyChanged("historyWidthMultiple");


            }
        }
        private int _historyMargin;
        /// <summary>
        /// This margin is separate from marginInfoblock and scoreMargin, and changing it affects
        /// neither.
        /// </summary>
        public int historyMargin
        {
            get
            {
                return _historyMargin;
            }
            set
            {
                _historyMargin = value;
                this.NotifyPropertyChanged("historyMargin");


            }
        }

        private int _historyTextType;
        /// <summary>
        /// This is an int with no constants declared for it in this class. Any number is stored as
        /// given.
        /// </summary>
        public int historyTextType
        {
            get
            {
                return _historyTextType;
            }
            set
            {
                _historyTextType = value;
                this.NotifyPropertyChanged("historyTextType");


            }
        }

        private String _historyTextAlign;
        /// <summary>
        /// This alignment string is independent of textAlign and scoreVerticalAlign.
        /// </summary>
        public String historyTextAlign
        {
            get
            {
                return _historyTextAlign;
            }
            set
            {
                _historyTextAlign = value;
                this.NotifyPropertyChanged("historyTextAlign");
            }
        }

        private String _historyBackgroundColor;
        /// <summary>
        /// The history colours are plain strings kept apart from the box and font colours above.
        /// </summary>
        public String historyBackgroundColor
        {
            get
            {
                return _historyBackgroundColor;
            }
            set
            {
                _historyBackgroundColor = value;
                this.NotifyPropertyChanged("historyBackgroundColor");


            }
        }

        private String _historyFontColor;
        public String historyFontColor
        {
            get
            {
                return _historyFontColor;
            }
            set
            {
                _historyFontColor = value;
                this.NotifyPropertyChanged("historyFontColor");


            }
        }

        private int _historyFontSizeSingle;
        /// <summary>
        /// The history font sizes do not follow fontSizeSingle or fontSizeMultiple. They are set on
        /// their own.
        /// </summary>
        public int historyFontSizeSingle
        {
            get
            {
                return _historyFontSizeSingle;
            }
            set
            {
                _historyFontSizeSingle = value;
                this.NotifyPropertyChanged("historyFontSizeSingle");


            }
        }
        private int _historyFontSizeMultiple;
        public int historyFontSizeMultiple
        {
            get
            {
                return _historyFontSizeMultiple;
            }
            set
            {
                _historyFontSizeMultiple = value;
                this.NotifyPropertyChanged("historyFontSizeMultiple");


            }
        }

        private String _historyFontFamily;
        /// <summary>
        /// The font family is stored as text, with no check against installed fonts.
        /// </summary>
        public String historyFontFamily
        {
            get
            {
                return _historyFontFamily;
            }
            set
            {
                _historyFontFamily = value;
                this.NotifyPropertyChanged("historyFontFamily");


            }
        }
        private double _historyOpacity;
        /// <summary>
        /// The opacity is a double with no clamping, and the Multiple variant is a separate field.
        /// Both start at 0.0.
        /// </summary>
        public double historyOpacity
        {
            get
            {
                return _historyOpacity;
            }
            set
            {
                _historyOpacity = value;
                this.NotifyPropertyChanged("historyOpacity");


            }
        }
        private double _historyOpacityMultiple;
        public double historyOpacityMultiple
        {
            get
            {
                return _historyOpacityMultiple;
            }
            set
            {
                _historyOpacityMultiple = value;
                this.NotifyPropertyChanged("historyOpacityMultiple");


            }
        }

        private int _historyMaxValuesSingle;
        /// <summary>
        /// The maximum is not enforced anywhere in this class. A value of 0, the default, or a
        /// negative number is stored unchanged.
        /// </summary>
        public int historyMaxValuesSingle
        {
            get
            {
                return _historyMaxValuesSingle;
            }
            set
            {
                _historyMaxValuesSingle = value;
                this.NotifyPropertyChanged("historyMaxValuesSingle");


            }
        }

        private int _historyMaxValuesMultiple;
        /// <summary>
        /// This limit is independent of historyMaxValuesSingle.
        /// </summary>
        public int historyMaxValuesMultiple
        {
            get
            {
                return _historyMaxValuesMultiple;
            }
            set
            {
                _historyMaxValuesMultiple = value;
                this.NotifyPropertyChanged("historyMaxValuesMultiple");


            }
        }
            // ------ Effects -----

        private int _effectGoalSize;
        /// <summary>
        /// The effect sizes are plain ints starting at 0, with no bounds.
        /// </summary>
        public int effectGoalSize
        {
            get
            {
                return _effectGoalSize;
            }
            set
            {
                _effectGoalSize=value;
                this.NotifyPropertyChanged("effectGoalSize");
            }
        }
        private int _effectWinSize;
        public int effectWinSize
        {
            get
            {
                return _effectWinSize;
            }
            set
            {
                _effectWinSize=value;
                this.NotifyPropertyChanged("effectWinSize");
            }
        }

        private int _effectWinLife;
        /// <summary>
        /// The win effect life, speed and radius are separate ints. None of them is derived from
        /// another or from effectWinSize.
        /// </summary>
        public int effectWinLife
        {
            get
            {
                return _effectWinLife;
            }
            set
            {
                _effectWinLife=value;
                this.NotifyPropertyChanged("effectWinLife");
            }
        }
        private int _effectWinSpeed;
        public int effectWinSpeed
        {
            get
            {
                return _effectWinSpeed;
            }
            set
            {
                _effectWinSpeed=value;
                this.NotifyPropertyChanged("effectWinSpeed");
            }
        }

        private int _effectWinRadius;
        public int effectWinRadius
        {
            get
            {
                return _effectWinRadius;
            }
            set
            {
                _effectWinRadius=value;
                this.NotifyPropertyChanged("effectWinRadius");
            }
        }
        private String _effectGoalColor;
        /// <summary>
        /// The effect colours are strings with no parsing. Each one stays null until assigned.
        /// </summary>
        public String effectGoalColor
        {
            get
            {
                return _effectGoalColor;
            }
            set
            {
                _effectGoalColor=value;
                this.NotifyPropertyChanged("effectGoalColor");
            }
        }
        private String _effectFinalColor;
        public String effectFinalColor
        {
            get
            {
                return _effectFinalColor;
            }
            set
            {
                _effectFinalColor=value;
                this.NotifyPropertyChanged("effectFinalColor");
            }
        }
        private String _effectWinColor;
        public String effectWinColor
        {
            get
            {
                return _effectWinColor;
            }
            set
            {
                _effectWinColor=value;
                this.NotifyPropertyChanged("effectWinColor");
            }
        }

        private String _effectDrawColor;
        public String effectDrawColor
        {
            get
            {
                return _effectDrawColor;
            }
            set
            {
                _effectDrawColor=value;
                this.NotifyPropertyChanged("effectDrawColor");
            }
        }

        private Boolean _effectGoalEnabled;
        /// <summary>
        /// The enabled flags are separate from their colours and sizes. Disabling an effect leaves
        /// its colour and size values unchanged.
        /// </summary>
        public Boolean effectGoalEnabled
        {
            get
            {
                return _effectGoalEnabled;
            }
            set
            {
                _effectGoalEnabled=value;
                this.NotifyPropertyChanged("effectGoalEnabled");
            }
        }

        private Boolean _effectFinalEnabled;
        public Boolean effectFinalEnabled
        {
            get
            {
                return _effectFinalEnabled;
            }
            set
            {
                _effectFinalEnabled=value;
                this.NotifyPropertyChanged("effectFinalEnabled");
            }
        }

        private Boolean _effectWinEnabled;
        public Boolean effectWinEnabled
        {
            get
            {
                return _effectWinEnabled;
            }
            set
            {
                _effectWinEnabled=value;
                this.NotifyPropertyChanged("effectWinEnabled");
            }
        }
        private int _effectSymbols;
        /// <summary>
        /// This is an int with no named constants in this class. The value is stored as given.
        /// </summary>
        public int effectSymbols
        {
            get
            {
                return _effectSymbols;
            }
            set
            {
                _effectSymbols = value;
                this.NotifyPropertyChanged("effectSymbols");
            }
        }
        private double _effectSymbolsDuration;
        /// <summary>
        /// This double allows fractional values and is not clamped, so a negative duration is
        /// stored as given.
        /// </summary>
        public double effectSymbolsDuration
        {
            get
            {
                return _effectSymbolsDuration;
            }
            set
            {
                _effectSymbolsDuration = value;
                this.NotifyPropertyChanged("effectSymbolsDuration");
            }
        }

        private Boolean _showLogo;
        /// <summary>
        /// The logo settings are independent of each other. Turning showLogo off keeps logoInvert
        /// and logoOpacity as they were.
        /// </summary>
        public Boolean showLogo
        {
            get
            {
                return _showLogo;
            }
            set
            {
                _showLogo=value;
                this.NotifyPropertyChanged("showLogo");
            }
        }

        private Boolean _logoInvert;
        public Boolean logoInvert
        {
            get
            {
                return _logoInvert;
            }
            set
            {
                _logoInvert=value;
                this.NotifyPropertyChanged("logoInvert");
            }
        }
        private double _logoOpacity;
        /// <summary>
        /// The opacity is not clamped and starts at 0.0.
        /// </summary>
        public double logoOpacity
        {
            get
            {
                return _logoOpacity;
            }
            set
            {
                _logoOpacity=value;
                this.NotifyPropertyChanged("logoOpacity");
            }
        }
        private int _barBorderThickness;
        /// <summary>
        /// The border thickness comes in Single-style and Multiple variants, which are separate
        /// ints starting at 0.
        /// </summary>
        public int barBorderThickness
        {
            get
            {
                return _barBorderThickness;
            }
            set
            {
                _barBorderThickness=value;
                this.NotifyPropertyChanged("barBorderThickness");
            }
        }

        private int _barBorderThicknessMultiple;
        public int barBorderThicknessMultiple
        {
            get
            {
                return _barBorderThicknessMultiple;
            }
            set
            {
                _barBorderThicknessMultiple=value;
                this.NotifyPropertyChanged("barBorderThicknessMultiple");
            }
        }

        private int _barHeightSingle;
        /// <summary>
        /// The bar heights are stored in Single and Multiple fields that change independently.
        /// </summary>
        public int barHeightSingle
        {
            get
            {
                return _barHeightSingle;
            }
            set
            {
                _barHeightSingle=value;
                this.NotifyPropertyChanged("barHeightSingle");
            }
        }

        private int _barHeightMultiple;
        public int barHeightMultiple
        {
            get
            {
                return _barHeightMultiple;
            }
            set
            {
                _barHeightMultiple=value;
                this.NotifyPropertyChanged("barHeightMultiple");
            }
        }

        private int _barWidthSingle;
        public int barWidthSingle
        {
            get
            {
                return _barWidthSingle;
            }
            set
            {
                _barWidthSingle=value;
                this.NotifyPropertyChanged("barWidthSingle");
            }
        }

        private double _barOpacity;
        /// <summary>
        /// This opacity is separate from the two border opacities below. All three start at 0.0
        /// with no clamping.
        /// </summary>
        public double barOpacity
        {
            get
            {
                return _barOpacity;
            }
            set
            {
                _barOpacity=value;
                this.NotifyPropertyChanged("barOpacity");
            }
        }

        private double _barBorderOpacitySingle;
        public double barBorderOpacitySingle
        {
            get
            {
                return _barBorderOpacitySingle;
            }
            set
            {
                _barBorderOpacitySingle=value;
                this.NotifyPropertyChanged("barBorderOpacitySingle");
            }
        }

        private double _barBorderOpacityMultiple;
        public double barBorderOpacityMultiple
        {
            get
            {
                return _barBorderOpacityMultiple;
            }
            set
            {
                _barBorderOpacityMultiple=value;
                this.NotifyPropertyChanged("barBorderOpacityMultiple");
            }
        }

        private String _symbolBackgroundImage;
        /// <summary>
        /// The symbol background path is kept as text with no check that the file exists. Its
        /// opacity is a separate double.
        /// </summary>
        public String symbolBackgroundImage
        {
            get
            {
                return _symbolBackgroundImage;
            }
            set
            {
                _symbolBackgroundImage=value;
                this.NotifyPropertyChanged("symbolBackgroundImage");
            }
        }
        private double _symbolBackgroundOpacity;
        public double symbolBackgroundOpacity
        {
            get
            {
                return _symbolBackgroundOpacity;
            }
            set
            {
                _symbolBackgroundOpacity=value;
                this.NotifyPropertyChanged("symbolBackgroundOpacity");
            }
        }




        // ------ Videos -------

        private string _gamestartVideo;
        /// <summary>
        /// The video settings below are plain file name or path strings. Each starts as null and is
        /// stored without checking the file.
        /// </summary>
        public string gamestartVideo
        {
            get
            {
                return _gamestartVideo;
            }
            set
            {
                _gamestartVideo = value;
                this.NotifyPropertyChanged("gamestartVideo");
            }
        }
        private string _goalAVideo;
        /// <summary>
        /// The A and B goal videos are independent. Setting goalAVideo leaves goalBVideo null until
        /// it is assigned.
        /// </summary>
        public string goalAVideo
        {
            get
            {
                return _goalAVideo;
            }
            set
            {
                _goalAVideo = value;
                this.NotifyPropertyChanged("goalAVideo");
            }
        }
        private string _goalBVideo;
        public string goalBVideo
        {
            get
            {
                return _goalBVideo;
                }
            set
            {
                _goalBVideo = value;
                this.NotifyPropertyChanged("goalBVideo");
            }
        }
        private string _winAVideo;
        /// <summary>
        /// The win videos follow the same A and B split, and drawVideo is a separate value.
        /// </summary>
        public string winAVideo
        {
            get
            {
                return _winAVideo;
            }
            set
            {
                _winAVideo = value;
                this.NotifyPropertyChanged("winAVideo");
            }
        }
        private string _winBVideo;
        public string winBVideo
        {
            get
            {
                return _winBVideo;
            }
            set
            {
                _winBVideo = value;
                this.NotifyPropertyChanged("winBVideo");
            }
        }

        private string _drawVideo;
        public string drawVideo
        {
            get
            {
                return _drawVideo;
            }
            set
            {
                _drawVideo = value;
                this.NotifyPropertyChanged("drawVideo");
            }
        }

        private bool _isSnowing;

        /// <summary>
        /// The four visual flags from here on are independent bools. Nothing prevents several of
        /// them being true at once.
        /// </summary>
        public bool isSnowing
        {
            get
            {
                return _isSnowing;
            }

            set
            {
                // The value is stored before the notification, so handlers read the new state.
                _isSnowing = value;
                this.NotifyPropertyChanged("isSnowing");
            }
        }
        private bool _isFireworks;

        public bool isFireworks
        {
            get
            {
                return _isFireworks;
            }

            set
            {
                _isFireworks = value;
                this.NotifyPropertyChanged("isFireworks");
            }
        }
        private bool _isFog;

        /// <summary>
        /// This flag starts as false like the others and changes only when assigned.
        /// </summary>
        public bool isFog
        {
            get
            {
                return _isFog;
            }

            set
            {
                _isFog = value;
                this.NotifyPropertyChanged("isFog");
            }
        }
        private bool _isConfetti;

        public bool isConfetti
        {
            get
            {
                return _isConfetti;
            }

            set
            {
                _isConfetti = value;
                this.NotifyPropertyChanged("isConfetti");
            }
        }
        /// <summary>
        /// Every field keeps its language default here, so strings are null, numbers are zero,
        /// flags are false and fontSizeRematch is null.
        /// </summary>
        public MonitorPackage()
        {

        }

        /// <summary>
        /// The name is assigned through the property rather than the field, so
        /// NotifyPropertyChanged runs once for "name" during construction. Every other setting
        /// keeps its default.
        /// </summary>
        public MonitorPackage(string name)
        {
            this.name = name;
        }
    }
}
