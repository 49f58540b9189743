/*
 * A templated WPF control shows a bubble with one of four state elements from its template, chosen
 * by the Type property, and shows or hides itself through IsBusy. Changes to IsBusy and Type reach
 * SetIsBusy and SetType through static property-changed callbacks. When the template is applied,
 * RegisterControl finds the four elements by name in the visual tree through GetChildObject and
 * stores them in fields. SetType then re-applies the current Type, because a change made before
 * that point found the fields still null.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace BubbleControl
{
    public class BubbleControl : Control
    {
        /// <summary>
        /// Bubble Text Property
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BubbleControl));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Bubble ActiveTime Property
        /// </summary>
        public static readonly DependencyProperty ActiveTimeProperty = DependencyProperty.Register("ActiveTime", typeof(int), typeof(BubbleControl));
        public int ActiveTime
        {
            get { return (int)GetValue(ActiveTimeProperty); }
            set { SetValue(ActiveTimeProperty, value); }
        }

        /// <summary>
        /// Bubble IsBusy Property
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BubbleControl), new PropertyMetadata(IsBusyChanged));
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// Routes a change of IsBusy to the control instance whose property changed, given as d.
        /// </summary>
        private static void IsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
                return;

            (d as BubbleControl).SetIsBusy(Convert.ToBoolean(e.NewValue));
        }

        // Control Type : 0 -> Busy , 1 -> Success, 2 -> Error, 3-> Warning 
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(int), typeof(BubbleControl), new PropertyMetadata(TypeChanged));
        public int Type
        {
            get { return (int)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        private static void TypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
                return;

            (d as BubbleControl).SetType(Convert.ToInt32(e.NewValue));
        }

        static BubbleControl()
        {
            // Makes the control look up its default style, and so its template, by the
            // BubbleControl type key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BubbleControl), new FrameworkPropertyMetadata(typeof(BubbleControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Order matters here: the element fields must be filled from the new template before
            // SetType can toggle them.
            RegisterControl();
            SetType(Type);
        }

        /// <summary>
        /// Elements from the applied template. Each stays null if no element of that name is found,
        /// and every use checks for null.
        /// </summary>
        FrameworkElement mLoader, mError, mSuccess, mWarning;

        public void RegisterControl()
        {
            mLoader = this.GetChildObject<FrameworkElement>(this, "LOADER");
            mError = this.GetChildObject<FrameworkElement>(this, "IMGERROR");
            mSuccess = this.GetChildObject<FrameworkElement>(this, "IMGSUCCESS");
            mWarning = this.GetChildObject<FrameworkElement>(this, "IMGWARNING");
        }

        public void SetType(int type)
        {
            // All four elements are collapsed first, so at most one stays visible. A type outside
            // 0 to 3 leaves all of them hidden. For example, Type 2 shows only the element named
            // IMGERROR.
            if (mLoader != null) mLoader.Visibility = Visibility.Collapsed;
            if (mError != null) mError.Visibility = Visibility.Collapsed;
            if (mSuccess != null) mSuccess.Visibility = Visibility.Collapsed;
            if (mWarning != null) mWarning.Visibility = Visibility.Collapsed;

            switch(type)
            {
                case 0:     // Busy
                    if (mLoader != null) mLoader.Visibility = Visibility.Visible;
                    break;
                case 1:     // Success
                    if (mSuccess != null) mSuccess.Visibility = Visibility.Visible;
                    break;
                case 2:     // Error
                    if (mError != null) mError.Visibility = Visibility.Visible;
                    break;
                case 3:     // Riask/Warning
                    if (mWarning != null) mWarning.Visibility = Visibility.Visible;
                    break;
            }
        }

        public void SetIsBusy(bool isBusy)
        {
            // False collapses the whole control, so it takes no layout space, not just the state
            // element.
            if (isBusy)
                this.Visibility = Visibility.Visible;
            else
                this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree below obj. Each child is tested before
        /// its own descendants, and the first element of type T whose Name matches is returned, or
        /// null if none does. A null or empty name matches the first T found.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T childItem = default(T);

            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }
                else
                {
                    // A child that doesn't match is searched recursively before the loop moves on
                    // to its next sibling.
                    childItem = GetChildObject<T>(child, name);

                    if (childItem != null)
                        return childItem;
                }
            }
            return null;
        }
    }
}
