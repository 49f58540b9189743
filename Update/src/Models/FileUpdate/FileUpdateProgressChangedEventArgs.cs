/*
 * Event data that carries an integer progress value and an untyped argument.
 */
using System;

namespace UpdateDepend.Models.FileUpdate
{
    public class FileUpdateProgressChangedEventArgs : EventArgs
    {
        public int Process { get; set; }
        public object Argument { get; set; }
    }
}
