/*
 * A music entry: display text, path and list position Index.
 */
using System;

namespace MicroLecturerLive.Models.Live
{
    public class LiveMusicInfo
    {
        public string Desc { get; set; }
        public string MusicPath { get; set; }
        public int Index { get; set; }
    }
}
