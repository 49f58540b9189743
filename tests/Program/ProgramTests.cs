/*
 * Covers the messenger program: the single-login check by name across threads, the main view model
 * connecting to IM and listing conversations, and the sort order of conversation items. The
 * connection test seeds the native IM layer through an environment variable. Two students log in
 * and send messages to the teacher t1. The view model then connects as t1, with a local TestServer
 * serving the config and the signature.
 */
using Common.CommonLibrary;
using Common.CommonLibrary.Extensions;
using Common.IM;
using Common.IM.Service;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEnum;
using Common.Model.Login;
using Common.ServiceWeb;
using MicroLecturer.Services;
using MicroLecturer.ViewModel;
using MicroLecturer.ViewModel.BaseData;
using Xunit;

// The IM stand-in keeps its state per process, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MicroLecturer.Tests.Program
{
    public class ProgramTests
    {
        [Fact]
        public void IsUserLogin_NameHeldElsewhereIsLoggedIn_UntilUnLogin()
        {
            // A fresh Guid in the name ensures no earlier run already holds it.
            var name = "WJSmessenger_" + Guid.NewGuid().ToString("N");
            // The first call claims the name, so it reports not logged in; first keeps what
            // UnLogin needs to release the name.
            Assert.False(IsUserLogin.IsLogin(name, out var first));
            // The check runs on another thread while this thread still holds the name, and that
            // thread releases its own handle before ending.
            var other = new Thread(() =>
            {
                Assert.True(IsUserLogin.IsLogin(name, out var second));
                IsUserLogin.UnLogin(second);
            });
            other.Start();
            other.Join();

            IsUserLogin.UnLogin(first);
            // After the release the name is free again, and this third claim is released in turn.
            Assert.False(IsUserLogin.IsLogin(name, out var third));
            IsUserLogin.UnLogin(third);
        }

        /// <summary>
        /// RunMode 的连接过程：IMManager.Init 预加载 Windows DLL，这里失败，所以像它那样先调用 TIMInit。
        /// 它失败时 TIMServercs 不挂接收消息的事件，所以收到新消息的路径在这里跑不到。
        /// </summary>
        [Fact]
        public async Task MainViewModel_ConnectsAndListsConversationsNewestFirstWithUnreadCounts()
        {
            var dir = Directory.CreateTempSubdirectory("main-").FullName;
            var seed = Path.Combine(dir, "seed.json");
            // The seed lists the teacher t1 with a nickname and reaches TIMInit through
            // NATIVETIM_SEED, so the variable is set before the call.
            File.WriteAllText(seed, new { users = new[] { new { id = "t1", nick = "王老师" } } }.JsonSerializeObject());
            Environment.SetEnvironmentVariable("NATIVETIM_SEED", seed);
            Assert.Equal(0, NativeTIm.TIMInit(1400000001, new { log_path = dir, cfg_path = dir }.JsonSerializeObject()));

            var students = new IMClient();
            // s1 sends one message at time 100 and s2 sends two at times 200 and 201, so s2 is the
            // newer conversation and has more unread messages.
            foreach (var (student, count, time) in new[] { ("s1", 1, 100L), ("s2", 2, 200L) })
            {
                Assert.True(await students.Login(student, "sig-" + student));
                for (var i = 0; i < count; i++)
                {
                    Assert.True(await students.SendMessage(new Message
                    {
                        ConvId = "t1", ConvType = TIMConvType.C2C, ClientTime = time + i,
                        Elems = new Elem[] { new TextElem { Content = "hi" } },
                    }));
                }
            }

            using var server = new TestServer((req, body) => (200, req.Url.AbsolutePath switch
            {
                "/tencent/config" => "{\"code\":200,\"result\":{\"sdkAppId\":1400000001}}",
                "/tencent/signature/t1" => "{\"code\":200,\"result\":\"sig-t1\"}",
                _ => "{\"code\":0}",
            }));
            var client = new DefaultServiceClient();
            client.SetAddress(server.Address);
            client.InitToken("u1", "tk");
            var loginInfo = new LoginInfo { Param = new LoginResultParam { UserInfo = new UserInfo { Id = "u1", ImId = "t1" } } };
            // The view model gets its own IMClient, separate from the students' one, and logs in
            // with the ImId t1 from loginInfo.
            var viewModel = new IMMsgMainViewModel(new DefaultIMService(client), new TIMServercs(new IMClient()), loginInfo, new SynchronizationContext());

            await viewModel.ConnectAsync();

            Assert.True(viewModel.IMConection.IsLogin);
            Assert.EndsWith(Path.Combine("WJSmessenger", "t1") + Path.DirectorySeparatorChar, viewModel.DataSaveDir);
            // Newest first: s2 (last time 201) comes before s1 (100), and the unread counts match
            // the messages each student sent.
            Assert.Equal(new[] { "s2", "s1" }, viewModel.Conversations.Select(c => c.ID));
            Assert.Equal(new[] { 2, 1 }, viewModel.Conversations.Select(c => c.UnReadedMessageCount));

            // Selecting s1 marks its conversation read, so its count drops from 1 to 0.
            viewModel.SelectedConv = viewModel.Conversations[1];
            Assert.Equal(0, viewModel.Conversations[1].UnReadedMessageCount);
        }

        [Fact]
        public void Conversations_WithTheSameTime_KeepTheListOrderWhenSorted()
        {
            var items = new[] { ("a", 100L), ("b", 200L), ("c", 100L) }.Select(c => new ConversationItemVo(new ConvInfo { Id = c.Item1 }) { ClientTime = c.Item2 });
            // OrderBy uses the items' own comparison, so b (200) comes first. a and c are tied at
            // 100 and keep their input order, because OrderBy is stable.
            Assert.Equal(new[] { "b", "a", "c" }, items.OrderBy(c => c).Select(c => c.ID));
        }
    }
}
