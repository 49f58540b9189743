/*
 * Starts and stops the animated pictures in RichTextBoxes according to whether their content is
 * scrolled near the view. AddMonitor keeps a list of decoders per box in a static dictionary. Once
 * the box is loaded, its ScrollViewer's ScrollChanged event is hooked, and every scroll compares
 * each decoder's content range with the viewport widened by 50 pixels on each side. Unloading
 * drops the box and its decoders from the dictionary.
 */
using Common.CustomControls;
using Common.Mvvm.Extensions;
using IMControl.MsgElems;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MicroLecturer.ViewModel.Helper
{
    /// <summary>
    /// 富文本框中Gif图像的播放控制
    /// </summary>
    public class RichtextboxGifImageHelper
    {
        /// <summary>
        /// 富文本框内容的播放控制 加入字典
        /// </summary>
        private static ConcurrentDictionary<RichTextBox, List<RichTextboxDecoder>> _dict;
        static RichtextboxGifImageHelper()
        {
            _dict = new ConcurrentDictionary<RichTextBox, List<RichTextboxDecoder>>();
        }

        /// <summary>
        /// 注册富文本Gif查看器
        /// </summary>
        /// <param name="rtb"></param>
        private static void MonitorAnimate(RichTextBox rtb)
        {
            if (rtb == null)
            {
                return;
            }

            // A registered box already has its Loaded or ScrollChanged hook in place.
            if (_dict.ContainsKey(rtb))
            {
                return;
            }

            // Loaded will not fire again for a box that is already loaded, so the hook is set up
            // at once.
            if (rtb.IsLoaded)
            {
                RtbOnLoaded(rtb, null);
                return;
            }

            rtb.Loaded += RtbOnLoaded;
        }

        /// <summary>
        /// 增加注册
        /// </summary>
        /// <param name="rtb"></param>
        /// <param name="decoder"></param>
        public static void AddMonitor(RichTextBox rtb, RichTextboxDecoder decoder)
        {
            MonitorAnimate(rtb);
            // GetOrAdd returns the existing list, so further decoders for the same box are added
            // to it.
            var list =_dict.GetOrAdd(rtb,new List<RichTextboxDecoder>());
            list.Add(decoder);
        }

        private static void RtbOnLoaded(object sender, RoutedEventArgs e)
        {
            var rtb = sender as RichTextBox;
            rtb.Loaded -= RtbOnLoaded;
            ScrollViewer sv = rtb.FindVisualChild<ScrollViewer>();
        
            // Without a ScrollViewer there are no scroll events, and pictures are not started or
            // stopped by scrolling.
            if (sv == null)
            {
                return;
            }
        
            rtb.Unloaded += RtbOnUnloaded;
            // The Tag links the ScrollViewer back to its box for SvOnScrollChanged.
            sv.Tag = rtb;
        
            _dict.GetOrAdd(rtb, new List<RichTextboxDecoder>());
            // A box loaded again keeps its ScrollViewer, so the handler is not added twice.
            sv.ScrollChanged -= SvOnScrollChanged;
            sv.ScrollChanged += SvOnScrollChanged;
          
        }

        private static void SvOnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                var sv = sender as ScrollViewer;
                var rtb = sv.Tag as RichTextBox;
                // After an unload the box is no longer in the dictionary, so scrolling does
                // nothing.
                if (!_dict.TryGetValue(rtb, out var decoders))
                {
                    return;
                }

                if (!decoders.Any())
                {
                    return;
                }

                //最高处， -50 像素
                int topBoundary = -50;

                //最低处，则有 50像素
                double downBoundary = sv.ViewportHeight + 50;
                // Iterates a copy so decoders added during the loop do not break the enumeration.
                foreach (var decoder in decoders.ToList())
                {
                    if (decoder.GetAllImages().Any())
                    {
                        bool activeSetting = true;
        
                        // For example, with a viewport of 400 the lower bound is 450, so a decoder
                        // starting at Top 460 stops.
                        var endRect = decoder.ContentEnd.GetCharacterRect(LogicalDirection.Forward);
                        var startRect = decoder.ContentStart.GetCharacterRect(LogicalDirection.Forward);
        
                        // Rects are relative to the box. A decoder stays animated only while its
                        // range overlaps from -50 to the viewport height plus 50.
                        if (endRect.Bottom <= topBoundary)
                        {
                            activeSetting = false;
                        }
                        else if (startRect.Top >= downBoundary)
                        {
                            activeSetting = false;
                        }
        
                        foreach (var imageExtendControl in decoder.GetAllImages())
                        {
                            if (activeSetting)
                            {
                                imageExtendControl.StartAnimate();
                            }
                            else
                            {
                                imageExtendControl.StopAnimate();
                            }
                        }
                    }
                  
                }
            }
            catch (Exception)
            {
            }
        }

        private static void RtbOnUnloaded(object sender, RoutedEventArgs e)
        {
            var rtb = sender as RichTextBox;
            rtb.Unloaded -= RtbOnUnloaded;
            // Removing the entry lets the decoders go; ScrollChanged stays hooked but then finds
            // no entry.
            if (_dict.TryRemove(rtb, out var decoders))
            {
                decoders.Clear();
                decoders = null;
            }
        }
    }
}
