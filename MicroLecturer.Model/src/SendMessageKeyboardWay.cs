/*
 * Lists the two key choices for sending a message: Enter or Ctrl+Enter.
 */
namespace MicroLecturer.Model
{
    public enum SendMessageKeyboardWay
    {
        Enter,
        Ctrl_Enter
    }
}
