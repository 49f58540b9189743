using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DestopCapture.Controls
{
    /// <summary>
    /// Custom <see cref="Control"/> that allows for entering and changing the 
    /// displayed text to keyboard keys pressed
    /// </summary>
    public class KeyboardTextBox : Control
    {
        /// <summary>
        /// Sets defaults
        /// </summary>
        static KeyboardTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(KeyboardTextBox), new FrameworkPropertyMetadata(typeof(KeyboardTextBox)));
        }


        /// <summary>
        /// Initialize the <see cref="KeyboardTextBox"/> with event handler for PreviewKeyDown event and DataContext for data binding
        /// </summary>
        public KeyboardTextBox()
        {
            // Preview runs before the inner TextBox handles the key.
            AddHandler(PreviewKeyDownEvent, new KeyEventHandler(Keyboard_KeyDown));
            DataContext = MainModel.Current;
        }

        /// <summary>
        /// Change the displayed text to be the key pressed
        /// </summary>
        private void Keyboard_KeyDown(object sender, KeyEventArgs e)
        {
            int keyNum = (int)e.Key;
            TextBox textBox = e.OriginalSource as TextBox;
            // Key values 44 through 69 are A through Z, whose names are a single letter.
            if (keyNum >= (int)Key.A && keyNum <= (int)Key.Z)
            {
                textBox.Text = (e.Key).ToString();
                // Puts the caret after the one-character text.
                textBox.Select(1, 0);
            }
            else if (keyNum >= (int)Key.D0 && keyNum <= (int)Key.D9)
            {
                //Numbers are keynumber 34...43.
                //Remove "D" before the number
                textBox.Text = (e.Key).ToString().Substring(1);
                textBox.Select(1, 0);
            }
            // Marking every key handled, not just letters and digits, stops the inner TextBox from
            // inserting or deleting anything itself, so only the assignments above change the
            // text.
            e.Handled = true;
        }
    }

}
