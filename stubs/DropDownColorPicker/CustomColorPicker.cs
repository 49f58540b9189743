using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DropDownColorPicker
{
    /// <summary>
    /// 替身：下拉颜色选择控件（外部控件，不在包源中），按 IMControl 的 FontStyleSetControl 的用法写成。
    /// 下拉框列出一组常用颜色；选中一项即设置 SelectedColor，并冒泡触发 SelectedColorChanged。
    /// </summary>
    public class CustomColorPicker : ComboBox
    {
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(CustomColorPicker));

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(CustomColorPicker),
                new FrameworkPropertyMetadata(Colors.Black, OnSelectedColorChanged));

        private static readonly Color[] Palette =
        {
            Colors.Black, Colors.Gray, Colors.White, Colors.Red, Colors.Orange, Colors.Gold,
            Colors.Green, Colors.Teal, Colors.DodgerBlue, Colors.Blue, Colors.Purple, Colors.DeepPink
        };

        public CustomColorPicker()
        {
            ItemsSource = Palette.Select(c => new SolidColorBrush(c)).ToList();
            var swatch = new FrameworkElementFactory(typeof(Rectangle));
            swatch.SetValue(WidthProperty, 16.0);
            swatch.SetValue(HeightProperty, 16.0);
            swatch.SetBinding(Shape.FillProperty, new Binding());
            ItemTemplate = new DataTemplate { VisualTree = swatch };
            SelectItem(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (CustomColorPicker)d;
            picker.SelectItem((Color)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }

        private void SelectItem(Color color)
        {
            SelectedItem = Items.OfType<SolidColorBrush>().FirstOrDefault(b => b.Color == color);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is SolidColorBrush brush)
            {
                SelectedColor = brush.Color;
            }
        }
    }
}
