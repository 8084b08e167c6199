/*
 * Edits a dot-matrix sign made of several custom symbols laid side by side, drawing each pixel as
 * a clickable circle. Every edit works on private copies of the symbols, and editor columns are
 * mapped to a symbol index and a column inside it using the symbols' current widths. After each
 * pixel transform, the whole grid is rebuilt from the copies with AddColumns. UpdateWidth rewrites
 * the symbol widths whenever the column count changes, which keeps that mapping in step with the
 * display. Callers read the result back with GetUserSymbol, checking DialogResult and insertWish
 * to tell Save from Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;
using privaLia.Settings;
using privaLia.Global;

namespace privaLia
{
    public partial class SignEditor : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Number of columns currently shown; AddColumn and RemoveColumn keep it equal to the
        /// number of column panels.
        /// </summary>
        private int _signActWidth;
        /// <summary>
        /// Upper limit for the column count: DISP_MAXWIDTH for each symbol.
        /// </summary>
        private int _signMaxWidth;
        /// <summary>
        /// Set by every action button and pixel click, even when the action leaves the pixels as
        /// they were.
        /// </summary>
        private bool _signChanged;
        /// <summary>
        /// Distinguishes the Insert button from the Save button, since both close with DialogResult
        /// true.
        /// </summary>
        private bool _insertWish;
        /// <summary>
        /// Holds the editor's own copies, so the caller's symbols are untouched until GetUserSymbol
        /// copies back.
        /// </summary>
        private List<CustomSymbol> _customSymbols = new List<CustomSymbol>();
        /// <summary>
        /// Builds one symbol per byte, passing the byte to the CustomSymbol constructor.
        /// </summary>
        public SignEditor(string title, byte[] numbers)
        {
            var customSymbols = new List<CustomSymbol>();
            foreach (var number in numbers)
            {
                customSymbols.Add(new CustomSymbol(number));
            }
            Initialize(title, customSymbols);
        }

        public SignEditor(string title, List<CustomSymbol> customSymbols)
        {
            Initialize(title, customSymbols);
        }

        /// <summary>
        /// Takes a copy of the user symbol's array as a list; Initialize then copies each element
        /// again.
        /// </summary>
        public SignEditor(string title, UserSymbol userSymbol)
        {
            Initialize(title, userSymbol.customSymbols.ToList());
        }
        /// <summary>
        /// The old width is read from the copied symbols before AddColumns runs. AddColumns resets
        /// the count to 0 and re-adds columns, so UpdateWidth overwrites every symbol's width from
        /// that count.
        /// </summary>
        private void Initialize(string title, List<CustomSymbol> customSymbols)
        {
            InitializeComponent();
            grSign.DataContext = this;
            lbTitle.Content = title;
            // Clearing first keeps the list from holding anything but the copies made here.
            _customSymbols.Clear();
            foreach (var customSymbol in customSymbols)
            {
                _customSymbols.Add(new CustomSymbol(customSymbol));
            }
             // The saved width is the sum of the symbol widths, taken before the grid exists.
             _signActWidth = GetWidth();
            if (_signActWidth == 0) { _signActWidth = 10; } // empty sign initially contains 10 columns 
            // Uses the passed list's count, which equals the copy count. With no symbols the
            // maximum is 0, so AddColumn adds nothing and both size buttons end up disabled.
            _signMaxWidth = CustomSymbol.DISP_MAXWIDTH * customSymbols.Count;
            // Passing the field looks redundant, but AddColumns captures the count as its argument
            // before RemoveAllColumns zeroes the field.
            AddColumns(_signActWidth);
        }

        /// <summary>
        /// Raises PropertyChanged so bindings on the grid, whose DataContext is this window, can
        /// react.
        /// </summary>
        public bool signChanged
        {
            get
            {
                return _signChanged;
            }
            set
            {
                _signChanged = value;
                NotifyPropertyChanged("signChanged");
            }
        }
        public bool insertWish
        {
            get
            {
                return _insertWish;
            }
            set
            {
                _insertWish = value;
                NotifyPropertyChanged("insertWish");
            }
        }
        /// <summary>
        /// Copies by index over the length of userSymbol's array, so the editor must hold at least
        /// that many symbols. Copying into the existing objects keeps any references to them valid.
        /// SetChanged is applied only when an edit happened, and the flag is returned.
        /// </summary>
        public bool GetUserSymbol(UserSymbol userSymbol)
        {
            // copy changes to editor's customSymbols to userSymbol's customSymbols not to change
            // references to arrays needed, which could be initiated with new instances during insertion
            for (int c = 0; c < userSymbol.customSymbols.Length; c++)
            {
                userSymbol.customSymbols[c].CopyFrom(_customSymbols[c]);
                if (signChanged)
                {
                    userSymbol.customSymbols[c].SetChanged();
                }
            }

            return signChanged;
        }
        /// <summary>
        /// Closes as cancelled; DialogResult false tells the caller to ignore the edits.
        /// </summary>
        public void FormClose()
        {
            this.DialogResult = false;
            this.Close();
        }


        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        /// <summary>
        /// Sums the width fields. Once the editor is open, UpdateWidth keeps this sum equal to
        /// _signActWidth.
        /// </summary>
        private int GetWidth()  // returns saved width, not editor's current width
        {
            int width = 0;
            foreach (var customSymbol in _customSymbols)
            {
                width += customSymbol.width;
            }
            return width;
        }
        /// <summary>
        /// Rebuilds the whole grid from the pixel data. It is called after every transform, because
        /// the transforms change only the data and not the circles.
        /// </summary>
        private void AddColumns(int count)
        {
            RemoveAllColumns();
            for (int i = 0; i < count; i++)
            {
                AddColumn();
            }
        }
        /// <summary>
        /// Zeroing the count matters: AddColumn increments it once per column while rebuilding.
        /// </summary>
        private void RemoveAllColumns()
        {
            _signActWidth = 0;
            spSignColumns.Children.Clear();
        }
        /// <summary>
        /// The tag stores the editor coordinates as "col,row", which elPixel_Click parses back.
        /// </summary>
        private Ellipse GetPixelCircle(int col, int row, bool pixelOn)
        {
            var el = new Ellipse
            {
                Height = 25,
                Width = 25,
                Fill = PixelColorByBool(pixelOn)
            };
            el.MouseUp += new MouseButtonEventHandler(elPixel_Click);
            el.Tag = col + "," + row;
            el.ToolTip = getPixelTooltip(col, row);
            return el;
        }
        /// <summary>
        /// Shows 1-based column and row numbers; the stored coordinates are 0-based.
        /// </summary>
        private string getPixelTooltip(int col, int row)
        {
            var message = new StringBuilder("Pixel ");
            message.Append(Translator.Get("column"));
            message.Append(' ');
            message.Append(col + 1);
            message.Append(' ');
            message.Append(Translator.Get("row"));
            message.Append(' ');
            message.Append(row + 1);
            return message.ToString();
        }
        private SolidColorBrush PixelColorByBool(bool pixelOn)
        {
            if (pixelOn)
            {
                return new SolidColorBrush(Colors.Red);
            }
            else
            {
                return new SolidColorBrush(Colors.Black);
            }
        }
        private int getSignColByEditorCol(int editorCol)
        {
            return getListIndexAndSignCol(editorCol)[1];
        }
        private int getListIndexByEditorCol(int editorCol)
        {
            return getListIndexAndSignCol(editorCol)[0];
        }
        /// <summary>
        /// Walks the symbols and adds up their widths while the next symbol still ends at or before
        /// editorCol. The first symbol that reaches past editorCol is the one holding it, and the
        /// remainder is the column inside it. Example: with widths 5,5,2 and editorCol 7, it passes
        /// symbol 0 (total 5) and stops at symbol 1, giving {1, 2}. With total width 0, it returns
        /// {0, 0}.
        /// </summary>
        private int[] getListIndexAndSignCol(int editorCol)
        {
            int[] listIndexAndSignCol = new int[2];
            int totalWidth = 0;
            int listIndex = 0;
            int signCol = 0;
            bool stop = false;
            if (GetWidth() > 0)
            {

                foreach (var customSymbol in _customSymbols)
                {
                    // Once stop is set, later symbols are not counted, even if their widths would
                    // still fit.
                    if (totalWidth + customSymbol.width <= editorCol && !stop)
                    {
                        totalWidth += customSymbol.width;
                        listIndex++;
                    }
                    else
                    {
                        stop = true;
                    }
                }
                signCol = editorCol - totalWidth;
            }
            listIndexAndSignCol[0] = listIndex;
            listIndexAndSignCol[1] = signCol;
            return listIndexAndSignCol;
        }
        /// <summary>
        /// Reports a column as empty only when none of its DISP_HEIGHT pixels is set. It returns
        /// false when no columns exist, so FitSignSize's loops cannot keep going.
        /// </summary>
        private bool isEmptyCol(int colNo)
        {
            if (_signActWidth == 0) { return false; }
            int signCol = getSignColByEditorCol(colNo);
            int listIndex = getListIndexByEditorCol(colNo);
            bool isEmptyCol = true;
            for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
            {
                if (_customSymbols[listIndex].pixels[signCol, row])
                {
                    isEmptyCol = false;
                }
            }
            return isEmptyCol;
        }
        /// <summary>
        /// Adds one column at the right end unless the maximum is reached. The new column's pixels
        /// are taken from the data, so columns added again after a shrink show whatever the data
        /// holds there.
        /// </summary>
        private void AddColumn()
        {
            if (_signActWidth < _signMaxWidth)
            {
                var newCol = new StackPanel();
                _signActWidth++;

                // Widths must grow before the new column's index is mapped. Otherwise the lookup
                // below would place the column past the end of the last symbol.
                UpdateWidth();

                newCol.Orientation = Orientation.Vertical;


                // Adds rows 6 down to 0 into a vertical panel, so row 6 is drawn at the top and
                // row 0 at the bottom.
                for (int row = 6; row >= 0; row--)
                {
                    newCol.Children.Add(GetPixelCircle(_signActWidth - 1,
                                                      row,
                                                      _customSymbols[getListIndexByEditorCol(_signActWidth - 1)].pixels[getSignColByEditorCol(_signActWidth - 1), row]));
                }
                spSignColumns.Children.Add(newCol);
            }

            EnableColumnButtons();
        }
        /// <summary>
        /// Removes the rightmost column but never goes below one. The removed column's pixels are
        /// cleared, so growing again later starts with a blank column.
        /// </summary>
        private void RemoveColumn()
        {
            if (_signActWidth > 1)
            {
                _signActWidth--;
                spSignColumns.Children.RemoveAt(_signActWidth);

                // Runs before UpdateWidth, while the old widths still map the removed column to a
                // valid symbol column.
                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    _customSymbols[getListIndexByEditorCol(_signActWidth)].pixels[getSignColByEditorCol(_signActWidth), row] = false;
                }

                UpdateWidth();
            }

            EnableColumnButtons();
        }
        /// <summary>
        /// Gives each symbol DISP_MAXWIDTH columns in list order and hands the remainder to the
        /// next one, leaving the rest at 0. Example: with a maximum of 5 per symbol and three
        /// symbols, a count of 12 gives widths 5,5,2.
        /// </summary>
        private void UpdateWidth()
        {
            int actWidth = _signActWidth;
            foreach (var customSymbol in _customSymbols)
            {
                if (actWidth >= CustomSymbol.DISP_MAXWIDTH)
                {
                    customSymbol.width = CustomSymbol.DISP_MAXWIDTH;
                    actWidth -= CustomSymbol.DISP_MAXWIDTH;
                }
                else
                {
                    customSymbol.width =(byte)actWidth;
                    actWidth = 0;
                }
            }
        }
        /// <summary>
        /// Bases the button states on the number of column panels, which matches _signActWidth.
        /// </summary>
        private void EnableColumnButtons()
        {
            btBigger.IsEnabled = spSignColumns.Children.Count < _signMaxWidth;
            btSmaller.IsEnabled = spSignColumns.Children.Count > 1;
        }
        /// <summary>
        /// Moves every column one step to the left within the current width. The content of column
        /// 0 is lost, and the rightmost column becomes blank.
        /// </summary>
        private void ShiftLeft()
        {
            // Goes left to right, so each column is read before it is overwritten.
            for (int col = 1; col < _signActWidth; col++)
            {
                int atSignCol = getSignColByEditorCol(col);
                int atListIndex = getListIndexByEditorCol(col);
                int leftSignCol = getSignColByEditorCol(col - 1);
                int leftListIndex = getListIndexByEditorCol(col - 1);

                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    _customSymbols[leftListIndex].pixels[leftSignCol, row] =
                    _customSymbols[atListIndex].pixels[atSignCol, row];
                }
            }

            for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
            {
                _customSymbols[getListIndexByEditorCol(_signActWidth - 1)].pixels[getSignColByEditorCol(_signActWidth - 1), row] = false;
            }

            AddColumns(_signActWidth);
        }

        /// <summary>
        /// Moves every column one step to the right within the current width. The rightmost
        /// column's content is lost, and column 0 becomes blank.
        /// </summary>
        private void ShiftRight()
        {
            // Goes right to left, so each source column is copied before it is overwritten.
            for (int col = _signActWidth - 1; col > 0; col--)
            {
                int atSignCol = getSignColByEditorCol(col - 1);
                int atListIndex = getListIndexByEditorCol(col - 1);
                int rightSignCol = getSignColByEditorCol(col);
                int rightListIndex = getListIndexByEditorCol(col);

                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    _customSymbols[rightListIndex].pixels[rightSignCol, row] =
                    _customSymbols[atListIndex].pixels[atSignCol, row];
                }
            }

            // Editor column 0 is always column 0 of the first symbol, so it is written directly.
            for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
            {
                _customSymbols[0].pixels[0, row] = false;
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// Moves each pixel from row r to row r+1, which is upward on screen. Row 6's content is
        /// lost and row 0 is cleared.
        /// </summary>
        private void ShiftUp()
        {
            int atSignCol;
            int atListIndex;
            for (int col = 0; col < _signActWidth; col++)
            {
                atSignCol = getSignColByEditorCol(col);
                atListIndex = getListIndexByEditorCol(col);

                // Goes from high rows to low, so each row is read before it is overwritten.
                for (int row = 5; row >= 0; row--)
                {
                    _customSymbols[atListIndex].pixels[atSignCol, row + 1] = _customSymbols[atListIndex].pixels[atSignCol, row];
                }
                _customSymbols[atListIndex].pixels[atSignCol, 0] = false;
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// The opposite of ShiftUp: row r+1 moves to row r, the old row 0 is lost and row 6 is
        /// cleared.
        /// </summary>
        private void ShiftDown()
        {
            int atSignCol;
            int atListIndex;
            for (int col = 0; col < _signActWidth; col++)
            {
                atSignCol = getSignColByEditorCol(col);
                atListIndex = getListIndexByEditorCol(col);
                for (int row = 0; row < 6; row++)
                {
                    _customSymbols[atListIndex].pixels[atSignCol, row] = _customSymbols[atListIndex].pixels[atSignCol, row + 1];
                }
                _customSymbols[atListIndex].pixels[atSignCol, 6] = false;
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// Clears only the visible columns of the sign.
        /// </summary>
        private void Delete()
        {
            int atSignCol;
            int atListIndex;
            for (int col = 0; col < _signActWidth; col++)
            {
                atSignCol = getSignColByEditorCol(col);
                atListIndex = getListIndexByEditorCol(col);
                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    _customSymbols[atListIndex].pixels[atSignCol, row] = false;
                }
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// Flips every pixel in the visible columns. Pixels of symbol columns beyond the current
        /// width are left alone.
        /// </summary>
        private void Invert()
        {
            int atSignCol;
            int atListIndex;
            for (int col = 0; col < _signActWidth; col++)
            {
                atSignCol = getSignColByEditorCol(col);
                atListIndex = getListIndexByEditorCol(col);
                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    _customSymbols[atListIndex].pixels[atSignCol, row] = !_customSymbols[atListIndex].pixels[atSignCol, row];
                }
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// Swaps column c with column width-1-c for the left half. With an odd width, the middle
        /// column stays put; for example, width 5 swaps 0↔4 and 1↔3 and leaves column 2.
        /// </summary>
        private void MirrorHorizontal()
        {
            int leftSignCol, leftListIndex, rightSignCol, rightListIndex;
            bool pixel;
            for (int col = 0; col < _signActWidth / 2; col++)
            {
                leftSignCol = getSignColByEditorCol(col);
                leftListIndex = getListIndexByEditorCol(col);
                rightSignCol = getSignColByEditorCol(_signActWidth - 1 - col);
                rightListIndex = getListIndexByEditorCol(_signActWidth - 1 - col);

                for (int row = 0; row < CustomSymbol.DISP_HEIGHT; row++)
                {
                    pixel = _customSymbols[rightListIndex].pixels[rightSignCol, row];
                    _customSymbols[rightListIndex].pixels[rightSignCol, row] = _customSymbols[leftListIndex].pixels[leftSignCol, row];
                    _customSymbols[leftListIndex].pixels[leftSignCol, row] = pixel;
                }
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// Swaps rows 0↔6, 1↔5 and 2↔4, and leaves row 3 in place.
        /// </summary>
        private void MirrorVertical()
        {
            int atSignCol, atListIndex;
            bool pixel;
            for (int col = 0; col < _signActWidth; col++)
            {
                atSignCol = getSignColByEditorCol(col);
                atListIndex = getListIndexByEditorCol(col);
                for (int row = 0; row < 3; row++)
                {
                    pixel = _customSymbols[atListIndex].pixels[atSignCol, row];
                    _customSymbols[atListIndex].pixels[atSignCol, row] = _customSymbols[atListIndex].pixels[atSignCol, 6 - row];
                    _customSymbols[atListIndex].pixels[atSignCol, 6 - row] = pixel;
                }
            }

            AddColumns(_signActWidth);
        }
        /// <summary>
        /// First shifts left until column 0 has a pixel. The counter stops this after one pass per
        /// column when the sign is blank. Then it drops empty columns at the right end, down to a
        /// minimum of one.
        /// </summary>
        private void FitSignSize()
        {
            int i = 0;
            while (isEmptyCol(0) && i < _signActWidth)
            {
                ShiftLeft();
                i++;
            }
            while (_signActWidth > 1 && isEmptyCol(_signActWidth - 1))
            {
                RemoveColumn();
            }
        }
        private void btSmaller_Click(object sender, RoutedEventArgs e)
        {
            RemoveColumn();
            this.signChanged = true;
        }
        private void btBigger_Click(object sender, RoutedEventArgs e)
        {
            AddColumn();
            this.signChanged = true;
        }
        private void btShiftRight_Click(object sender, RoutedEventArgs e)
        {
            ShiftRight();
            this.signChanged = true;
        }
        private void btShiftLeft_Click(object sender, RoutedEventArgs e)
        {

            ShiftLeft();
            this.signChanged = true;
        }
        private void btShiftDown_Click(object sender, RoutedEventArgs e)
        {
            ShiftDown();
            this.signChanged = true;
        }
        private void btShiftUp_Click(object sender, RoutedEventArgs e)
        {
            ShiftUp();
            this.signChanged = true;
        }
        private void btInvert_Click(object sender, RoutedEventArgs e)
        {
            Invert();
            this.signChanged = true;
        }
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clears the pixels only after the user confirms.
            if (Translator.ShowConfirmation("signeditor.delete"))
            {
                Delete();
                this.signChanged = true;
            }
        }
        private void btHorizontalMirror_Click(object sender, RoutedEventArgs e)
        {
            MirrorHorizontal();
            this.signChanged = true;
        }
        private void btVerticalMirror_Click(object sender, RoutedEventArgs e)
        {
            MirrorVertical();
            this.signChanged = true;
        }
        private void btFit_Click(object sender, RoutedEventArgs e)
        {
            FitSignSize();
            this.signChanged = true;
        }

        /// <summary>
        /// Parses the tag back into coordinates and maps them to a symbol. The circle's colour is
        /// set from the negated pixel before the pixel itself is toggled, so the screen and the
        /// data stay in step.
        /// </summary>
        private void elPixel_Click(object sender, RoutedEventArgs e)
        {
            Ellipse el = (Ellipse)sender;
            string editorCoords = (string)el.Tag;
            string[] sepCoords = editorCoords.Split(',');
            int editorCol = Convert.ToInt32(sepCoords[0]);
            int row = Convert.ToInt32(sepCoords[1]);

            int listIndex = getListIndexByEditorCol(editorCol);
            int signCol = getSignColByEditorCol(editorCol);
            el.Fill = PixelColorByBool(!_customSymbols[listIndex].pixels[signCol, row]);

            _customSymbols[listIndex].pixels[signCol, row] = !_customSymbols[listIndex].pixels[signCol, row];
            this.signChanged = true;
        }


        /// <summary>
        /// Accepts the edits as a save; insertWish false separates this from Insert.
        /// </summary>
        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.insertWish = false;
            this.Close();
        }

        /// <summary>
        /// Accepts the edits and asks the caller to insert the sign.
        /// </summary>
        private void btInsert_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.insertWish = true;
            this.Close();
        }
    }
}
