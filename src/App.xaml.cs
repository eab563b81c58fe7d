using System.Windows;

namespace TeldaLor
{
    public partial class App : Application
    {
    }
}
