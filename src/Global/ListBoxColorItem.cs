/*
 * Bindable wrapper around one colour hex string, so a list box can show and edit it.
 */
namespace privaLia.Global
{
    public class ListBoxColorItem : BasicNotifyPropertyChanged
    {
        private string _colorHex;

        public ListBoxColorItem(string colorHex)
        {
            _colorHex = colorHex;
        }

        public string colorHex { get { return _colorHex; } set { _colorHex = value; NotifyPropertyChanged(); } }
    }
}
