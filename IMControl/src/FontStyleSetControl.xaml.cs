/*
 * Provides a templated toolbar for picking message text style: font size, bold, italic, underline
 * and colour. OnApplyTemplate finds the named template parts, subscribes to their change events
 * and then runs initFontData, which fills the size list and copies InitFontStyle onto the parts,
 * so InitFontStyle must be set before the template is applied. Each part's handler writes one
 * field of a private FontStyleInfo and raises the bubbling StyleChangedEvent carrying that same
 * instance. SetFontStyle pushes a style onto the parts, which in turn triggers those handlers.
 */
using Common.IM.TIMEntity.Message;
using IMControl.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IMControl
{
    /// <summary>
    /// 格式设置控件
    /// </summary>
    internal class FontStyleSetControl : Control
    {
        /// <summary>
        /// The one object every handler updates and sends as NewValue; listeners receive this same
        /// instance on each event, so a listener that keeps a reference sees later changes as well.
        /// </summary>
        readonly FontStyleInfo fontStyleInfo = new FontStyleInfo();
        /// <summary>
        /// Bubbles up from this control so an ancestor can handle it; the CLR event
        /// OnFontStyleChanged below adds and removes handlers on this routed event.
        /// </summary>
        public static readonly RoutedEvent StyleChangedEvent = EventManager.RegisterRoutedEvent("OnFontStyleChanged",
            RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<FontStyleInfo>), typeof(FontStyleSetControl));

        /// <summary>
        /// 接收参数
        /// </summary>
        public static readonly DependencyProperty FontStyleInfoProperty =
           DependencyProperty.Register("FontStyleData", typeof(FontStyleInfo), typeof(FontStyleSetControl), new FrameworkPropertyMetadata(new FontStyleInfo(), OnFontStyleSourceChanged));

        /// <summary>
        /// 初始化对象;需要在输入框构造赋值
        /// </summary>
        public FontStyleInfo InitFontStyle { get; set; }

        static void OnFontStyleSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        static FontStyleSetControl()
        {
            // Points the control at a default style keyed by its own type, which supplies the
            // template whose named parts OnApplyTemplate looks up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontStyleSetControl),
                new FrameworkPropertyMetadata(typeof(FontStyleSetControl)));
        }

        #region Instance members

        public event RoutedPropertyChangedEventHandler<FontStyleInfo> OnFontStyleChanged
        {
            add { AddHandler(StyleChangedEvent, value); }
            remove { RemoveHandler(StyleChangedEvent, value); }
        }

        /// <summary>
        /// 字体样式数据
        /// </summary>
        public FontStyleInfo FontStyleData
        {
            get { return (FontStyleInfo)GetValue(FontStyleInfoProperty); }
            set { SetValue(FontStyleInfoProperty, value); }
        }

        #endregion

        private ComboBox FontSizeBox;
        private CheckBox Img_FontBlod;
        private CheckBox Img_FontItalic;
        private CheckBox Img_FontUnderline;
        private FrameworkElement Img_FontColor;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            #region 获取模板中的控件

            FontSizeBox = GetTemplateChild("FontSizeBox") as ComboBox;
            Img_FontBlod = GetTemplateChild("Img_FontBlod") as CheckBox;
            Img_FontItalic = GetTemplateChild("Img_FontItalic") as CheckBox;
            Img_FontUnderline = GetTemplateChild("Img_FontUnderline") as CheckBox;
            // The as cast yields null unless the part is a CustomColorPicker, and in that case all
            // colour handling below is skipped.
            Img_FontColor = GetTemplateChild("Img_FontColor") as DropDownColorPicker.CustomColorPicker;

            #endregion

            #region 绑定事件

            if (FontSizeBox != null)
            {
                // Subscribed before initFontData runs, so selecting the default size there already
                // passes through FontSizeBox_SelectionChanged.
                FontSizeBox.SelectionChanged += FontSizeBox_SelectionChanged;
            }

            if(Img_FontBlod != null)
            {
                Img_FontBlod.Checked += Img_FontBlod_Checked;
                Img_FontBlod.Unchecked += Img_FontBlod_Unchecked;
            }

            if(Img_FontItalic != null)
            {
                Img_FontItalic.Checked += Img_FontItalic_Checked;
                Img_FontItalic.Unchecked += Img_FontItalic_Unchecked;
            }

            if(Img_FontUnderline != null)
            {
                Img_FontUnderline.Checked += Img_FontUnderline_Checked;
                Img_FontUnderline.Unchecked += Img_FontUnderline_Unchecked;
            }

            if (Img_FontColor != null)
            {
                (Img_FontColor as DropDownColorPicker.CustomColorPicker).SelectedColorChanged += customCP_SelectedColorChanged;
            }

            #endregion

            // Runs after all subscriptions so that the initial values set on the parts update
            // fontStyleInfo through the same handlers.
            initFontData();//初始化数据
        }

        private void Img_FontUnderline_Unchecked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked fire only when the state actually changes, so setting
            // IsChecked to the value it already has sends no event.
            fontStyleInfo.IsUnderline = false;
            SendEvent(fontStyleInfo);
        }

        private void Img_FontUnderline_Checked(object sender, RoutedEventArgs e)
        {
            fontStyleInfo.IsUnderline = true;
            SendEvent(fontStyleInfo);
        }

        private void Img_FontItalic_Unchecked(object sender, RoutedEventArgs e)
        {
            fontStyleInfo.IsItalic = false;
            SendEvent(fontStyleInfo);
        }

        private void Img_FontItalic_Checked(object sender, RoutedEventArgs e)
        {
            fontStyleInfo.IsItalic = true;
            SendEvent(fontStyleInfo);
        }

        private void Img_FontBlod_Unchecked(object sender, RoutedEventArgs e)
        {
            fontStyleInfo.IsBold = false;
            SendEvent(fontStyleInfo);
        }

        private void Img_FontBlod_Checked(object sender, RoutedEventArgs e)
        {
            fontStyleInfo.IsBold = true;
            SendEvent(fontStyleInfo);
        }

        private void FontSizeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FontSizeBox.SelectedItem != null && fontStyleInfo != null)
            {
                // The items are the boxed ints added in initFontData, so the cast holds for any
                // selected entry.
                var newFontSize = (int)FontSizeBox.SelectedItem;

                // Skips the event when the size is unchanged, for example when 14 is reselected
                // while FontSize is already 14.
                if (fontStyleInfo.FontSize != newFontSize)
                {
                    fontStyleInfo.FontSize = newFontSize;

                    SendEvent(fontStyleInfo);
                }
            }
        }

        private void SendEvent(FontStyleInfo model)
        {
            // OldValue is always null here, so handlers must read NewValue rather than compare the
            // old and new styles.
            RoutedPropertyChangedEventArgs<FontStyleInfo> args = new RoutedPropertyChangedEventArgs<FontStyleInfo>(null, model, StyleChangedEvent);
            RaiseEvent(args);
        }

        private void customCP_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // Color.ToString gives the #AARRGGBB form; for example, opaque red becomes #FFFF0000,
            // which ColorConverter parses back in initFontData and SetFontStyle.
            fontStyleInfo.Foreground = e.NewValue.ToString();

            SendEvent(fontStyleInfo);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initFontData()
        {
           // Without the size box nothing is initialised, not even the check boxes or the colour.
           if (FontSizeBox == null)
                return;
            // Adds the eleven even sizes 8, 10, … 28.
            for (var i = 8; i <= 28; i += 2)
            {
                FontSizeBox.Items.Add(i);
            }
            // Selecting 14 fires FontSizeBox_SelectionChanged, so fontStyleInfo.FontSize becomes
            // 14 unless it already was.
            FontSizeBox.SelectedItem = 14;
            FontSizeBox.Text ="14";

            // InitFontStyle then overrides the default; each part is set only when InitFontStyle
            // and its matching value are present.
            if (FontSizeBox != null && InitFontStyle?.FontSize != null)
            {
                FontSizeBox.SelectedItem = InitFontStyle.FontSize;
            }

            if (Img_FontBlod != null && InitFontStyle?.IsBold != null)
            {
                Img_FontBlod.IsChecked = InitFontStyle.IsBold;
            }

            if (Img_FontItalic != null && InitFontStyle?.IsItalic != null)
            {
                Img_FontItalic.IsChecked = InitFontStyle.IsItalic;
            }

            if (Img_FontUnderline != null && InitFontStyle?.IsUnderline != null)
            {
                Img_FontUnderline.IsChecked = InitFontStyle.IsUnderline;
            }

            if (Img_FontColor != null)
            {
                if (InitFontStyle?.Foreground != null)
                {
                    (Img_FontColor as DropDownColorPicker.CustomColorPicker).SelectedColor = (Color)ColorConverter.ConvertFromString(InitFontStyle.Foreground);
                }
            }

            // Announces InitFontStyle itself, not fontStyleInfo, so listeners get the object the
            // owner supplied, or null when none was set.
            SendEvent(InitFontStyle);
        }

        /// <summary>
        /// 设置对应的状态
        /// </summary>
        /// <param name="fontStyleInfo"></param>
        public void SetFontStyle(Common.IM.TIMEntity.Message.FontStyleInfo fontStyleInfo)
        {
            // Uses the template parts without null checks, so it must only be called after
            // OnApplyTemplate has assigned them; each assignment that changes a part raises
            // StyleChangedEvent through that part's handler.
            if (fontStyleInfo == null)
                return;

            FontSizeBox.SelectedItem = fontStyleInfo.FontSize;
            Img_FontBlod.IsChecked = fontStyleInfo.IsBold;
            Img_FontItalic.IsChecked = fontStyleInfo.IsItalic;
            Img_FontUnderline.IsChecked = fontStyleInfo.IsUnderline;
            // A style without a colour keeps the picker's current colour.
            if (fontStyleInfo.Foreground != null)
            {
                (Img_FontColor as DropDownColorPicker.CustomColorPicker).SelectedColor = (Color)ColorConverter.ConvertFromString(fontStyleInfo.Foreground);
            }
        }
    }
}
