using System.Windows;

namespace MicroLecturerLive.View
{
    public partial class App : Application
    {
    }
}
