/*
 * Supplies attached properties for a custom window template. Four of them (close, maximize,
 * minimize, title drag) record in a shared static dictionary which chrome behaviors are on for
 * each window. The first time any of them is turned on for a window, its named template parts are
 * looked up in the visual tree once it is loaded, and they get click or mouse handlers that read
 * the dictionary on every event, so later toggles need no rewiring. The window's Closed event
 * drops its entry. The remaining properties mostly hold values for the template, with TitleIcon
 * also feeding Window.Icon and ShowTooltipMinLength setting TextBlock tooltips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.CommonLibrary.Extensions;

namespace Common.Themes.Helper
{
    public static class ControlHelper
    {
         
        /// <summary>
        /// The default Collapsed means the behavior starts off. The callback runs only on a change,
        /// so nothing is registered until the value first becomes something else.
        /// </summary>
        public static readonly DependencyProperty CloseVisibilityProperty =
            DependencyProperty.RegisterAttached("CloseVisibility", typeof(Visibility),
                typeof(ControlHelper), new PropertyMetadata(Visibility.Collapsed, CloseVisibilityPropertyChangedCallback));

        private static void CloseVisibilityPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is Visibility val))
            {
                return;
            }

            // Only a Window gets wired; on any other element the value is stored and nothing else
            // happens.
            if(!(d is Window t))
            {
                return;
            }

            // Only Visible turns the behavior on; both Collapsed and Hidden remove it from the
            // window's list.
            SetControlType(t, ControlType.Close, val == Visibility.Visible); 
        }
         
        public static void SetCloseVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(CloseVisibilityProperty, value);
        }

        public static Visibility GetCloseVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(CloseVisibilityProperty);
        }
         
        public static readonly DependencyProperty MaxVisibilityProperty =
            DependencyProperty.RegisterAttached("MaxVisibility", typeof(Visibility),
                typeof(ControlHelper), new PropertyMetadata(Visibility.Collapsed, MaxVisibilityPropertyChangedCallback));

        private static void MaxVisibilityPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is Visibility val))
            {
                return;
            }

            if(!(d is Window t))
            {
                return;
            }

            SetControlType(t, ControlType.Max, val == Visibility.Visible); 
        }
         
        public static void SetMaxVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(MaxVisibilityProperty, value);
        }

        public static Visibility GetMaxVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(MaxVisibilityProperty);
        }
         
        public static readonly DependencyProperty MinVisibilityProperty =
            DependencyProperty.RegisterAttached("MinVisibility", typeof(Visibility),
                typeof(ControlHelper), new PropertyMetadata(Visibility.Collapsed, MinVisibilityPropertyChangedCallback));

        private static void MinVisibilityPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is Visibility val))
            {
                return;
            }

            if(!(d is Window t))
            {
                return;
            }

            SetControlType(t, ControlType.Min, val == Visibility.Visible); 
        }
         
        public static void SetMinVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(MinVisibilityProperty, value);
        }

        public static Visibility GetMinVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(MinVisibilityProperty);
        }
         
        /// <summary>
        /// Unlike the three button properties this is a bool: true enables dragging by the title
        /// element, and the default is false.
        /// </summary>
        public static readonly DependencyProperty IsAllowDragTitleProperty =
            DependencyProperty.RegisterAttached("IsAllowDragTitle", typeof(bool),
                typeof(ControlHelper), new PropertyMetadata(false, IsAllowDragTitlePropertyChangedCallback));

        private static void IsAllowDragTitlePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is bool val))
            {
                return;
            }

            if(!(d is Window t))
            {
                return;
            }

            SetControlType(t, ControlType.Drag, val); 
        }

        public static void SetIsAllowDragTitle(DependencyObject element, bool value)
        {
            element.SetValue(IsAllowDragTitleProperty, value);
        }

        public static bool GetIsAllowDragTitle(DependencyObject element)
        {
            return (bool)element.GetValue(IsAllowDragTitleProperty);
        }

        /// <summary>
        /// Each Description text is the Name an element in the window's visual tree must carry to
        /// be wired for that behavior.
        /// </summary>
        private enum ControlType
        {
            /// <summary>
            /// 关闭
            /// </summary>
            [Description("BtnClose")]
            Close,
            /// <summary>
            /// 最大化
            /// </summary>
            [Description("BtnMax")]
            Max,
            /// <summary>
            /// 最小化
            /// </summary>
            [Description("BtnMin")]
            Min,
            /// <summary>
            /// 标题栏拖动
            /// </summary>
            [Description("BrTitle")]
            Drag  
        }

        /// <summary>
        /// Per-window list of enabled behaviors. Entries are created by SetControlType and removed
        /// only when the window raises Closed, so the window is held here until then. A list may
        /// become empty and still stay in the dictionary.
        /// </summary>
        private static Dictionary<Window, List<ControlType>> _dict = new Dictionary<Window, List<ControlType>>();

        private static object _lockDict = new object();

        /// <summary>
        /// Adds or removes one behavior for a window. Only the first add for a window wires
        /// handlers (at once if it is loaded, otherwise on Loaded) and subscribes Closed. After
        /// that, adds and removes only edit the list, because the handlers read it when they fire.
        /// A duplicate add is ignored, and a remove for a window with no entry does nothing.
        /// </summary>
        private static void SetControlType(Window window, ControlType type, bool isAdd)
        {
            lock(_lockDict)
            {
                var setExist = _dict.TryGetValue(window, out var typeList);
                if(isAdd)
                {
                    if(setExist)
                    {
                        if(!typeList.Contains(type))
                        {
                            typeList.Add(type);
                        }
                    }
                    else
                    {
                        typeList = new List<ControlType> { type };
                        // A loaded window already has its template parts in the visual tree, so
                        // they can be searched now; otherwise the search waits for Loaded.
                        if(window.IsLoaded)
                        {
                            OnWindowLoad(window);
                        }
                        else
                        {
                            window.Loaded += WindowOnLoaded;
                        }

                        // Subscribed once per dictionary entry, to pair with the removal in
                        // WindowOnClosed.
                        window.Closed += WindowOnClosed;
                        _dict[window] = typeList;
                    }
                }
                else
                {
                    if(!setExist)
                    {
                        return;
                    }

                    // The entry stays even when its list becomes empty, so enabling a behavior
                    // again goes through the existing-entry branch and does not attach a second
                    // set of handlers.
                    typeList.Remove(type);
                }
            }
        }

        private static void WindowOnClosed(object sender, EventArgs e)
        {
            if(!(sender is Window window))
            {
                return;
            }

            lock(_lockDict)
            {
                _dict.Remove(window);
            }
        }

        private static void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            if(!(sender is Window window))
            {
                return;
            }

            // Unsubscribing keeps the wiring to one pass even if Loaded is raised again.
            window.Loaded -= WindowOnLoaded;
            OnWindowLoad(window);
        }

        /// <summary>
        /// Returns the live list itself, or null if the window has no entry.
        /// </summary>
        private static IEnumerable<ControlType> GetTypes(Window window)
        {
            lock(_lockDict)
            {
                _dict.TryGetValue(window, out var typeList);
                return typeList;
            }
        }

        /// <summary>
        /// Wires all four parts, whichever behavior triggered the call, because each handler checks
        /// the list when it fires. A part missing from the template is skipped and is not searched
        /// for again.
        /// </summary>
        private static void OnWindowLoad(Window window)
        {
            RegisterButton(window, ControlType.Min, () => { window.WindowState = WindowState.Minimized; });
            RegisterButton(window, ControlType.Max, () => { WindowMaxSwitch(window); });
            RegisterButton(window, ControlType.Close, window.Close);
            // The title element can be any UIElement, and it handles the double-click maximize as
            // well as dragging.
            RegisterCustom<UIElement>(window, ControlType.Drag, (br, check) =>
            {
                br.MouseLeftButtonDown += (sender, args) =>
                {
                    // With Max and Drag both on, a double-click (ClickCount 2) toggles maximize
                    // and returns before DragMove. With Max off, the same double-click falls
                    // through and starts a drag.
                    if(check(ControlType.Max))
                    {
                        if(args.ClickCount >= 2)
                        {
                            WindowMaxSwitch(window);
                            return;
                        }
                    }

                    if(check(ControlType.Drag))
                    {
                        // DragMove needs the left mouse button to be down, hence this check.
                        if(args.LeftButton == MouseButtonState.Pressed)
                        {
                            window.DragMove();
                        }
                    }
                };
            });
        }

        /// <summary>
        /// A minimized window is treated like a normal one and becomes maximized.
        /// </summary>
        private static void WindowMaxSwitch(Window window)
        {
            if(window.WindowState == WindowState.Maximized)
            {
                window.WindowState = WindowState.Normal;
            }
            else
            {
                window.WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Clicks that arrive while the behavior is off are ignored; the handler stays attached.
        /// </summary>
        private static void RegisterButton(Window window, ControlType type, Action action)
        {
            RegisterCustom<Button>(window, type, (btn, check) =>
            {
                btn.Click += (sender, args) =>
                {
                    if(!check(type))
                    {
                        return;
                    }

                    action.Invoke();
                };
            });
        }

        /// <summary>
        /// Finds the first element of type T whose Name matches the Description text for the type.
        /// It passes that element to the action along with a predicate that says whether a behavior
        /// is currently enabled for this window.
        /// </summary>
        private static void RegisterCustom<T>(Window window, ControlType type, Action<T, Func<ControlType, bool>> action) where T : DependencyObject
        {
            var btnName = type.GetDescription();
            var btn = FindVisualChildByName<T>(window, btnName);
            if(btn == null)
            {
                return;
            }

            // The predicate calls GetTypes on every use, so it sees the current list rather than
            // the list at wiring time.
            action(btn, checkType => GetTypes(window).Contains(checkType));
        }

        /// <summary>
        /// There is no change callback, so the value only matters to whatever in the template binds
        /// to it. The default is Visible, unlike the chrome buttons.
        /// </summary>
        public static readonly DependencyProperty IconVisibilityProperty =
            DependencyProperty.RegisterAttached("IconVisibility", typeof(Visibility),
                typeof(ControlHelper), new PropertyMetadata(Visibility.Visible));

        public static void SetIconVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(IconVisibilityProperty, value);
        }

        public static Visibility GetIconVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(IconVisibilityProperty);
        }

        public static readonly DependencyProperty TitleIconProperty =
            DependencyProperty.RegisterAttached("TitleIcon", typeof(ImageSource),
                typeof(ControlHelper), new PropertyMetadata(default(ImageSource), TitleIconPropertyChangedCallback));

        /// <summary>
        /// The icon is copied to Window.Icon only if IsSameIcon is true at the moment TitleIcon
        /// changes, and a null new value clears the window icon. Turning IsSameIcon on afterwards
        /// copies nothing.
        /// </summary>
        private static void TitleIconPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(d is Window window))
            {
                return;
            }

            if(d.GetValue(IsSameIconProperty) is bool
               && (bool)d.GetValue(IsSameIconProperty))
            {
                window.Icon = e.NewValue as ImageSource;
            }
        }

        public static void SetTitleIcon(DependencyObject element, ImageSource value)
        {
            element.SetValue(TitleIconProperty, value);
        }

        public static ImageSource GetTitleIcon(DependencyObject element)
        {
            return (ImageSource)element.GetValue(TitleIconProperty);
        }

        /// <summary>
        /// The default true means a TitleIcon set on a window also becomes its Window.Icon, unless
        /// this is set to false before TitleIcon.
        /// </summary>
        public static readonly DependencyProperty IsSameIconProperty =
            DependencyProperty.RegisterAttached("IsSameIcon", typeof(bool), typeof(ControlHelper), new PropertyMetadata(true));

        public static void SetIsSameIcon(DependencyObject element, bool value)
        {
            element.SetValue(IsSameIconProperty, value);
        }

        public static bool GetIsSameIcon(DependencyObject element)
        {
            return (bool)element.GetValue(IsSameIconProperty);
        }

        /// <summary>
        /// This property and the ones below it, through TitleContentPadding, have no change
        /// callbacks; they only hold values for the template to read.
        /// </summary>
        public static readonly DependencyProperty TitleIconMaxSizeProperty =
            DependencyProperty.RegisterAttached("TitleIconMaxSize", typeof(double), typeof(ControlHelper), new PropertyMetadata(0.0));

        public static void SetTitleIconMaxSize(DependencyObject element, double value)
        {
            element.SetValue(TitleIconMaxSizeProperty, value);
        }

        public static double GetTitleIconMaxSize(DependencyObject element)
        {
            return (double)element.GetValue(TitleIconMaxSizeProperty);
        }

        public static readonly DependencyProperty TitleContentProperty =
            DependencyProperty.RegisterAttached("TitleContent", typeof(object),
                typeof(ControlHelper), new PropertyMetadata(null));

        public static void SetTitleContent(DependencyObject element, object value)
        {
            element.SetValue(TitleContentProperty, value);
        }

        public static object GetTitleContent(DependencyObject element)
        {
            return element.GetValue(TitleContentProperty);
        }

        public static readonly DependencyProperty TitleBackgroundProperty =
            DependencyProperty.RegisterAttached("TitleBackground", typeof(Brush),
                typeof(ControlHelper), new PropertyMetadata(default(Brush)));

        public static void SetTitleBackground(DependencyObject element, Brush value)
        {
            element.SetValue(TitleBackgroundProperty, value);
        }

        public static Brush GetTitleBackground(DependencyObject element)
        {
            return (Brush)element.GetValue(TitleBackgroundProperty);
        }

        /// <summary>
        /// Typed as int with a default of 12, so a value passed straight to SetValue must be a
        /// boxed int, not a double.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty =
            DependencyProperty.RegisterAttached("TitleFontSize", typeof(int),
                typeof(ControlHelper), new PropertyMetadata(12));

        public static void SetTitleFontSize(DependencyObject element, int value)
        {
            element.SetValue(TitleFontSizeProperty, value);
        }

        public static int GetTitleFontSize(DependencyObject element)
        {
            return (int)element.GetValue(TitleFontSizeProperty);
        }

        public static readonly DependencyProperty TitleForegroundProperty =
            DependencyProperty.RegisterAttached("TitleForeground", typeof(Brush),
                typeof(ControlHelper), new PropertyMetadata(default(Brush)));

        public static void SetTitleForeground(DependencyObject element, Brush value)
        {
            element.SetValue(TitleForegroundProperty, value);
        }

        public static Brush GetTitleForeground(DependencyObject element)
        {
            return (Brush)element.GetValue(TitleForegroundProperty);
        }

        public static readonly DependencyProperty TitleTextVisibilityProperty =
            DependencyProperty.RegisterAttached("TitleTextVisibility", typeof(Visibility),
                typeof(ControlHelper), new PropertyMetadata(Visibility.Visible));

        public static void SetTitleTextVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(TitleTextVisibilityProperty, value);
        }

        public static Visibility GetTitleTextVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(TitleTextVisibilityProperty);
        }

        public static readonly DependencyProperty CloseButtonStyleProperty =
            DependencyProperty.RegisterAttached("CloseButtonStyle", typeof(Style),
                typeof(ControlHelper), new PropertyMetadata(default(Style)));

        public static void SetCloseButtonStyle(DependencyObject element, Style value)
        {
            element.SetValue(CloseButtonStyleProperty, value);
        }

        public static Style GetCloseButtonStyle(DependencyObject element)
        {
            return (Style)element.GetValue(CloseButtonStyleProperty);
        }

        public static readonly DependencyProperty MinButtonStyleProperty =
            DependencyProperty.RegisterAttached("MinButtonStyle", typeof(Style),
                typeof(ControlHelper), new PropertyMetadata(default(Style)));

        public static void SetMinButtonStyle(DependencyObject element, Style value)
        {
            element.SetValue(MinButtonStyleProperty, value);
        }

        public static Style GetMinButtonStyle(DependencyObject element)
        {
            return (Style)element.GetValue(MinButtonStyleProperty);
        }

        public static readonly DependencyProperty MaxButtonStyleProperty =
            DependencyProperty.RegisterAttached("MaxButtonStyle", typeof(Style),
                typeof(ControlHelper), new PropertyMetadata(default(Style)));

        public static void SetMaxButtonStyle(DependencyObject element, Style value)
        {
            element.SetValue(MaxButtonStyleProperty, value);
        }

        public static Style GetMaxButtonStyle(DependencyObject element)
        {
            return (Style)element.GetValue(MaxButtonStyleProperty);
        }

        public static readonly DependencyProperty WindowCornerRadiusProperty =
            DependencyProperty.RegisterAttached("WindowCornerRadius", typeof(CornerRadius),
                typeof(ControlHelper), new PropertyMetadata(new CornerRadius()));

        public static void SetWindowCornerRadius(DependencyObject element, CornerRadius value)
        {
            element.SetValue(WindowCornerRadiusProperty, value);
        }

        public static CornerRadius GetWindowCornerRadius(DependencyObject element)
        {
            return (CornerRadius)element.GetValue(WindowCornerRadiusProperty);
        }

        public static readonly DependencyProperty TitleContentPaddingProperty =
            DependencyProperty.RegisterAttached("TitleContentPadding", typeof(Thickness),
                typeof(ControlHelper), new PropertyMetadata(new Thickness()));

        public static void SetTitleContentPadding(DependencyObject element, Thickness value)
        {
            element.SetValue(TitleContentPaddingProperty, value);
        }

        public static Thickness GetTitleContentPadding(DependencyObject element)
        {
            return (Thickness)element.GetValue(TitleContentPaddingProperty);
        }

        private static T RegisterCustomButton<T>(this T t, string buttonName, Action action) where T : Window
        {
            if(action == null)
            {
                return t;
            }

            if(t == null)
            {
                return t;
            }

            return RegisterCustomElement<T, Button>(t, buttonName,
                btn => { btn.Click += (sender, args) => { action.Invoke(); }; });
        }

        private static T RegisterCustomElement<T, T1>(this T t, string elementName, Action<T1> action)
            where T : Window where T1 : DependencyObject
        {
            if(action == null)
            {
                return t;
            }

            if(t == null)
            {
                return t;
            }

            t.Loaded += (sender, args) =>
            {
                var btn = FindVisualChildByName<T1>(t, elementName);
                if(btn == null)
                {
                    return;
                }

                action.Invoke(btn);
            };
            return t;
        }

        /// <summary>
        /// Depth-first search in visual-tree order that returns the first match. An element of type
        /// T with a different name is not a match, but its children are still searched. Only
        /// children present in the visual tree at call time are seen, which is why the wiring waits
        /// for the window to load.
        /// </summary>
        private static T FindVisualChildByName<T>(this DependencyObject parent, string name)
            where T : DependencyObject
        {
            for(var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if(child is T element && element.GetValue(FrameworkElement.NameProperty) as string == name)
                {
                    return element;
                }
                else
                {
                    var grandChild = child.FindVisualChildByName<T>(name);
                    if(grandChild != null)
                    {
                        return grandChild;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// With the default 0, the callback runs only once some other value is set.
        /// </summary>
        public static readonly DependencyProperty ShowTooltipMinLengthProperty =
            DependencyProperty.RegisterAttached("ShowTooltipMinLength", typeof(int),
                typeof(ControlHelper), new PropertyMetadata(0, ShowTooltipMinLengthPropertyChangedCallback));

        private static void ShowTooltipMinLengthPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is int minLength))
            {
                return;
            }

            if(!(d is TextBlock tb))
            {
                return;
            }

            // Each change adds another Loaded handler carrying that change's minLength, and
            // earlier handlers stay attached. The text is checked only when Loaded fires, not when
            // it changes later.
            tb.Loaded += (o, args) =>
            {
                // With minLength 10, text of 11 characters gets a tooltip but 10 characters does
                // not. Null Text compares as false and sets nothing, and an existing tooltip is
                // never cleared here.
                if(tb.Text?.Length > minLength)
                {
                    tb.ToolTip = tb.Text;
                }
            };
        }

        public static void SetShowTooltipMinLength(DependencyObject element, int value)
        {
            element.SetValue(ShowTooltipMinLengthProperty, value);
        }

        public static int GetShowTooltipMinLength(DependencyObject element)
        {
            return (int)element.GetValue(ShowTooltipMinLengthProperty);
        }
    }
}
