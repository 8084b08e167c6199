/*
 * A modal dialog for picking a color. The constructor loads the given HSV color into a
 * ColorSelectContext. The ucColor control gets this window as its DataContext, and the caller
 * reads resultColor once the dialog has closed. Choose writes the edited context back into
 * resultColor. Abort just closes, so resultColor keeps the starting color.
 */
using privaLia.Converter;
using privaLia.UserControls;
using System.Windows;
using System.Windows.Controls;

namespace privaLia.Tournament
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : Window
    {
        private ColorSelectContext _colorContext = new ColorSelectContext();

        private ColorHSV _resultColor;

        public ColorPicker(ColorHSV color)
        {
            // The context is filled before InitializeComponent runs and before ucColor is pointed
            // at this window.
            colorContext.GetFromHSV(color);
            _resultColor = color;

            InitializeComponent();
            ucColor.DataContext = this;
        }


        public ColorSelectContext colorContext
        {
            get { return _colorContext; }
            set { _colorContext = value; }
        }

        public ColorHSV resultColor
        {
            get { return _resultColor; }
            set { _resultColor = value; }
        }

        private void btChoose_Click(object sender, RoutedEventArgs e)
        {
            _resultColor = colorContext.SetToHSV();
            Close();
        }

        private void btAbort_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
