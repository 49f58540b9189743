using Common.CommonLibrary.Extensions;
using Common.IM;
using Common.IM.Extensions;
using Common.IM.Model;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEntity.Group;
using Common.IM.TIMEnum;
using MicroLecturer.Services;
using Xunit;

namespace MicroLecturer.Tests.IM
{
    /// <summary>
    /// IMClient 与 MicroLecturer.Services 的服务跑在 SDK 替身上。IMManager 会预加载 Windows DLL，所以从它之后开始：
    /// 像 IMManager.Init 那样调用 TIMInit（种子由 NATIVETIM_SEED 指定），再登录。
    /// 替身的状态是进程内的静态数据，所以这些用例都在这一个类里依次运行。
    /// </summary>
    public class ImClientTests
    {
        private static readonly string Dir = Directory.CreateTempSubdirectory("im-").FullName;

        private static async Task<IMClient> Start(string user = "t1")
        {
            var seed = Path.Combine(Dir, "seed.json");
            // g1's members come from Range(0, 25): index 0 is t1 and the rest are s1 to s24, 25 in
            // all.
            File.WriteAllText(seed, new
            {
                users = new[] { new { id = "t1", nick = "王老师" } },
                friends = new[] { new[] { "t1", "s1" } },
                groups = new object[]
                {
                    new { id = "g1", name = "一班", owner = "t1", members = Enumerable.Range(0, 25).Select(i => i == 0 ? "t1" : "s" + i) },
                    new { id = "g2", name = "二班", owner = "s2", members = new[] { "s2" } },
                },
            }.JsonSerializeObject());
            Environment.SetEnvironmentVariable("NATIVETIM_SEED", seed);
            Assert.Equal(0, NativeTIm.TIMInit(1400000001, new { log_path = Dir, cfg_path = Dir }.JsonSerializeObject()));
            var client = new IMClient();
            // The signature is "sig-" plus the user id; an empty one is refused later with
            // ErrParam.
            Assert.True(await client.Login(user, "sig-" + user));
            return client;
        }

        private static Message Text(string to, string text) =>
            new Message { ConvId = to, ConvType = TIMConvType.C2C, Elems = new Elem[] { new TextElem { Content = text } } };

        [Fact]
        public async Task Login_LoadsProfile_SecondLoginKicksFirst_LogoutEnds()
        {
            var client = await Start();
            Assert.True(client.IsLogin);
            Assert.Equal("王老师", client.CurrentUserProfile.NickName);
            var (friends, list) = await client.GetFriendList();
            // The only friend is s1, from the seeded pair t1 and s1.
            Assert.Equal("s1", Assert.Single(list).Identifier);

            var kicked = 0;
            client.OtherPlaceLogin += () => kicked++;
            // Logging in again as t1 raises OtherPlaceLogin once, and the client still ends up
            // logged in.
            Assert.True(await client.Login("t1", "sig-t1"));
            Assert.Equal(1, kicked);
            Assert.True(client.IsLogin);

            Assert.True(await client.Logout());
            Assert.False(client.IsLogin);
            Assert.Null(client.CurrentUserProfile);
            // After Logout, calls fail with ErrNotLogin and a null list instead of throwing.
            var (afterLogout, convs) = await client.GetConvList();
            Assert.Equal(TIMResult.ErrNotLogin, afterLogout.Result);
            Assert.Null(convs);
        }

        [Fact]
        public async Task KickedOffline_ThenAnotherUserLogsIn_ProfileIsTheirs()
        {
            var client = await Start();
            var kicked = new TaskCompletionSource();
            client.OtherPlaceLogin += () => kicked.TrySetResult();
            // Calling TIMLogin directly for t1 acts as a login from elsewhere, which must raise
            // the client's event within 5 s.
            Assert.Equal(0, NativeTIm.TIMLogin("t1", "sig-t1", (code, desc, json, ud) => { }, IntPtr.Zero));
            await kicked.Task.WaitAsync(TimeSpan.FromSeconds(5));

            Assert.True(await client.Logout());
            // After the kick, a logout followed by another user's login must switch the profile to
            // s1.
            Assert.True(await client.Login("s1", "sig-s1"));
            Assert.Equal("s1", client.CurrentUserProfile.Identifier);
        }

        [Fact]
        public async Task FailedCalls_EndWithFailedResult()
        {
            var client = await Start();
            var emptySig = await client.Login("t2", "");
            Assert.False(emptySig);
            Assert.Equal(TIMResult.ErrParam, emptySig.Result);

            // Downloading a missing file fails in the error code: Result is still Success, but
            // ErrCode is not ERR_SUCC, and the result reads as false.
            var missing = await client.DownloadUrl(new Uri(Path.Combine(Dir, "none.bin")).AbsoluteUri, Path.Combine(Dir, "x.bin"), null);
            Assert.False(missing);
            Assert.Equal(TIMResult.Success, missing.Result);
            Assert.NotEqual(TIMErrCode.ERR_SUCC, missing.ErrCode);
        }

        [Fact]
        public async Task Messages_StoredPagedListedAndRead_SelfSendIsReceived()
        {
            var client = await Start();
            foreach (var text in new[] { "one", "two", "three" })
            {
                Assert.True(await client.SendMessage(Text("s1", text)));
            }
            var (_, history) = await client.GetMessageList("s1", TIMConvType.C2C, new MsgGetMsgListParam { Count = 10 });
            // History comes newest first.
            Assert.Equal(new[] { "three", "two", "one" }, history.Select(m => m.Elems[0].ToString()));
            // Paging from LastMsg = history[1] ("two") includes that message itself, giving two,
            // one.
            var (_, older) = await client.GetMessageList("s1", TIMConvType.C2C, new MsgGetMsgListParam { Count = 10, LastMsg = history[1] });
            Assert.Equal(new[] { "two", "one" }, older.Select(m => m.Elems[0].ToString()));
            var (_, convs) = await client.GetConvList();
            // For the sender, the one conversation shows "three" as its last message with 0
            // unread.
            Assert.Equal(("three", 0), (Assert.Single(convs).LastMsg.Elems[0].ToString(), convs[0].UnreadNum));

            // Logging the same client in as s1 switches user; the conversation with t1 then holds
            // all 3 messages as unread.
            Assert.True(await client.Login("s1", "sig-s1"));
            (_, convs) = await client.GetConvList();
            var conv = Assert.Single(convs);
            Assert.Equal(("t1", 3, "three"), (conv.Id, conv.UnreadNum, conv.LastMsg.Elems[0].ToString()));
            // Reporting the last message as read brings the unread count to 0.
            Assert.True(await client.MessageReportReaded(conv.Id, conv.Type, conv.LastMsg));
            (_, convs) = await client.GetConvList();
            Assert.Equal(0, convs[0].UnreadNum);

            var received = new TaskCompletionSource<Message>();
            client.ReceiveMessage += m => received.TrySetResult(m);
            // With s1 messaging s1, the sent message also comes back through ReceiveMessage,
            // marked IsFromSelf.
            Assert.True(await client.SendMessage(Text("s1", "note to self")));
            var got = await received.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal(("note to self", "s1", true), (got.Elems[0].ToString(), got.Sender, got.IsFromSelf));
        }

        [Fact]
        public async Task Groups_ListInfoMembersModify_JoinAndQuitRaiseTips()
        {
            var client = await Start();
            var (_, joined) = await client.GetJoinGroupList();
            Assert.Equal(("g1", "一班"), (Assert.Single(joined).GroupId, joined[0].GroupName));
            var members = await new TIMServercs(client).TimGetGroupMemberAsync("g1");
            // All 25 seeded members come back with no repeats.
            Assert.Equal(25, members.Select(m => m.Identifier).Distinct().Count());

            Assert.True(await client.GroupModifyGroupInfo("g1", p => p.GroupName, "一班（新）"));
            var (info, result) = await client.GetGroupInfo("g1");
            // The new name shows in the group details, and the member count stays at 25.
            Assert.Equal(("一班（新）", 25u), (result.DetailInfo.GroupName, result.DetailInfo.MemberNum));

            var tips = new List<GroupTipsElem>();
            client.GroupTipsEvent += tips.Add;
            Assert.True(await client.GroupJoin("g2"));
            // A second join of a group t1 already belongs to returns false.
            Assert.False(await client.GroupJoin("g2"));
            Assert.True(await client.GroupQuit("g2"));
            // Only two tips arrive, Invite then Quit; the failed join raises none.
            Assert.Equal(new[] { TIMGroupTipType.Invite, TIMGroupTipType.Quit }, tips.Select(t => t.TipType));
            Assert.All(tips, t => Assert.Equal(("g2", "t1"), (t.GroupId, t.OpUser)));
        }

        [Fact]
        public async Task FileMessage_UploadsAndDownloadsToTargetWithProgress()
        {
            var client = await Start();
            var source = Path.Combine(Dir, "notes.bin");
            // 150000 bytes of the pattern i mod 256, so a wrong chunk order would show in the
            // comparison.
            var bytes = Enumerable.Range(0, 150_000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(source, bytes);
            var uploads = new List<long>();
            var message = new Message { ConvId = "g1", ConvType = TIMConvType.Group, Elems = new Elem[] { new FileElem { FilePath = source, FileName = "notes.bin" } } };
            var sent = await client.SendMessage(message, p => uploads.Add(p.CurSize));
            Assert.True(sent);
            // The last upload progress equals the full file length.
            Assert.Equal(bytes.Length, uploads.Last());

            // JsonParam holds the sent message as Json, and its FileElem carries what DownloadFile
            // needs.
            var file = (FileElem)sent.JsonParam.JsonDeserializeObject<Message>().Elems[0];
            var target = Path.Combine(Dir, "downloaded.bin");
            var percents = new List<int>();
            Assert.True(await client.DownloadFile(file, target, p => percents.Add(p.GetPercent())));
            Assert.Equal(bytes, File.ReadAllBytes(target));
            // More than one progress report arrives, and the last one is 100 percent.
            Assert.True(percents.Count > 1);
            Assert.Equal(100, percents.Last());
        }
    }
}
