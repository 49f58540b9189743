/*
 * A WPF templated chat control that shows a conversation's messages and lets the user compose and
 * send text, emoticons, screenshots, images and files. Template parts are looked up in
 * OnApplyTemplate. RegisterControl runs only once, from OnApplyTemplate or Loaded, as soon as the
 * input box and ViewItemSource both exist, and it creates the IMUIControlStarter that handles
 * conversation switches, sending and system messages. The send button and keyboard shortcut go
 * through SendEvent, which validates and encodes the input box, and file picks go through
 * SendFile. InputMessageType changes reach FobidMessage to lock or unlock the input area, and
 * cleanup is split between Dispose and the host window's Closed event.
 */
using IMControl;
using Common.IM;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.Log;
using IMControl.Helper;
using IMControl.MsgElems;
using IMControl.MsgElems.Emoticon;
using IMControl.ViewModes;
using MicroLecturer.ViewModel.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace IMControl
{
    /// <summary>
    /// ImRichTextControl:
    /// 1.实现即时通讯信息的显示与发送.可发送文本、图片、表情、文件等.
    /// </summary>
    public class ImRichTextControl : Control, IDisposable
    {

        /// <summary>
        /// Display box, template part "ViewMessgeBox"; it is handed to IMUIControlStarter as the
        /// message view and stays null until the template is applied.
        /// </summary>
        private RichTextBox viewRichTextBox;
        /// <summary>
        /// Input box, template part "MyMessageBox". RegisterControl needs it to be non-null, and
        /// sending, styling, emoticon insertion and mute handling all use it.
        /// </summary>
        private RichTextBox senderRichTextBox;
        /// <summary>
        /// Found by name through ControlGetChildHelper rather than GetTemplateChild. The click
        /// handler is wired only when it is a Button, while FobidMessage toggles its IsEnabled
        /// whatever its type.
        /// </summary>
        private FrameworkElement btnSend;
        /// <summary>
        /// Emoticon and font handlers and all toolbar button wiring happen only when this part is
        /// an ImToolbarControl.
        /// </summary>
        private FrameworkElement imToolbar;
        public Style SendMessageButtonStyle
        {
            get { return (Style)GetValue(SendMessageButtonStyleProperty); }
            set { SetValue(SendMessageButtonStyleProperty, value); }
        }
        public static readonly DependencyProperty SendMessageButtonStyleProperty =
            DependencyProperty.Register("SendMessageButtonStyle", typeof(Style), typeof(ImRichTextControl),
                new PropertyMetadata(null));

        /// <summary>
        /// 消息容器的工具栏背景颜色
        /// </summary>
        public Brush ToolbarColor
        {
            get { return (Brush)GetValue(ToolbarColorProperty); }
            set { SetValue(ToolbarColorProperty, value); }
        }
        public static readonly DependencyProperty ToolbarColorProperty =
            DependencyProperty.Register("ToolbarColor", typeof(Brush), typeof(ImRichTextControl),
                new PropertyMetadata(null));

        /// <summary>
        /// 头部发布者的颜色
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }
        /// <summary>
        /// The shared OnPropertyChanged callback ignores this property. Its value is read once,
        /// when RegisterControl builds IMUIControlStarter, so later changes do not reach that
        /// object.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// 内容显示颜色
        /// </summary>
        public Brush ContentShowColor
        {
            get { return (Brush)GetValue(ContentShowColorProperty); }
            set { SetValue(ContentShowColorProperty, value); }
        }

        /// <summary>
        /// 消息内容颜色
        /// </summary>
        public static readonly DependencyProperty ContentShowColorProperty =
            DependencyProperty.Register("ContentShowColor", typeof(Brush), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// 消息输入区域的背景颜色
        /// </summary>
        public Brush InputAreaBgColor
        {
            get { return (Brush)GetValue(InputAreaBgColorProperty); }
            set { SetValue(InputAreaBgColorProperty, value); }
        }

        /// <summary>
        /// Registered with the shared callback, which takes no action for this property.
        /// </summary>
        public static readonly DependencyProperty InputAreaBgColorProperty =
            DependencyProperty.Register("InputAreaBgColor", typeof(Brush), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// 消息显示的背景颜色
        /// </summary>
        public Brush ViewAreaBgColor
        {
            get { return (Brush)GetValue(ViewAreaBgColorProperty); }
            set { SetValue(ViewAreaBgColorProperty, value); }
        }

        /// <summary>
        /// Registered with the shared callback, which takes no action for this property.
        /// </summary>
        public static readonly DependencyProperty ViewAreaBgColorProperty =
            DependencyProperty.Register("ViewAreaBgColor", typeof(Brush), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(null, OnPropertyChanged));


        /// <summary>
        /// 快捷回复的源
        /// </summary>
        public static readonly DependencyProperty QuickRelaySourceProperty =
            DependencyProperty.Register("QuickRelaySource", typeof(IList<string>), typeof(ImRichTextControl),
                new PropertyMetadata(new List<string>
                {
                    "1",
                    "666",
                    "明白了"
                }));
        /// <summary>
        /// 快捷回复的源
        /// </summary>
        [Description("快捷回复")]
        public IList<string> QuickRelaySource
        {
            // Until it is set, this returns the metadata default list. As with any WPF default
            // value, that one list instance is shared by every control.
            get { return (IList<string>)GetValue(QuickRelaySourceProperty); }
            set { SetValue(QuickRelaySourceProperty, value); }
        }
        /// <summary>
        /// Backing field written only by the setter below, and only for non-null values.
        /// </summary>
        private string selectQuickRelay;
        public string QuickRelaySelectedItem
        {
            get
            {
                return selectQuickRelay;
            }
            set
            {
                // The quick-reply list passes val?.ToString(), so a click with no selection
                // arrives here as null. Nothing is sent and the popup stays open.
                if (value == null)
                {
                    return;
                }
                selectQuickRelay = value;
                // imclientProcess must already exist, that is, RegisterControl must have run,
                // before a phrase can be handed to QuickRelay.
                imclientProcess.QuickRelay(value);
                var popup = GetTemplateChild("Pop_QuickRelay") as Popup;
                // Looks up the popup by name and closes it after each phrase is passed on.
                popup.IsOpen = false;
            }
        }
        /// <summary>
        /// 消息输入类型，0=正常，1=单人禁言，2=全员禁言
        /// </summary>
        public static readonly DependencyProperty InputMessageTypeProperty =
            DependencyProperty.Register("InputMessageType", typeof(IMUIInputMsgType), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(IMUIInputMsgType.Input, OnPropertyChanged));

        /// <summary>
        /// 消息输入类型，0正常，1-单人禁言，2-全员禁言
        /// </summary>
        [Description("输入消息模式，0正常，1-单人禁言，2-全员禁言")]
        public IMUIInputMsgType InputMessageType
        {
            // Each change goes through OnPropertyChanged to FobidMessage with the old and new
            // values. A change made before the template exists is replayed in OnLoaded.
            get { return (IMUIInputMsgType)GetValue(InputMessageTypeProperty); }
            set { SetValue(InputMessageTypeProperty, value); }
        }
        /// <summary>
        /// 文件发送及图片是否可用
        /// </summary>
        public static readonly DependencyProperty ImageFileSendEnabledProperty =
            DependencyProperty.Register("ImageFileSendEnabled", typeof(bool), typeof(ImRichTextControl),
                new PropertyMetadata(true));
        /// <summary>
        /// 文件发送及图片是否可用
        /// </summary>
        [Description("文件与图片是否可见")]
        public bool ImageFileSendEnabled
        {
            // Read only once, in ToobarLoaded, so changing it after the toolbar is wired neither
            // hides nor restores the image and file buttons.
            get { return (bool)GetValue(ImageFileSendEnabledProperty); }
            set { SetValue(ImageFileSendEnabledProperty, value); }
        }
        /// <summary>
        /// 申明腾讯IM会话属性
        /// </summary>
        public static readonly DependencyProperty ConvInfoProperty =
            DependencyProperty.Register("ConvInfo", typeof(ConvInfo), typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(OnPropertyChanged));
        /// <summary>
        /// 申明腾讯IM链接属性
        /// </summary>
        public static readonly DependencyProperty IMConectionProperty =
            DependencyProperty.Register("IMConection", typeof(IMClient), typeof(ImRichTextControl));
        /// <summary>
        ///腾讯IM链接属性
        /// </summary>
        [Description("腾讯IM的连接")]
        public IMClient IMConection
        {
            // Read once, when RegisterControl builds IMUIControlStarter, so it must be set before
            // the control registers.
            get { return (IMClient)GetValue(IMConectionProperty); }
            set { SetValue(IMConectionProperty, value); }
        }
        /// <summary>
        ///腾讯IM会话
        /// </summary>
        [Description("腾讯IM的会话")]
        public ConvInfo ConvInfo
        {
            // Each change is routed to imclientProcess.ChangeConvInfo. A null conversation
            // disables the whole control.
            get { return (ConvInfo)GetValue(ConvInfoProperty); }
            set { SetValue(ConvInfoProperty, value); }
        }
        /// <summary>
        ///数据保存路径
        /// </summary>
        public static readonly DependencyProperty DataSaveDirProperty =
            DependencyProperty.Register("DataSaveDir", typeof(string), typeof(ImRichTextControl));
        /// <summary>
        ///数据保存路径
        /// </summary>
        [Description("数据保存的目录")]
        public string DataSaveDir
        {
            // Passed to IMUIControlStarter at construction and again with every ChangeConvInfo
            // call.
            get { return (string)GetValue(DataSaveDirProperty); }
            set { SetValue(DataSaveDirProperty, value); }
        }

        /// <summary>
        /// 申明消息容器属性
        /// </summary>
        public static readonly DependencyProperty ViewItemSourceProperty =
            DependencyProperty.Register("ViewItemSource", typeof(ObservableCollection<Message>),
                typeof(ImRichTextControl));
        /// <summary>
        /// 消息容器属性
        /// </summary>
        public ObservableCollection<Message> ViewItemSource
        {
            // RegisterControl runs only when this is non-null at OnApplyTemplate or at Loaded. It
            // has no change callback, so setting it later does not trigger registration.
            get { return (ObservableCollection<Message>)GetValue(ViewItemSourceProperty); }
            set { SetValue(ViewItemSourceProperty, value); }
        }
        /// <summary>
        /// 改变输入区域颜色
        /// </summary>
        /// <param name="focused"></param>
        private void ChangeInputAreaBackground(bool focused)
        {

        }

        /// <summary>
        /// Shared change callback that acts only on ConvInfo and InputMessageType, told apart by
        /// the registered property name.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var imCtrl = d as ImRichTextControl;
            //切换会话事件处理
            if (e.Property.Name.Equals("ConvInfo"))
            {
                try
                {
                    // IsEnabled follows the new conversation first: null disables the control, any
                    // value enables it.
                    if (e.NewValue == null)
                    {
                        imCtrl.IsEnabled = false;
                    }
                    else
                    {
                        imCtrl.IsEnabled = true;
                    }

                    // Before registration there is no imclientProcess, so the control stays
                    // disabled. The conversation is not lost, because RegisterControl reads
                    // ConvInfo and applies it.
                    if (imCtrl.imclientProcess == null)
                    {
                        imCtrl.IsEnabled = false;
                        return;
                    }
                    // A null conversation is passed on as well, so clearing ConvInfo also reaches
                    // IMUIControlStarter.
                    imCtrl.imclientProcess.ChangeConvInfo((ConvInfo)e.NewValue, imCtrl.DataSaveDir);
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, leaving IsEnabled as it was set above.
                    ComLogHelper.Error(ex);
                }

            }
            else if (e.Property.Name.Equals("InputMessageType"))
            {
                imCtrl.FobidMessage((IMUIInputMsgType)e.OldValue, (IMUIInputMsgType)e.NewValue);
            }
        }

        /// <summary>
        /// Returns early when the "fobid_border" template part is missing or the mode is unchanged.
        /// Example: Input to AllForbid shows the border, sets the all-mute prompt and disables
        /// sending; AllForbid to Input sets the matching lifted prompt and re-enables sending five
        /// seconds later.
        /// </summary>
        internal void FobidMessage(IMUIInputMsgType oldvalue, IMUIInputMsgType newvalue)
        {
            var border = GetTemplateChild("fobid_border") as FrameworkElement;
            if (border == null || oldvalue == newvalue)
            {
                return;
            }
            var txtpromptMsg = GetTemplateChild("txtpromptMsg") as TextBlock;
            // Any mode other than Input shows the overlay border.
            if (newvalue != IMUIInputMsgType.Input)
            {
                border.Visibility = Visibility.Visible;
            }
            //开启
            if (newvalue == IMUIInputMsgType.Input)
            {
                // The unmute text depends on the previous mode: lifting AllForbid gets the
                // all-member prompt, and lifting any other mute gets the personal one.
                txtpromptMsg.Text = oldvalue == IMUIInputMsgType.AllForbid ? "主讲已取消全员禁言" : "已取消禁言";
                // The "unmuted" prompt stays up for 5 seconds. Only then are the send button,
                // toolbar and input box enabled again, unless a new mute came in meanwhile. The
                // delay runs on a pool thread, and Dispatcher.Invoke brings the UI changes back to
                // the UI thread.
                Task.Run(async () =>
                {
                    await Task.Delay(5000);
                    Dispatcher.Invoke(() =>
                    {
                        if (InputMessageType != IMUIInputMsgType.Input)
                            return;
                        border.Visibility = Visibility.Collapsed;
                        btnSend.IsEnabled = true;
                        imToolbar.IsEnabled = true;
                        this.senderRichTextBox.IsEnabled = true;
                    });
                });
                // Returns so that the unmute path does not reach the disabling steps below.
                return;
            }
            // Mute path: the prompt depends on whether the new mode is AllForbid. The send button,
            // toolbar and input box are disabled at once, with no delay.
            txtpromptMsg.Text = newvalue == IMUIInputMsgType.AllForbid ? "已全员禁言" : "你已被禁言";
            btnSend.IsEnabled = false;

            imToolbar.IsEnabled = false;
            this.senderRichTextBox.IsEnabled = false;

        }
        /// <summary>
        ///外发消息事件声明
        /// </summary>
        public static readonly RoutedEvent OnSendClickedEvent = EventManager.RegisterRoutedEvent(
            "OnSendClicked", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<IMSendResult>),
            typeof(ImRichTextControl));

        /// <summary>
        ///外发消息事件
        /// </summary>
        public event RoutedEventHandler OnSendClicked
        {
            // Handlers are stored on the routed event, which bubbles from this control.
            add { AddHandler(OnSendClickedEvent, value); }
            remove { RemoveHandler(OnSendClickedEvent, value); }
        }
        /// <summary>
        /// 声明消息发送属性
        /// </summary>
        public static readonly DependencyProperty SendItemsProperty =
            DependencyProperty.Register("SendItems", typeof(IMSendResult), typeof(ImRichTextControl));
        /// <summary>
        ///消息发送属性
        /// </summary>
        public IMSendResult SendItems
        {
            get { return (IMSendResult)GetValue(SendItemsProperty); }
            set { SetValue(SendItemsProperty, value); }
        }
        /// <summary>
        /// 声明字号设置属性
        /// </summary>
        public static readonly DependencyProperty FontStyleInfoProperty =
            DependencyProperty.Register("FontStyleData", typeof(FontStyleInfo), typeof(ImRichTextControl));

        /// <summary>
        /// 字号设置属性
        /// </summary>
        public FontStyleInfo FontStyleData
        {
            // Holds the input style. ToobarLoaded applies it, OnInputStyleChange updates it, and
            // SendEvent passes it to ReadMyRichbox for every send.
            get { return (FontStyleInfo)GetValue(FontStyleInfoProperty); }
            set { SetValue(FontStyleInfoProperty, value); }
        }

        private static void OnFontStyleSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fontStyle = e.NewValue as FontStyleInfo;
            ((ImRichTextControl)d).fontStyleSetControl.FontStyleData = fontStyle;
        }
        /// <summary>
        /// Each instance keeps the font control of its own template.
        /// </summary>
        private FontStyleSetControl fontStyleSetControl;
        /// <summary>
        /// Points the default style key at this type, so the style for ImRichTextControl in the
        /// theme resources supplies the template and its named parts.
        /// </summary>
        static ImRichTextControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImRichTextControl),
                new FrameworkPropertyMetadata(typeof(ImRichTextControl)));
        }
        /// <summary>
        /// All other setup waits for the template and for Loaded. The constructor only subscribes
        /// to Loaded.
        /// </summary>
        public ImRichTextControl()
        {
            this.Loaded += OnLoaded;
        }
        /// <summary>
        /// Mute state set before the template existed was dropped by FobidMessage because its
        /// border was null. It is replayed here with Input as the old value.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (InputMessageType != IMUIInputMsgType.Input)
            {
                FobidMessage(IMUIInputMsgType.Input, InputMessageType);
            }
            // Second chance to register when ViewItemSource was set after the template was
            // applied. isInited keeps registration to once.
            if (!isInited && senderRichTextBox != null && ViewItemSource != null)
            {
                RegisterControl();
            }

            // GetWindow returns null when the control is not yet inside a window. In that case no
            // close handler is attached on this load.
            var window = Window.GetWindow(this);
            if (window != null)
            {
                // imclientProcess is released when the host window closes, not in Dispose, which
                // only releases imageProcess. Each load subscribes once.
                window.Closed -= WindowOnClosed;
                window.Closed += WindowOnClosed;
            }

        }

        /// <summary>
        /// Null-conditional call, because the window can close before RegisterControl ever created
        /// imclientProcess.
        /// </summary>
        private void WindowOnClosed(object sender, EventArgs e)
        {
            imclientProcess?.Dispose();
        }
        /// <summary>
        /// Each lookup may return null if the template lacks that name or type. Later code checks
        /// senderRichTextBox and the toolbar, but not every part.
        /// </summary>
        private void InitUIElemnts()
        {
            viewRichTextBox = GetTemplateChild("ViewMessgeBox") as RichTextBox;
            senderRichTextBox = GetTemplateChild("MyMessageBox") as RichTextBox;
            btnSend = ControlGetChildHelper.GetChildObject<FrameworkElement>(this, "btnSend");
            imToolbar = ControlGetChildHelper.GetChildObject<FrameworkElement>(this, "imToolbar");
            fontStyleSetControl = GetTemplateChild("fontCtrl") as FontStyleSetControl;
        }
        /// <summary>
        /// The parts are looked up again on every template application, but registration happens
        /// only once.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitUIElemnts();
            if (!isInited && senderRichTextBox != null && ViewItemSource != null)
            {
                RegisterControl();
            }
        }

        /// <summary>
        /// Wires sending and the toolbar, then builds imclientProcess and the keyboard shortcut.
        /// Sets isInited only when the input box exists.
        /// </summary>
        private void RegisterControl()
        {
            //发送按钮
            var sendButton = btnSend as Button;
            if (sendButton != null)
            {
                // A button click sends whatever is in the input box, with no prepared result.
                sendButton.Click += (sender, eargs) =>
                {
                    SendEvent();
                };
            }
            //工具栏
            var toobar = imToolbar as ImToolbarControl;
            if (toobar != null)
            {
                // Emoticon and font controls raise routed events that bubble up. They are caught
                // on this control and marked handled there.
                AddHandler(EmoticonControl.SelectionChangedEvent, new RoutedEventHandler(OnFaceSelected));
                AddHandler(FontStyleSetControl.StyleChangedEvent, new RoutedEventHandler(OnInputStyleChange));
                // If the toolbar has not built its buttons yet, wiring waits for its Loaded event.
                // Otherwise it runs now, and the unsubscribe at the end of ToobarLoaded is then a
                // no-op.
                if (toobar.ImageButton == null)
                {
                    toobar.Loaded += ToobarLoaded;
                }
                else
                {
                    ToobarLoaded(null, null);
                }

            }
            if (senderRichTextBox != null)
            {
                //处理
                imclientProcess = new IMUIControlStarter(senderRichTextBox, viewRichTextBox, IMConection, ViewItemSource, DataSaveDir, HeaderForeground, ContentShowColor);
                // Lets a keyboard shortcut in the input box trigger the same SendEvent path as the
                // send button.
                shortcut = new InputRichboxShortcut(this.senderRichTextBox, () =>
                 {
                     SendEvent();
                 });
                // Applies a conversation that was set before registration, when OnPropertyChanged
                // could only disable the control.
                if (ConvInfo != null)
                {
                    imclientProcess.ChangeConvInfo(ConvInfo, DataSaveDir);
                    IsEnabled = true;
                }
                else
                {
                    IsEnabled = false;
                }
                isInited = true;
            }

        }

        /// <summary>
        /// 处理输入界面
        /// </summary>
        private ImageSendProcess imageProcess;
        private InputRichboxShortcut shortcut;
        /// <summary>
        /// Null until RegisterControl. SendEvent, SendFile and the quick-reply setter call it
        /// without a null check.
        /// </summary>
        private IMUIControlStarter imclientProcess;
        /// <summary>
        /// Prevents a second registration when both OnApplyTemplate and Loaded find the
        /// prerequisites.
        /// </summary>
        private bool isInited = false;

        /// <summary>
        /// Wires every toolbar button. When image and file sending are enabled, ImageSendProcess
        /// takes the image and file buttons and calls SendFile for a chosen file. Otherwise the
        /// image, file and screenshot buttons are collapsed, though the screenshot click handler is
        /// still attached below.
        /// </summary>
        private void ToobarLoaded(object sender, RoutedEventArgs e)
        {
            var toolbar = imToolbar as ImToolbarControl;
            if (ImageFileSendEnabled)
            {
                //发送图片
                imageProcess = new ImageSendProcess(senderRichTextBox, toolbar.ImageButton, toolbar.FileButton, SendFile);
            }
            else
            {
                toolbar.ImageButton.Visibility = Visibility.Collapsed;
                toolbar.FileButton.Visibility = Visibility.Collapsed;
                toolbar.CutImgButton.Visibility = Visibility.Collapsed;
            }
            // Popups are found by name on each click and only opened here. The quick-reply popup
            // is closed by the QuickRelaySelectedItem setter.
            toolbar.FaceButton.Click += (obj, args) =>
               {
                   var popup = GetTemplateChild("Pop_Face") as Popup;
                   popup.IsOpen = true;
               };
            toolbar.QuickRelayButton.Click += (obj, args) =>
             {
                 var popup = GetTemplateChild("Pop_QuickRelay") as Popup;
                 popup.IsOpen = true;
             };
            var lstquickRelay = GetTemplateChild("quick_lst") as ListView;
            if (lstquickRelay != null)
            {
                // Uses mouse-up instead of SelectionChanged, so clicking the phrase that is
                // already selected sends it again.
                lstquickRelay.PreviewMouseUp += (list, args) =>
                {
                    if (args.OriginalSource is DependencyObject == false)
                    {
                        return;
                    }
                    var val = (list as ListView).SelectedValue;
                    QuickRelaySelectedItem = val?.ToString();
                };
            }


            toolbar.FontButton.Click += (obj, args) =>
            {
                var popup = GetTemplateChild("Pop_Font") as Popup;
                // Resets the horizontal offset to 0 before each opening of the font popup.
                popup.HorizontalOffset = 0;
                popup.IsOpen = true;
            };
            toolbar.CutImgButton.Click += (obj, args) =>
            {
                // The captured image is inserted into the input box, and focus returns there so
                // the user can keep typing or send.
                DestopCapture.DestopCaptureHelper.ShowDestopCapture(dataimg =>
                {
                    InputRichboxEncoderHelper.InsertCutImage(this.senderRichTextBox, dataimg);
                    this.senderRichTextBox.Focus();
                });
            };
            // Gives the font picker the starting style and applies the same style to the input
            // box.
            fontStyleSetControl.InitFontStyle = this.FontStyleData;
            SetInputRichTextboxStyle(FontStyleData);

            //取消订阅
            toolbar.Loaded -= ToobarLoaded;
        }
        /// <summary>
        /// 设置字号
        /// </summary>
        /// <param name="fontstyledata"></param>
        private void SetInputRichTextboxStyle(FontStyleInfo fontstyledata)
        {
            // With no style, a default FontStyleInfo is used. Its foreground comes from
            // ContentShowColor's string form, for example "#FF336699" for a solid brush, which
            // ColorConverter parses back below.
            if (fontstyledata == null)
            {
                fontstyledata = new FontStyleInfo();
                if (ContentShowColor != null)
                {
                    fontstyledata.Foreground = ContentShowColor.ToString();
                }

            }
            // Dispatcher.Invoke runs the block synchronously on the UI thread, so it works whether
            // the caller is on the UI thread or not.
            Dispatcher.Invoke(new Action(() =>
            {
                InputRichboxEncoderHelper.SetFontStyle(fontstyledata);
                var richbox = senderRichTextBox;
                richbox.FontSize = fontstyledata.FontSize;
                richbox.FontStyle = fontstyledata.IsItalic ? FontStyles.Italic : FontStyles.Normal;
                richbox.FontWeight = fontstyledata.IsBold ? FontWeights.Bold : FontWeights.Normal;
                InputRichboxEncoderHelper.SetUnderline(richbox, fontstyledata.IsUnderline);
                // A Foreground string that ColorConverter cannot parse makes this throw, and
                // nothing catches it here.
                richbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fontstyledata.Foreground));
            }));

        }
        #region 工具栏处理部分
        /// <summary>
        /// 表情选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFaceSelected(object sender, RoutedEventArgs e)
        {
            // Inserts the chosen emoticon's Id and FacePath into the input box. Marks the event
            // handled even when the arguments are not the expected type or carry no image.
            if (senderRichTextBox == null)
            {
                return;
            }
            var eargs = e as RoutedPropertyChangedEventArgs<ImageClass>;
            if (eargs != null)
            {
                if (eargs.NewValue != null)
                {
                    InputRichboxEncoderHelper.InsertFaceEx(senderRichTextBox, eargs.NewValue.Id, eargs.NewValue.FacePath);
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// 改变样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInputStyleChange(object sender, RoutedEventArgs e)
        {
            // Applies the new style to the input box first, then stores it in FontStyleData so the
            // next SendEvent encodes with it. A null style is ignored.
            var eargs = e as RoutedPropertyChangedEventArgs<FontStyleInfo>;
            if (eargs != null && eargs.NewValue != null)
            {
                SetInputRichTextboxStyle(eargs.NewValue);
                FontStyleData = eargs.NewValue;
            }
            e.Handled = true;
        }
        #endregion
        #region 发送部分
        /// <summary>
        /// Shows the empty-message hint for 3 seconds. Each call starts its own timer, and the
        /// timer hides the hint by way of the dispatcher.
        /// </summary>
        private void BlankMsgPrompt()
        {
            var ui = GetTemplateChild("blankmsgPrmptUI") as FrameworkElement;
            if (ui == null)
            {
                return;
            }
            ui.Visibility = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(3000);
                Dispatcher.Invoke(() =>
                {
                    ui.Visibility = Visibility.Collapsed;
                });
            });
        }
        /// <summary>
        /// 发送消息事件
        /// </summary>
        /// <param name="prepared"></param>
        private void SendEvent(IMSendResult prepared = null)
        {

            IMSendResult sendObj = null;
            if (prepared == null)
            {
                //------------------数据检查---------------------------
                //验证消息是否可发送
                var checkResult = InputRichboxEncoderHelper.CheckSendValidate(senderRichTextBox);
                // Validation codes: 2 shows the empty-message hint, any other non-zero code posts
                // Item2 as a system message, and only 0 goes on to encode.
                if (checkResult.Item1 == 2)
                {
                    BlankMsgPrompt();
                    return;
                }
                if (checkResult.Item1 != 0)
                {
                    imclientProcess.CreateSysMessage(checkResult.Item2);
                    return;
                }
                // Converts the input box's blocks into message elements, using the current
                // FontStyleData.
                var sendelems = InputRichboxEncoderHelper.ReadMyRichbox(null, senderRichTextBox.Document.Blocks, FontStyleData);
                // Content that passes validation but encodes to nothing is only logged and never
                // sent.
                if (sendelems == null || sendelems.Any() == false)
                {
                    ComLogHelper.Debug(GetType(), "#319##,no content send#");
                    return;
                }
                sendObj = new IMSendResult
                {
                    ElemDatas = sendelems.ToArray()
                };

            }
            else
            {
                // Prepared results skip input-box validation, because SendFile has already checked
                // the file.
                sendObj = prepared;
            }
            imclientProcess.SendToIM(sendObj);
        }
        #endregion

        #region 插入文件
        /// <summary>
        /// Callback from ImageSendProcess. An invalid file posts Item2 as a system message. A valid
        /// file becomes a single-element result marked IsFile, carrying the element's TaskId.
        /// </summary>
        private void SendFile(string path)
        {
            //检查文件是否可发送
            var checkFileResult = InputRichboxEncoderHelper.CheckFileValid(path);
            if (!checkFileResult.Item1)
            {
                imclientProcess.CreateSysMessage(checkFileResult.Item2);
                return;
            }
            var resultdata = InputRichboxEncoderHelper.GetFileDecode(path);
            var result = new IMSendResult
            {
                ElemDatas = new Elem[] { resultdata },
                IsFile = true,
                TaskId = resultdata.TaskId
            };
            SendEvent(result);
        }
        #endregion

        /// <summary>
        /// imageProcess exists only if ToobarLoaded ran with ImageFileSendEnabled, hence the null
        /// check.
        /// </summary>
        public void Dispose()
        {
            if (imageProcess != null)
            {
                imageProcess.Dispose();
            }
        }
    }
}
