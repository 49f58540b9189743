using System.Windows;
using System.Windows.Markup;

namespace MicroLecturerLive.View
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
