/*
 * Builds the fixed list of background music addresses each time an instance is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MicroLecturerLive.Models.Config
{
    public class ConfigMusic
    {
        public ConfigMusic()
        {
            LoadConfig();
        }
        public List<String> ListFile { set; get; }

        /// <summary>
        /// Creates the list if it is null, empties it, then adds three fixed entries. Inserting at
        /// ListFile.Count always appends, so the order stays as written.
        /// </summary>
        private void LoadConfig()
        {
            if (this.ListFile == null)
            {
                ListFile = new List<String>();
            }

            this.ListFile.Clear();
            this.ListFile.Insert(ListFile.Count, "http://media-store.example/video/music001.mp3");
            this.ListFile.Insert(ListFile.Count, "http://media-store.example/video/music002.mp3");
            this.ListFile.Insert(ListFile.Count, "http://media-store.example/video/music003.mp3");
        }
    }
}
