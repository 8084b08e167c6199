using System.Windows;

namespace privaLia
{
    public partial class App : Application
    {
    }
}
