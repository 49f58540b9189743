/*
 * Event data that reports the final status of a file update, plus a string argument.
 */
using System;

namespace UpdateDepend.Models.FileUpdate
{
    public class FileUpdateCompletedEventArgs : EventArgs
    {
        public FileUpdateStatus FileUpdateStatus { get; set; }
        public string Argment { get; set; }
    }
}
