/*
 * Code-behind for the main window; the constructor only loads its XAML components.
 */
using System.Windows;

namespace UpdateDepend
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow 
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
