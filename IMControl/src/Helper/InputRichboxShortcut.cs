using System;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MicroLecturer.Model;

namespace IMControl.Helper
{
    /// <summary>
    /// 输入框的发送快捷键：按 KeyboardWay 用 Enter 或 Ctrl+Enter 发送，另一种换行；Shift+Enter 总是换行
    /// </summary>
    public class InputRichboxShortcut
    {
        /// <summary>
        /// 发送消息的按键方式，由宿主按用户设置赋值
        /// </summary>
        public static SendMessageKeyboardWay KeyboardWay { get; set; }

        public InputRichboxShortcut(RichTextBox richTextBox, Action send)
        {
            richTextBox.PreviewKeyDown += (sender, e) =>
            {
                if (e.Key != Key.Enter || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)) return;
                bool ctrl = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
                if (ctrl == (KeyboardWay == SendMessageKeyboardWay.Ctrl_Enter))
                {
                    e.Handled = true;
                    send();
                }
                else if (ctrl)
                {
                    e.Handled = true;
                    EditingCommands.EnterParagraphBreak.Execute(null, richTextBox);
                }
            };
        }
    }
}
