/*
 * Attribute carrying one title string, given in the constructor and read-only afterwards.
 */
using System;

namespace CommonLibrary.CefSharp.Model
{
    public class TitleAttribute : Attribute
    {
        public string Title { get; }

        public TitleAttribute(string title)
        {
            Title = title;
        }
    }
}
