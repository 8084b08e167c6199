/*
 * Code-behind of the colour picker control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace privaLia.UserControls
{
    public partial class ColorSelect : UserControl
    {
        public ColorSelect()
        {
            InitializeComponent();
        }
    }
}
