/*
 * Extension methods that connect a WPF window to a view model and to named elements inside it.
 * RegisterDataContext sets the DataContext and hooks the window's Loaded, Closing and Closed
 * events to whichever optional view-model interfaces the model implements. It also lets the
 * model's close model close the window. The window-chrome helpers all go through
 * RegisterCustomElement, which waits for the window's Loaded event before searching the visual
 * tree by name. The finders walk up through parents, or depth-first down through children.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Common.Mvvm.Model;

namespace Common.Mvvm.Extensions
{
    public static class MvvmWindowExtensions
    {
        public static T RegisterDataContext<T>(this T window,IViewModel model) where T : Window
        {
            {
                // A null window is returned as it is, so a chained call gets null back and nothing
                // is wired.
                if (window == null) return window;
            }
            window.DataContext = model;
            window.Loaded += (sender, args) =>
            {
                if (model is IViewLoaded loaded)
                {
                    // LoadedAsync is declared void, so nothing here waits for its work to finish.
                    loaded.LoadedAsync();
                }
            };
            //绑定关闭
            if(model is IViewClose close)
            {
                close.CloseModel.WindowClosed += () =>
                {
                    // FromVisual returns null when the window has no presentation source, for
                    // example after it has closed. Close is skipped then, so raising WindowClosed
                    // again after the window is gone does nothing.
                    if (PresentationSource.FromVisual(window) != null)
                    {
                        window.Close();
                    }
                };
            }
            //监听关闭动作
            if (model is IViewCloseCompleted closeCompleted)
            {
                window.Closed += (sender, args) =>
                {
                    closeCompleted.CloseCompleted();
                };
            }
            //监听关闭动作
            if (model is IViewClosing closing)
            {
                window.Closing += (sender, args) =>
                {
                    // Returning true cancels the close. A close started through WindowClosed also
                    // passes through this check.
                    args.Cancel = closing.IsCancelCloseView();
                };
            }
            return window;
        }
        public static T FindName<T>(this FrameworkElement source, string name) where T : DependencyObject
        {
            // If the named element is not a T, this yields null rather than throwing a cast
            // exception.
            return source.FindName(name) as T;
        }
        /// <summary>
        /// 当前控件是否处于设计器设计状态
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static bool GetIsInDesignMode(this DependencyObject control)
        {
            return DesignerProperties.GetIsInDesignMode(control);
        }
            /// <summary>
            /// 查找本视觉树中父级元素具有指定类型的第一个可视化子控件
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="source"></param>
            /// <returns></returns>
            public static T FindVisualParent<T>(this DependencyObject source)
           where T : DependencyObject
        {
            //通过while循环来大方向兼容情况
            while (source != null && source.GetType() != typeof(T))
            {
                // The source itself is tested first. Matching is by exact type, so a parent whose
                // type derives from T is skipped, and null is returned once the root is passed.
                source = VisualTreeHelper.GetParent(source);
            }
            return source as T;
        }
        /// <summary>
        /// 查找本视觉树中子级元素具有指定类型的第一个可视化子控件
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            // Pre-order depth-first search: each child is tested, then its whole subtree, before
            // the next sibling. Like FindVisualParent, this matches the exact type only.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child.GetType() == typeof(T))
                {
                    return child as T;
                }
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;

        }
        /// <summary>
        /// 根据类型和名称查找本视觉树中子级元素的第一个可视化子控件
        /// </summary>
        public static T FindVisualChildByName<T>(this DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // Unlike FindVisualChild, this uses "is", so types derived from T also match. The
                // Name value is compared by ordinal string equality.
                if (child is T && child.GetValue(FrameworkElement.NameProperty) as string == name)
                {
                    return child as T;
                }
                T childOfChild = FindVisualChildByName<T>(child, name);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;

        }
        /// <summary>
        /// 移动窗体处理
        /// </summary>
        /// <param name="t"></param>
        /// <param name="titleName"></param>
        /// <returns></returns>
        public static T RegisterTitle<T>(this T t, string titleName = "BrTitle", bool isAllowDrag = true, bool isAllowDoubleClick = false) where T : Window
        {
            // With both options off there is nothing to attach, so no Loaded handler is added.
            if (!isAllowDrag && !isAllowDoubleClick)
            {
                return t;
            }
            return RegisterCustomElement<T, UIElement>(t,titleName, ((br) =>
            {
                br.MouseLeftButtonDown += (s, e) =>
                {
                    // DragMove throws unless the left button is down, so the button state is
                    // checked first. DragMove returns once the button is released.
                    if (isAllowDrag && e.LeftButton == MouseButtonState.Pressed)
                    {
                        t.DragMove();
                    }
                    if(!isAllowDoubleClick)
                    {
                        return;
                    }
                    // ClickCount reaches 2 on the second press of a double click, so the
                    // maximize/restore toggle runs after any drag on that press.
                    if (e.ClickCount < 2)
                    {
                        return;
                    }
                    //当双击窗体的时候，窗体状态切换到最大化与还原切换
                    t.WindowState = t.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                };
            }));
        }
        /// <summary>
        /// 注册最小化按钮
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="minButtonName"></param>
        /// <returns></returns>
        public static T RegisterMinButton<T>(this T t, string minButtonName = "BtnMin") where T : Window
        {
            return RegisterCustomButton(t, minButtonName, () => { t.WindowState = WindowState.Minimized; });
        }
        /// <summary>
        /// 注册最大化按钮
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="maxButtonName"></param>
        /// <returns></returns>
        public static T RegisterMaxButton<T>(this T t, string maxButtonName = "BtnMax") where T : Window
        {
            return RegisterCustomButton(t, maxButtonName, () =>
            {
                // Maximized goes to Normal. Any other state, including Minimized, goes to
                // Maximized.
                if (t.WindowState == WindowState.Maximized)
                {
                    t.WindowState = WindowState.Normal;
                    return;
                }
                t.WindowState = WindowState.Maximized;
            });
        }

        public static T RegisterCustomButton<T>(this T t, string buttonName, System.Action action) where T : Window
        {
            if (action == null)
            {
                return t;
            }
            {
                if (t == null) return t;
            }
            // The Button is found by name through RegisterCustomElement, and action runs on every
            // Click.
            return RegisterCustomElement<T, Button>(t, buttonName, ((btn)=> { 
            //绑定事件
            btn.Click += (sender, args) =>
            {
                action();
            };}));
        }

        public static T RegisterCustomElement<T, T1>(this T t, string elementName, System.Action<T1> action) where T : Window where T1 : DependencyObject
        {
            if (action == null)
            {
                return t;
            }
            {
                if (t ==null) return t;
            }
            // Each call adds its own Loaded handler. Registering the same name twice therefore
            // attaches the action twice.
            t.Loaded += (sender, args) =>
            {
                // The first match in depth-first order wins, and if no element matches, the action
                // is silently skipped.
                var br = t.FindVisualChildByName<T1>(elementName);
                if (br == null)
                {
                    return;
                }
                action(br);
            };
            return t;
        }
    }
}
