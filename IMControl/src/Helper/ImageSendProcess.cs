using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using MicroLecturer.ViewModel.Helper;
using Microsoft.Win32;

namespace IMControl.Helper
{
    /// <summary>
    /// 输入框的图片与文件：图片按钮选图插入输入框，文件按钮选文件直接发送，
    /// 粘贴的图片插入输入框，粘贴的文件中图片插入、其他文件发送。
    /// </summary>
    internal class ImageSendProcess : IDisposable
    {
        private static readonly string[] ImageExts = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        private readonly RichTextBox richTextBox;
        private readonly Button imageButton, fileButton;
        private readonly Action<string> sendFile;

        public ImageSendProcess(RichTextBox richTextBox, Button imageButton, Button fileButton, Action<string> sendFile)
        {
            this.richTextBox = richTextBox;
            this.imageButton = imageButton;
            this.fileButton = fileButton;
            this.sendFile = sendFile;
            imageButton.Click += OnImageClick;
            fileButton.Click += OnFileClick;
            DataObject.AddPastingHandler(richTextBox, OnPasting);
        }

        private void OnImageClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "图片|*.jpg;*.jpeg;*.png;*.gif;*.bmp", Multiselect = true };
            if (dialog.ShowDialog() != true) return;
            InsertFiles(dialog.FileNames);
        }

        private void OnFileClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                sendFile(dialog.FileName);
            }
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetData(DataFormats.FileDrop) is string[] files)
            {
                e.CancelCommand();
                InsertFiles(files);
            }
            else if (e.DataObject.GetData(DataFormats.Bitmap) is BitmapSource bitmap)
            {
                e.CancelCommand();
                InputRichboxEncoderHelper.InsertCutImage(richTextBox, bitmap);
            }
        }

        private void InsertFiles(string[] files)
        {
            foreach (var file in files)
            {
                if (ImageExts.Contains(Path.GetExtension(file).ToLower()))
                    InputRichboxEncoderHelper.InsertImageEx(richTextBox, file, Path.GetTempPath());
                else if (File.Exists(file))
                    sendFile(file);
            }
            richTextBox.Focus();
        }

        public void Dispose()
        {
            imageButton.Click -= OnImageClick;
            fileButton.Click -= OnFileClick;
            DataObject.RemovePastingHandler(richTextBox, OnPasting);
        }
    }
}
