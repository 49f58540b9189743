/*
 * Checks the updater in four parts. An argument encoded by UpdateDetection must decode into the
 * updater's own DownloadArg. HttpDownloadNew must succeed only on a complete download. FileUpdate
 * must extract a package over the program directory, skip the updater and its folder, and delete
 * the package after success. On a failed copy it must restore the files it overwrote. Downloads
 * and updates report through completion events, which the tests wait for with a 20-second limit.
 */
using System.IO.Compression;
using UpdateDepend.Common;
using UpdateDepend.Common.Download;
using UpdateDepend.Models.Download;
using UpdateDepend.Models.FileUpdate;
using Xunit;
using SentArg = UpdateDetection.Model.DownloadArg;
using ReceivedArg = UpdateDepend.Models.DownloadArg;

namespace MicroLecturer.Tests.Updater
{
    /// <summary>
    /// Update（Update.exe）：参数解码、下载、解压覆盖；两者都写在程序目录下的 Update\ 里，放在同一个类中依次运行
    /// </summary>
    public class UpdaterTests
    {
        /// <summary>
        /// FileUpdate writes into the program directory, so the targets and cleanup paths are built
        /// from it.
        /// </summary>
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void ArgumentEncodedByUpdateDetection_DecodesToUpdaterDownloadArg()
        {
            // The start path holds spaces and quotes and the URL holds a space. The encoded text
            // must contain neither, and decoding must give back every compared field unchanged.
            var sent = new SentArg { StartName = @"C:\Program Files\My ""App""\App.exe", FileSize = 1234, DownloadUrl = "http://127.0.0.1:8080/center/file/download.htm?fastDFSId=a b", ProductCode = "P1", ProVersionCode = "0102004", MainProcessName = "App" };

            var encoded = UpdateDetection.Common.CommonHelper.EncodeArg(sent);
            Assert.DoesNotContain(" ", encoded);
            Assert.DoesNotContain("\"", encoded);
            var received = SerializeHelper.JsonDeserialize<ReceivedArg>(UpdateHelper.DecodeArg(encoded));

            Assert.Equal((sent.StartName, sent.FileSize, sent.DownloadUrl, sent.ProVersionCode, sent.MainProcessName),
                (received.StartName, received.FileSize, received.DownloadUrl, received.ProVersionCode, received.MainProcessName));
        }

        [Theory]
        [InlineData(120000, DownloadStatus.Success)]
        [InlineData(119990, DownloadStatus.Fail)]
        public void Download_SucceedsOnlyWithFullSize(int bodyLength, DownloadStatus expected)
        {
            // The body is made of single-byte characters, so its UTF-8 length equals bodyLength.
            using var server = new TestServer((req, body) => (200, new string('z', bodyLength)));
            var done = new TaskCompletionSource<DownloadCompletedEventArgs>();
            var download = new HttpDownloadNew();
            download.DownloadCompleted += (s, e) => done.TrySetResult(e);

            // 120000 is the expected size, so the 119990-byte reply is 10 bytes short and must
            // report Fail.
            download.StartDownload(server.Address + "center/file/download.htm?fastDFSId=pkg1", Guid.NewGuid() + ".zip", 120000);

            Assert.True(done.Task.Wait(20000));
            Assert.Equal(expected, done.Task.Result.Status);
            if (expected == DownloadStatus.Success)
            {
                Assert.Equal(120000, new FileInfo(done.Task.Result.FileName).Length);
            }
            // The downloaded file is removed in both cases.
            File.Delete(done.Task.Result.FileName);
        }

        private static (FileUpdateCompletedEventArgs done, List<FileUpdateProgressChangedEventArgs> progress) RunUpdate(string zip)
        {
            var done = new TaskCompletionSource<FileUpdateCompletedEventArgs>();
            var progress = new List<FileUpdateProgressChangedEventArgs>();
            var update = new FileUpdate();
            update.FileUpdateProgressChanged += (s, e) => progress.Add(e);
            // TrySetResult keeps a second completion from throwing inside the handler.
            update.FileUpdateCompleted += (s, e) => done.TrySetResult(e);
            update.StartUpdate(zip);
            Assert.True(done.Task.Wait(20000));
            return (done.Task.Result, progress);
        }

        [Fact]
        public void FileUpdate_CopiesNestedFile_SkipsUpdaterAndItsFolder()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // The package holds the updater itself, a file in the Update folder and one nested
                // file that is expected to be copied.
                foreach (var name in new[] { "Update.exe", "Update/UpdateConfig.ini", "UpdTestDir/deep.txt" })
                {
                    using var writer = new StreamWriter(archive.CreateEntry(name).Open());
                    writer.Write("new " + name);
                }
            }
            var target = Path.Combine(BaseDir, @"UpdTestDir\deep.txt");

            var (done, progress) = RunUpdate(zip);

            Assert.Equal(FileUpdateStatus.Success, done.FileUpdateStatus);
            Assert.Equal("new UpdTestDir/deep.txt", File.ReadAllText(target));
            // Update.exe in the program directory keeps its content, because the package's copy is
            // skipped.
            Assert.NotEqual("new Update.exe", File.ReadAllText(Path.Combine(BaseDir, "Update.exe")));
            // Files under the package's Update folder are not extracted either.
            Assert.False(File.Exists(Path.Combine(BaseDir, @"Update\UpdateConfig.ini")));
            var copied = Assert.Single(progress, p => (p.Argument as string ?? "").StartsWith("正在更新文件："));
            // Only deep.txt produces a copy progress entry; it has Process 1 and the file name
            // without its folder.
            Assert.Equal((1, "正在更新文件：deep.txt"), (copied.Process, copied.Argument));
            // After success the package file is deleted, so the second run below finds nothing.
            Assert.False(File.Exists(zip));
            File.Delete(target);
            Directory.Delete(Path.Combine(BaseDir, "UpdTestDir"));

            (done, _) = RunUpdate(zip);
            // Running again on the deleted package fails with the not-found message.
            Assert.Equal((FileUpdateStatus.Faild, "未找到更新文件，更新失败！"), (done.FileUpdateStatus, done.Argment));
        }

        [Fact]
        public void FileUpdate_CorruptZip_Fails()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            // Plain text is not a valid zip, so opening the package fails with the generic failure
            // message.
            File.WriteAllText(zip, "not a zip");

            var (done, _) = RunUpdate(zip);

            Assert.Equal((FileUpdateStatus.Faild, "文件更新失败！"), (done.FileUpdateStatus, done.Argment));
        }

        [Fact]
        public void FileUpdate_CopyFailsMidway_RestoresOverwrittenFile()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var name in new[] { "UpdTestOld.txt", "UpdTestBad/x.txt" })
                {
                    using var writer = new StreamWriter(archive.CreateEntry(name).Open());
                    writer.Write("new");
                }
            }
            var old = Path.Combine(BaseDir, "UpdTestOld.txt");
            File.WriteAllText(old, "old");
            // A folder named x.txt blocks the copy of the package's UpdTestBad/x.txt, so the
            // update fails after UpdTestOld.txt has already been overwritten.
            var blocked = Directory.CreateDirectory(Path.Combine(BaseDir, @"UpdTestBad\x.txt"));

            var (done, _) = RunUpdate(zip);

            Assert.Equal(FileUpdateStatus.Faild, done.FileUpdateStatus);
            // The overwritten file is back to its earlier content.
            Assert.Equal("old", File.ReadAllText(old));
            File.Delete(old);
            blocked.Delete();
            // Removes the blocking folder tree.
            Directory.Delete(Path.Combine(BaseDir, "UpdTestBad"), true);
        }
    }
}
