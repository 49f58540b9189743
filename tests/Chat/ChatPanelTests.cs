/*
 * Exercises chat-panel code through plain calls, with no window involved. CheckFileValid is tested
 * on temporary files whose length is set without writing any data. The emoji tests read the XML
 * and images stored under the IMControl folder, which RepoFile finds from the test output folder.
 * The file and image models are driven through their property setters, and the tests check the
 * derived text, status and placeholder paths that the view binds to.
 */
using System.Globalization;
using Common.IM.Enums;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using IMControl.Model;
using IMControl.MsgElems;
using IMControl.MsgElems.Emoticon;
using MicroLecturer.ViewModel.Helper;
using Xunit;

namespace MicroLecturer.Tests.Chat
{
    /// <summary>
    /// 聊天面板（IMControl）中不需要窗口的部分：文件发送检查、表情表、图片/文件元素的模型。
    /// </summary>
    public class ChatPanelTests
    {
        /// <summary>
        /// Climbs parent folders from the test binaries until one contains an IMControl directory,
        /// then joins relative onto that folder. If no ancestor has one, Parent eventually gives
        /// null and the next FullName access throws.
        /// </summary>
        private static string RepoFile(string relative)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "IMControl"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, relative);
        }

        [Fact]
        public void CheckFileValid_RefusesBlockedExtensionAndOver100MB()
        {
            var dir = Directory.CreateTempSubdirectory("chat-").FullName;
            // Creates the file and only sets its length, so the size check sees exactly size bytes
            // without any content being written.
            string Make(string name, long size)
            {
                var path = Path.Combine(dir, name);
                using (var f = File.Create(path)) f.SetLength(size);
                return path;
            }

            var small = InputRichboxEncoderHelper.CheckFileValid(Make("课件.txt", 10));
            Assert.True(small.Item1);
            Assert.Equal("", small.Item2);
            // Exactly 100 MB (104857600 bytes) still passes, and one byte more fails below, so the
            // limit is inclusive.
            Assert.True(InputRichboxEncoderHelper.CheckFileValid(Make("exact.pdf", 100L * 1024 * 1024)).Item1);

            var big = InputRichboxEncoderHelper.CheckFileValid(Make("video.mp4", 100L * 1024 * 1024 + 1));
            Assert.False(big.Item1);
            Assert.Contains("100M", big.Item2);

            // 扩展名不分大小写，且在大小之前检查；快捷方式 .lnk 也被拒绝
            var exe = InputRichboxEncoderHelper.CheckFileValid(Make("setup.EXE", 1));
            Assert.False(exe.Item1);
            // The refusal text repeats the file name as given, keeping its original letter case.
            Assert.Contains("setup.EXE", exe.Item2);
            Assert.False(InputRichboxEncoderHelper.CheckFileValid(Make("link.lnk", 1)).Item1);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LoadFace_ReadsShippedTableAndFindsFaceByTip()
        {
            // LoadFace reads its table through this delegate, which is set before GetInstance so
            // the instance reads the repository copy of the XML.
            LoadFace.FaceXmlStream = () => File.OpenRead(RepoFile("IMControl/Themes/Images/faces/Elfinface.xml"));
            var faces = LoadFace.GetInstance();

            var smile = faces.GetFaceByTip("微笑");
            Assert.Equal("0", smile.Id);
            // The pack URI points into the IMControl assembly; for id 0 it ends in 0.png.
            Assert.Equal("pack://application:,,,/IMControl;Component/Themes/Images/faces/0.png", smile.FacePath);
            Assert.Equal("再见", faces.GetFace("7").tip);
            // An unknown tip gives null instead of throwing.
            Assert.Null(faces.GetFaceByTip("不存在"));
            // 每个表情的图片都随程序集提供
            foreach (var face in faces.LoadFaceImage())
                Assert.True(File.Exists(RepoFile("IMControl/Themes/Images/faces/" + face.frame)), face.frame);
        }

        [Fact]
        public void FileModel_SizeTextNameAndProgressToDone()
        {
            // Pins the decimal separator to a dot so formatted sizes such as 1.5KB compare as
            // plain strings.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The stored name has two underscore-separated parts before the name shown, and
            // FileName drops them, so t1_1700000000_讲义.pdf shows as 讲义.pdf.
            var message = new Message { Elems = new Elem[] { new FileElem { FileName = "t1_1700000000_讲义.pdf", FileSize = 1536 } } };
            var model = new IMMessageModel { IMMessage = message };
            var file = Assert.IsType<IMFileInfoModel>(model.FileInfoModel);
            Assert.Equal("讲义.pdf", file.FileName);
            // 1536 / 1024 = 1.5, shown with one decimal as KB. 512 is under 1024 and stays in
            // bytes. 5 * 1024 * 1024 gives 5.0MB.
            Assert.Equal("1.5KB", file.FileSizeString);
            file.TotalSize = 512;
            Assert.Equal("512Byte", file.FileSizeString);
            file.TotalSize = 5 * 1024 * 1024;
            Assert.Equal("5.0MB", file.FileSizeString);

            // 发送结果换掉消息后，界面绑定的仍是同一个模型
            model.IMMessage = new Message { Elems = message.Elems };
            // Assigning a new message keeps the existing FileInfoModel instance instead of
            // building another one.
            Assert.Same(file, model.FileInfoModel);

            file.TransferStatus = FileTransferStatus.FileDownloading;
            Assert.True(file.IsFileTransfering);
            file.TransferProgress = 99;
            Assert.Equal(FileTransferStatus.FileDownloading, file.TransferStatus);
            // A progress of 100 moves a downloading file to FileDownloadComplete, while 99 leaves
            // the status as it was.
            file.TransferProgress = 100;
            Assert.Equal(FileTransferStatus.FileDownloadComplete, file.TransferStatus);
        }

        [Fact]
        public void FileModel_TransferFlagClearsWhenTransferEnds()
        {
            var file = new IMFileInfoModel(new Message());
            file.TransferStatus = FileTransferStatus.FileSending;
            Assert.True(file.IsFileTransfering);
            // SendFailed counts as an ended transfer, so IsFileTransfering drops back to false.
            file.TransferStatus = FileTransferStatus.SendFailed;
            Assert.False(file.IsFileTransfering);
        }

        [Fact]
        public void ImageModel_StatusPicksPlaceholderPicture()
        {
            const string Images = "pack://application:,,,/IMControl;Component/Themes/Images/msg/";
            var image = new IMImageInfoModel(new Message());
            // Before any status is set, the image shows the loading placeholder.
            Assert.Equal(Images + "fileLoading.png", image.FilePath);
            var changed = new List<string>();
            image.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            image.TransferStatus = FileTransferStatus.ReciveFailed;
            Assert.Equal(Images + "downloadError.png", image.FilePath);
            image.TransferStatus = FileTransferStatus.FileOverDate;
            Assert.Equal(Images + "fileoverdate.jpg", image.FilePath);
            image.TransferStatus = FileTransferStatus.FileSendComplete;
            Assert.Equal("已发送", image.StatusText);
            // A completed send changes only StatusText; FilePath keeps the last placeholder.
            Assert.Equal(Images + "fileoverdate.jpg", image.FilePath);

            image.FilePath = "file:///C:/data/images/a.png";
            Assert.Equal("C:/data/images/a.png", image.FilePath);
            changed.Clear();
            image.FilePath = "C:/data/images/a.png";
            // Setting a value equal to the stored path raises no PropertyChanged.
            Assert.Empty(changed);
            foreach (var name in new[] { "fileLoading.png", "downloadError.png", "fileoverdate.jpg" })
                Assert.True(File.Exists(RepoFile("IMControl/Themes/Images/msg/" + name)), name);
        }
    }
}
