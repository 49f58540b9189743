/*
 * Connects a chat view and an input RichTextBox to an IM client and an observable message
 * collection. Messages added to the collection are filtered to the current conversation, turned
 * into display models and queued. A background loop then appends them through
 * ChatViewRichboxHelper, but only while reading is not paused. History is fetched in pages when a
 * conversation opens and when the view is scrolled to the top, and placed above or below the shown
 * blocks by comparing Seq values. Sending shows each element at once as not yet successful, then
 * swaps in the server's reply. Image and file elements are given local paths under
 * userDataSaveDir, along with downloads, thumbnails and a six-day expiry status.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using IMControl.Model;
using IMControl.Util;
using IMControl.MsgElems;
using Common.Log;
using Common.IM;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEnum;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEntity.Group;
using Common.CommonLibrary.Utils;
using Common.IM.Enums;
using Common.IM.Extensions;
using Common.IM.Model;
using Common.CommonLibrary.Extensions;
using IMControl.Helper;
using MicroLecturer.ViewModel.Helper;

namespace IMControl.ViewModes
{
	/// <summary>
	/// Owns a receive loop that is started by the main constructor and runs until Dispose sets
	/// _isExit.
	/// </summary>
	internal class IMUIControlStarter : IDisposable
	{
		/// <summary>
		/// The receive loop starts before the events are hooked, but it stays idle because
		/// isPauseReadMessage starts true and only ChangeConvInfo clears it.
		/// </summary>
		internal IMUIControlStarter(RichTextBox send, RichTextBox view, IMClient connection, ObservableCollection<Message> datasource,
			string savedir, Brush headercolor, Brush contentcolor)
		{
			viewRichTextBox = view;
			senderRichTextBox = send;

			viewMessages = datasource;
			imServercs = connection;
			userDataSaveDir = savedir;
			viewRichboxHelper = new ChatViewRichboxHelper(viewRichTextBox, headercolor, contentcolor);
			CreateRecvieMessageTask();

			RegistEvent();
		}
		/// <summary>
		/// Leaves the controls, client and helper unset and starts no receive loop.
		/// </summary>
		internal IMUIControlStarter()
		{
			//图形设计器
		}

		private void RegistEvent()
		{
			// Only an offset of exactly 0, meaning the view is at its top, leads OnMouseWheel to
			// load history.
			viewRichTextBox.MouseWheel += new MouseWheelEventHandler((sender, eargs) =>
			{
				OnMouseWheel((int)viewRichTextBox.VerticalOffset);
			});

			if(viewMessages != null)
				viewMessages.CollectionChanged += ViewSourceDataCollectionChanged;
		}
		/// <summary>
		/// Switching to a different conversation resets history paging. A null conversation pauses
		/// the receive loop. Otherwise, messages already in the collection are replayed through
		/// AddNewMesg into the queue, or the first page is fetched from the server. The loop is
		/// resumed only at the end, after the queue is filled.
		/// </summary>
		public void ChangeConvInfo(ConvInfo conv, string dir)
		{
			try
			{
				if(conv != currentConvInfo)
				{
					// This is a reference comparison, so passing the same ConvInfo object again
					// keeps the current paging state.
					checkMsgSeq = long.MinValue;
				}
				currentConvInfo = conv;
				if(dir != null)
					userDataSaveDir = dir;
				if(conv == null)
				{
					isPauseReadMessage = true;
					return;
				}
				if(viewMessages.Any())
				{
					foreach(var m in viewMessages)
					{
						AddNewMesg(m);
					}
				}
				else
				{
					senderRichTextBox.Focus();
					FirstGetMsg(conv.LastMsg, conv.UnreadNum);
				}
				isPauseReadMessage = false;
			}
			catch(Exception e)
			{

				ComLogHelper.Error(e);
			}
		}

		public ICommand SendCommand { get; set; } = null;


		//滚轮滚动读取历史消息
		private void OnMouseWheel(int verticalOffset)
		{
			// Debounces history loads. The first scroll to the top fires once after 150 ms,
			// because a period of -1 means no repeat. Any later scroll at the top re-arms the same
			// timer to 500 ms.
			if(verticalOffset == 0)
			{
				if(timer == null)
				{

					// 计时器在线程池上回调，读取历史要回到界面线程
					timer = new Timer(state => viewRichTextBox.Dispatcher.InvokeAsync(() => ReadHistory(state)), null, 150, -1);
				}
				else
				{
					timer.Change(500, -1);
				}
			}
		}

		/// <summary>
		/// Requests the page just older than the first shown block. The first time, checkMsgSeq is
		/// long.MinValue, so 16 messages are asked for. Afterwards the count is the previous oldest
		/// seq minus the current one. For example, 100 - 84 gives 16, and if nothing older arrived,
		/// 100 - 100 gives 0 and the method stops.
		/// </summary>
		private async void ReadHistory(object state)
		{
			if (!(viewRichTextBox.Document.Blocks.FirstBlock is RichTextboxDecoder decoder)) return;
			if (decoder.MessageModel == null)
			{
				return;
			}
			var minv = decoder.MessageModel.IMMessage.Seq;

			// The 999 limit is checked against the bound collection's count, not against the
			// number of shown blocks.
			if(viewMessages.Count > Total_Show_Msg)
			{
				return;
			}
			var msg = decoder.MessageModel.IMMessage.Clone();
			// The anchor is a clone moved one below the oldest shown seq, so the shown message
			// itself is not the starting point.
			msg.Seq -= 1;
			var unread = Get_Msg_Count;
			if(checkMsgSeq != long.MinValue)
			{
				unread = (int)(checkMsgSeq - minv);
			}
			if(unread < 1)
				return;
			// isForward false and firstread false, so the result is not reversed before display.
			await GetMsgsFromTimByLastMsg(msg, unread, false, true, false, 0);
			checkMsgSeq = minv;
		}

		//发送需要转发的消息
		internal void QuickRelay(string content)
		{
			// Wraps the text in a single element and sends it through the normal send-and-show
			// path.
			var itemelem = InputRichboxEncoderHelper.GetTextDecode(content);
			var mssendresult = new IMSendResult();
			mssendresult.ElemDatas = new Elem[] { itemelem };
			SendToIM(mssendresult);
		}

		//新建一条Message,作为发送消息模板
		internal Message CreateASendMessage()
		{
			// Returns null without a conversation or client; SendToIM then stops before showing
			// anything.
			if(currentConvInfo == null || imServercs == null)
			{
				return null;
			}
			try
			{
				var sendmessage = new Message();
				sendmessage.ConvId = currentConvInfo.Id;
				sendmessage.ConvType = currentConvInfo.Type;
				sendmessage.Platform = TIMPlatform.Windows;
				if(imServercs.GetUserId() != null)
					sendmessage.Sender = imServercs.GetUserId();
				sendmessage.IsFromSelf = true;
				sendmessage.SenderProfile = imServercs.CurrentUserProfile;
				return sendmessage;
			}
			catch(NullReferenceException e)
			{
				ComLogHelper.Error("#197#IMControl#", e);
				return null;

			}

		}

		/// <summary>
		/// Returns null for messages with no elements or with a Custom or Unknown first element,
		/// and callers skip null. Group tips become notice messages whose text holds the date,
		/// nicknames and group name. Tip types other than Invite and Kick leave the text null.
		/// </summary>
		protected IMMessageModel CreateAShowMessage(Message message, bool ok)
		{
			if(message == null) return null;
			var showmessage = new IMMessageModel();

			//非IMControl支持的消息类型直接过滤掉
			var msgelem = message.Elems.FirstOrDefault();
			if(msgelem == null) return null;
			var itemtype = msgelem.Type;
			if(itemtype == TIMElemType.Custom || itemtype == TIMElemType.Unknown)
			{
				return null;
			}
			if(itemtype == TIMElemType.GroupTips)
			{
				showmessage.MsgType = (int)IMMessageType.MSG_TYPE_NOTICE;
				string tempstr = null;
				// 重新构建消息，组装用户名、班级名
				var tipElem = msgelem as GroupTipsElem;
				var userCol = tipElem.ChangedUserInfos.Select(c => c.NickName);
				if(userCol == null) return null;
				var usersStr = string.Join(",", userCol);
				// A tip with no nickname, or only empty ones, is logged and dropped.
				if(string.IsNullOrEmpty(usersStr))
				{
					ComLogHelper.WARN(GetType(), "#193# ignore msg,because no username..." + message.ToString());
					return null;
				}
				var mdate = DateTimeUtil.TimeStampToString(message.ServerTime);
				if(tipElem.TipType == TIMGroupTipType.Invite)
				{
					// 用户入群提示
					tempstr = mdate + "  " + "“" + usersStr + "”已被加入【“" + tipElem.GroupName + "”】班级群。";
				}
				else if(tipElem.TipType == TIMGroupTipType.Kick)
				{
					// 用户被踢
					tempstr = mdate + "  " + "“" + usersStr + "”已被移出【“" + tipElem.GroupName + "”】班级群。";
				}
				// Overwrites Elems on the caller's own Message object, so the rewritten text stays
				// on that object.
				message.Elems = new Elem[] { new TextElem { Content = tempstr } };
			}
			showmessage.IMMessage = message;
			showmessage.IsSuccess = ok;
			return showmessage;
		}

		/// <summary>
		/// For messages that share one Seq, a file with a non-empty FilePath or an image with a
		/// non-empty OrigPath is picked first. A file or image without a local path is skipped. The
		/// first message of any other type wins straight away. If every message is skipped, the
		/// first message of the group is used.
		/// </summary>
		protected IMMessageModel CreateAShowMessage(IEnumerable<Message> lstmsgs, bool ok)
		{
			Message vmssage = null;
			// 首先找到、定位file或者image
			vmssage = lstmsgs.FirstOrDefault();

			if(lstmsgs.Count() > 1)
			{
				Elem elem = null;
				foreach(var amsg in lstmsgs)
				{
					elem = amsg.Elems.FirstOrDefault();
					var fileElem = elem as FileElem;
					if(fileElem != null)
					{
						if(string.IsNullOrEmpty(fileElem.FilePath))
							continue;
						vmssage = amsg;
						break;
					}
					var imageElem = elem as ImageElem;
					if(imageElem != null)
					{
						if(string.IsNullOrEmpty(imageElem.OrigPath))
							continue;
						vmssage = amsg;
						break;
					}
					vmssage = amsg;
					break;

				}
			}
			return CreateAShowMessage(vmssage, ok);
		}


		//发送各种消息并显示
		public async void SendToIM(IMSendResult senditm)
		{
			// Local seq guess: the last block's seq plus 1, or the first block's seq plus 16 if
			// the last block has no message. With no decoder blocks it starts at 1. For example,
			// if the last block has seq 40, a two-element send gets 41 and 42.
			if(currentConvInfo == null) return;
			// One id goes into CustomStr for every element of this send, tying the separate
			// messages together.
			string taskid = Guid.NewGuid().ToString();
			Message mssesage = null;
			long seq = 1;
			var block = viewRichTextBox.Document.Blocks.LastBlock as RichTextboxDecoder;
			if(block != null)
			{
				if(block.MessageModel == null || block.MessageModel.IMMessage == null)
				{
					var firstdecoder = viewRichTextBox.Document.Blocks.FirstBlock as RichTextboxDecoder;
					if(firstdecoder?.MessageModel != null)
						seq = firstdecoder.MessageModel.IMMessage.Seq + Get_Msg_Count;
				}
				else
					seq = block.MessageModel.IMMessage.Seq + 1;
			}
			IMMessageModel modelMsg = null;
			long servertime = DateTimeUtil.DateTimeToLongTimeStamp(DateTime.Now) / 1000;
			foreach(var item in senditm.ElemDatas)
			{
				if(item == null) continue;
				mssesage = CreateASendMessage();
				if(mssesage == null) return;
				mssesage.Elems = new Elem[] { item };
				mssesage.Seq = seq++;
				mssesage.CustomStr = taskid;
				mssesage.ServerTime = servertime;
				modelMsg = CreateAShowMessage(mssesage, false);
				// Shown before the send is awaited; IsSuccess stays false until
				// SendMessageToTencent sets it.
				PrepareMessageWhenSend(modelMsg, item.Type);
				//添加到显示控件
				viewRichboxHelper.AppendOneChatMessage(modelMsg);
				//发送到腾讯
				var res = await SendMessageToTencent(mssesage, modelMsg, item.Type);
				// On failure, the remaining elements are neither shown nor sent, and a system
				// notice is appended instead.
				if(res == false)
				{
					CreateSysMessage("当前正处于离线状态中，请登录后重试。");
					break;
				}
			}
		}

		//在发送时设置图片文件的缩略图，FileInfo等
		private void PrepareMessageWhenSend(IMMessageModel senditm, TIMElemType itmtype)
		{
			// Marks image and file models as sending and records the local source path so the view
			// can show progress. This expects FileInfoModel to be non-null for these types.
			if(itmtype == TIMElemType.Image || itmtype == TIMElemType.File)
			{
				senditm.FileTaskId = Guid.NewGuid().ToString();
				senditm.FileInfoModel.Tag = FileStatusTag.Send;
				senditm.FileInfoModel.IsFileTransfering = true;
				senditm.FileInfoModel.TransferStatus = FileTransferStatus.FileSending;
				var firstelem = senditm.IMMessage.Elems.FirstOrDefault();
				var fileElem = firstelem as FileElem;
				if(fileElem != null)
				{
					senditm.FileInfoModel.FilePath = fileElem.FilePath;
					return;
				}
				var imageElem = firstelem as ImageElem;
				if(imageElem != null)
				{
					senditm.FileInfoModel.FilePath = imageElem.OrigPath;
				}
			}
		}

		/// <summary>
		/// The progress callback updates the model's transfer fields. On success, the model's
		/// IMMessage is replaced by the server's JSON reply, and a sent image is downloaded into
		/// the conversation's image folder under its LargeId. IsSuccess comes from the result's
		/// bool conversion, and the return value comes from ErrCode.
		/// </summary>
		private async Task<bool> SendMessageToTencent(Message amsg, IMMessageModel iMMessage, TIMElemType itmtype)
		{
			ComLogHelper.Debug(GetType(), "#240-1#send msg pre#msg=" + amsg.ToString());
			var ret = await imServercs.SendMessage(amsg, (processInfo) =>
			{
				if(iMMessage.FileInfoModel != null)
				{
					iMMessage.FileInfoModel.TransferProgress = processInfo.GetPercent();
					iMMessage.FileInfoModel.CurSize = processInfo.CurSize;
				}
			});
			ComLogHelper.Debug(GetType(), $"#240-2#send msg# code={ret.ErrCode},desc={ret.ErrDesc},msg={amsg.ToString()}");
			bool res = ret;
			if(res)
			{
				var msg = ret.JsonParam.JsonDeserializeObject<Message>();
				iMMessage.IMMessage = msg;
				if(iMMessage.FileInfoModel != null && iMMessage.FileInfoModel is IMImageInfoModel)
				{
					var dir = GetFileSaveDir(IMSaveDataType.Image, amsg.ConvId);

					var largeElem = msg.Elems.FirstOrDefault() as ImageElem;
					dir += largeElem.LargeId;
					DownLoadImage(iMMessage, dir);
				}
				ImageAndFileAction(iMMessage);
			}
			else
			{
				if(iMMessage.FileInfoModel != null)
					iMMessage.FileInfoModel.TransferStatus = FileTransferStatus.SendFailed;
			}
			iMMessage.IsSuccess = res;
			return (ret.ErrCode == TIMErrCode.ERR_SUCC);
		}

		//获取消息
		protected async Task<bool> GetMsgsFromTimByLastMsg(Message lastmsg, int unread = 5, bool isForward = true, bool isRemble = true, bool firstread = false, long lastseq = 0)
		{
			var param = new MsgGetMsgListParam();
			param.IsRemble = isRemble;
			param.IsForward = isForward;
			if(unread < 1)
			{
				param.LastMsg = null;
				param.Count = Get_Msg_Count;
			}
			else
			{
				if(lastmsg != null)
				{
					var newvmsg = new Message();
					newvmsg.ConvId = lastmsg.ConvId;
					newvmsg.ConvType = lastmsg.ConvType;
					newvmsg.ServerTime = lastmsg.ServerTime;
					newvmsg.UniqueId = lastmsg.UniqueId;
					newvmsg.Sender = lastmsg.Sender;
					newvmsg.Platform = lastmsg.Platform;
					newvmsg.Rand = lastmsg.Rand;
					newvmsg.Priority = lastmsg.Priority;
					newvmsg.OffliePushConfig = lastmsg.OffliePushConfig;
					newvmsg.Seq = lastmsg.Seq;
					param.LastMsg = newvmsg;
				}

				param.Count = unread;
			}
			return await GetMsgsFromTim(param, firstread, lastseq);
		}

		/// <summary>
		/// Six days in seconds: 6 * 86400 = 518400.
		/// </summary>
		private static readonly long TimeGap = 6 * 24 * 60 * 60;

		/// <summary>
		/// True when the message's ServerTime is more than six days before now; expired images and
		/// files are then marked FileOverDate.
		/// </summary>
		private bool IsServerTimeExpired(long servertime)
		{
			var newdate = DateTimeUtil.DateTimeToTimeStamp(DateTime.Now);
			long tgap = newdate - servertime;
			return tgap > TimeGap;
		}

		/// <summary>
		/// Ignores system conversations and other conversations. The user's own messages sent from
		/// Windows are not queued, because SendToIM already showed them, but they are still
		/// reported as read.
		/// </summary>
		private void AddNewMesg(Message msg)
		{
			if(msg.ConvType == TIMConvType.System || currentConvInfo == null) return;
			if(currentConvInfo.Id == msg.ConvId)
			{
				var vmssage = CreateAShowMessage(msg, true);
				if(vmssage == null) return;
				if(!(msg.IsFromSelf && msg.Platform == TIMPlatform.Windows))
				{
					queueMessage.Enqueue(vmssage);
				}
				lastInvalidMsg = msg;
				MessageReportReaded(msg);
			}
		}

		public async void ReadLastMessageToView()
		{
			if(currentConvInfo == null) return;
			await GetMsgsFromTimByLastMsg(currentConvInfo.LastMsg, currentConvInfo.UnreadNum);
			MessageReportReaded(currentConvInfo.LastMsg);
		}
		/// <summary>
		/// Fetches the newest 16 messages without an anchor and reversed for display. It passes
		/// ReadedSeq to the helper when the conversation has a last message, and otherwise 0. A
		/// read report is sent only when there were unread messages.
		/// </summary>
		protected async void FirstGetMsg(Message lastmsg, int unreadcount)
		{
			if(currentConvInfo == null) return;
			var lastseq = currentConvInfo.LastMsg != null ? currentConvInfo.ReadedSeq : 0;
			await GetMsgsFromTimByLastMsg(null, Get_Msg_Count, false, true, true, lastseq);
			if(unreadcount > 0)
			{
				MessageReportReaded(lastmsg);
			}

		}
		/// <summary>
		/// A null param means 3 messages, backward. isAppend is true when the first fetched seq is
		/// above the last block's seq, or when no decoder block exists. For example, a last block
		/// at 50 and a first fetched seq of 35 means older history, which is not appended. Returns
		/// true whenever any message came back, even if none were shown.
		/// </summary>
		private async Task<bool> GetMsgsFromTim(MsgGetMsgListParam param = null, bool isfirstread = false, long lastseq = 0)
		{
			if(param == null)
			{
				param = new MsgGetMsgListParam();
				param.Count = 3;
				param.IsRemble = true;
				param.IsForward = false;
			}
			bool isok = false;

			var (ret, lstmsgs) = await imServercs.GetMessageList(currentConvInfo.Id, currentConvInfo.Type, param);
			if(lstmsgs != null && lstmsgs.Any())
			{
				isok = true;
				var msgs = new List<Message>(lstmsgs);
				if(isfirstread == true)
				{

					msgs.Reverse();
				}
				var msggroups = msgs.GroupBy(c => c.Seq);
				var first = msgs.FirstOrDefault();
				long firstseq = first == null ? -1 : first.Seq;
				var lastblock = viewRichTextBox.Document.Blocks.LastBlock as RichTextboxDecoder;
				Message lastMsgInTextBox = null;
				bool isAppend = true;
				if(lastblock != null)
				{
					lastMsgInTextBox = lastblock.MessageModel?.IMMessage;
					if(lastMsgInTextBox == null)
						isAppend = false;
					else
						isAppend = firstseq > lastMsgInTextBox.Seq;
				}
				IMMessageModel model;
				//显示消息
				var models = new List<IMMessageModel>();
				foreach(var gmsg in msggroups)
				{
					var lstmsg = gmsg.ToList();
					// Only groups whose first message has exactly one element are shown.
					if(lstmsg.FirstOrDefault().Elems.Length != 1) continue;
					model = CreateAShowMessage(lstmsg, true);
					if(model != null)
					{
						ImageAndFileAction(model);
						models.Add(model);
					}
				}

				await viewRichboxHelper.AppendMulitChatMessage(models, isAppend, lastseq);
			}
			return isok;
		}

		public void CreateSysMessage(string str)
		{
			viewRichboxHelper.AppendTempMsg(str);
		}

		/// <summary>
		/// Skipped when there is no message or no current conversation.
		/// </summary>
		protected void MessageReportReaded(Message lastmsg)
		{
			if(lastmsg == null || currentConvInfo == null) return;
			imServercs.MessageReportReaded(currentConvInfo.Id, currentConvInfo.Type, lastmsg);
		}
		/// <summary>
		/// Builds the path from FileName, or from LargeId when FileName is null. For an expired
		/// image, a placeholder is used instead. It is copied once from the embedded resource to
		/// images\downloadError.png and cached in the static ImageInvalidPath. The large image is
		/// downloaded if missing and then opened.
		/// </summary>
		private async void OpenImage(IMMessageModel vmodel)
		{
			var imageElem = vmodel.IMMessage.Elems.FirstOrDefault() as ImageElem;
			var fileName = vmodel.FileInfoModel.FileName ?? imageElem.LargeId;
			var dir = GetFileSaveDir(IMSaveDataType.Image, vmodel.IMMessage.ConvId);
			dir = dir + fileName;
			if(IsServerTimeExpired(vmodel.IMMessage.ServerTime))
			{
				//标记下载无效的图片
				var downErrorDir = userDataSaveDir + "images\\downloadError.png";
				if(File.Exists(downErrorDir))
				{
					ImageInvalidPath = downErrorDir;
				}
				if(ImageInvalidPath == null)
				{
					//图片地址获取
					var downErrorUrl = "pack://application:,,,/IMControl;Component/Themes/Images/msg/downloadError.png";

					var bitmap = Common.CustomControls.WPFGif.ImageConvert.BitmapSourceToBitmap(downErrorUrl);
					bitmap?.Save(downErrorDir);
					ImageInvalidPath = downErrorDir;
				}
				dir = ImageInvalidPath;
			}
			if(!File.Exists(dir))
			{
				var isok = await DownLoadNormalImage(imageElem.LargeUrl, dir);
				if(isok == false)
				{
					ComLogHelper.Error("#双击打开图片失败#msg=" + vmodel.IMMessage.ToString());
					return;
				}
			}
			ProcessOpenImage(dir);
		}

		/// <summary>
		/// saveLocation 1 stores under the conversation's image folder; any other value uses the
		/// system temp folder. An existing file is opened without downloading.
		/// </summary>
		private async void OpenImages(string convid, string fid, string downloadurl, int saveLocation = 1)
		{
			try
			{
				string tempFilePath = string.Empty;
				if(saveLocation == 1)
				{
					tempFilePath = userDataSaveDir + "\\images\\" + convid + "\\" + fid;
				}
				else
				{
					var tempPath = Path.GetTempPath();
					tempFilePath = tempPath + "\\" + fid;
				}

				if(File.Exists(tempFilePath) == false)
				{
					var watch = new Stopwatch();
					watch.Start();
					ComLogHelper.Info(GetType(), "#438#download large img....1..#id=" + fid + ",url=" + downloadurl);
					// 建好会话的图片目录，大图下载到打开的路径
					GetFileSaveDir(IMSaveDataType.Image, convid);
					var res = await DownLoadNormalImage(downloadurl, tempFilePath);
					ComLogHelper.Info(GetType(), $"#438#download large img...2..#id={fid},size={downloadurl},耗时(ms)={watch.ElapsedMilliseconds}#");
					watch.Stop();
					if(res == false) return;
				}
				ProcessOpenImage(tempFilePath);
			}
			catch(Exception e)
			{
				ComLogHelper.Info(GetType(), "#438#OpenImages error#id=" + fid + "#", e);
			}
		}

		private async void ProcessOpenImage(string imgpath)
		{
			try
			{
				// UseShellExecute opens the image with its associated application; Close releases
				// the handle without waiting.
				Process pcs = new Process();
				pcs.StartInfo.FileName = imgpath;
				pcs.StartInfo.UseShellExecute = true;
				pcs.StartInfo.CreateNoWindow = true;
				pcs.Start();
				pcs.Close();
			}
			catch(Exception e)
			{
				ComLogHelper.Error("#781#openImage error#", e);
			}
		}

		private async void ProcessOpenImageInViewer(string imgpath)
		{
			try
			{
				Process pcs = new Process();
				pcs.StartInfo.FileName = imgpath;
				pcs.StartInfo.Arguments = "rundl132.exe C://WINDOWS//system32//shimgvw.dll";
				pcs.StartInfo.UseShellExecute = true;
				pcs.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
				pcs.Start();
				pcs.Close();
			}
			catch(Exception e)
			{
				ComLogHelper.Error("#781#openImage error#", e);
			}
		}

		private async Task<bool> DownLoadThumbImage(ImageElem elem, string savepath = null)
		{
			// Defaults to the thumbnail folder plus ThumbId; an existing file returns true without
			// a download.
			if(savepath == null)
			{
				savepath = GetFileSaveDir(IMSaveDataType.Thumb);
				savepath += elem.ThumbId;
			}
			if(File.Exists(savepath) == true)
			{
				return true;
			}
			var watch = new Stopwatch();
			watch.Start();

			ComLogHelper.Info(GetType(), $"#438#download thumb img...start.1..#id={elem.ThumbId}, path={elem.ThumbUrl}#");
			var runRet = await imServercs.DownloadUrl(elem.ThumbUrl, savepath, (progressinfo) =>
			{
				if(progressinfo.GetPercent() > 99)
					Task.FromResult(true);
			});
			watch.Stop();

			if(runRet.ErrCode == Common.IM.TIMEnum.TIMErrCode.ERR_SUCC)
			{
				ComLogHelper.Info(GetType(), $"#438#download thumb img...end.2..#id={elem.ThumbId},size={elem.ThumbPicSize},耗时(ms)={watch.ElapsedMilliseconds}#");
				return true;
			}
			return false;
		}

		private async Task<bool> DownLoadNormalImage(string downloadurl, string savepath)
		{
			// An existing file counts as success without a download.
			if(System.IO.File.Exists(savepath) == true)
			{
				return true;
			}
			var watch = new Stopwatch();
			watch.Start();


			var runRet = await imServercs.DownloadUrl(downloadurl, savepath, (progressinfo) => { });
			watch.Stop();

			if(runRet.ErrCode == TIMErrCode.ERR_SUCC)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// If the file exists and the user cancels the overwrite prompt, the status becomes
		/// FileOpen and the local file is kept. The download result is only logged; progress is
		/// written to FileInfoModel through the callback.
		/// </summary>
		private async void DownLoadFile(IMMessageModel vmodel, string savepath)
		{
			if(File.Exists(savepath) == true && MessageBox.Show("文件已经存在,是否覆盖？", "下载提示", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
			{
				vmodel.FileInfoModel.TransferStatus = FileTransferStatus.FileOpen;
				return;
			}
			var elem = vmodel.IMMessage.Elems.FirstOrDefault() as FileElem;
			ComLogHelper.Debug(GetType(), $"download file.start...name={elem.FileName},size={elem.FileSize},fid={elem.FileId},url={elem.Url}");
			//使用触发器属性改变自动刷新progressbar
			var ret = await imServercs.DownloadFile(elem, savepath, (progressinfo) =>
			{
				vmodel.FileInfoModel.TotalSize = progressinfo.TotalSize;
				vmodel.FileInfoModel.CurSize = progressinfo.CurSize;
				vmodel.FileInfoModel.TransferProgress = progressinfo.GetPercent();
			});
			ComLogHelper.Info(GetType(), $"download file..408-2...name={elem.FileName},size={elem.FileSize},fid={elem.FileId},res code={ret.ErrCode},desc={ret.ErrDesc},ok={(bool)ret}");
		}

		//返回值后 需要添加名称/xxrequire
		internal string GetFileSaveDir(IMSaveDataType type, string convid = null)
		{
			var prefix = type == IMSaveDataType.Image ? userDataSaveDir + "images\\" :
				type == IMSaveDataType.Thumb ? userDataSaveDir + "images\\thumbimgs\\" :
				type == IMSaveDataType.Files ? userDataSaveDir + "files\\" :
				type == IMSaveDataType.Header ? userDataSaveDir + "headers\\" :
				"";
			var path = prefix;
			if(convid != null)
			{
				path = path + convid + "\\";
			}
			if(!Directory.Exists(path))
			{
				IoHelper.CreateDirectory(path);
			}
			return path;
		}
		private void ViewSourceDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(viewRichboxHelper == null) return;
			// Add routes each Message to AddNewMesg. Reset clears both the input box and the view.
			// Other actions are ignored.
			switch(e.Action)
			{
			case NotifyCollectionChangedAction.Add:
				foreach(var item in e.NewItems)
				{
					var msg = item as Message;
					if(msg != null)
					{
						AddNewMesg(msg);
					}

				}

				break;
			case NotifyCollectionChangedAction.Reset:
				senderRichTextBox.Document.Blocks.Clear();
				viewRichboxHelper.ClearAll();

				break;
			}
		}

		public void Dispose()
		{
			// The loop sees this flag on its next pass, which comes within about 50 ms.
			_isExit = true;
			if(viewMessages != null)
				viewMessages.CollectionChanged -= ViewSourceDataCollectionChanged;
			timer?.Dispose();
		}
		/// <summary>
		/// Runs on a thread-pool task, not the dispatcher. It polls every 50 ms while paused or
		/// empty and waits 5 ms after each append, so ImageAndFileAction and AppendOneChatMessage
		/// run on this thread.
		/// </summary>
		private void CreateRecvieMessageTask()
		{
			//接收处理队列线程
			var reciveMessagTask = new Task(() =>
			{
				IMMessageModel model = null;
				while(true)
				{
					if(_isExit)
					{
						return;
					}
					if(isPauseReadMessage)
					{
						Thread.Sleep(50);
						continue;
					}
					if(queueMessage.TryDequeue(out model))
					{
						ImageAndFileAction(model);
						viewRichboxHelper.AppendOneChatMessage(model);
						Thread.Sleep(5);
					}
					else
					{
						Thread.Sleep(50);
					}
				}
			});
			reciveMessagTask.Start();
		}

		//下载缩略图和原图
		//下载文件
		private void ImageAndFileAction(IMMessageModel model)
		{
			if(model.IMMessage.Elems?.Length >= 1 && currentConvInfo != null)
			{
				var firstelem = model.IMMessage.Elems.FirstOrDefault();
				string realSavePath;

				//图片消息的下载按钮动作在callback中处理,双击打开图片在view中处理
				var imgelem = firstelem as ImageElem;
				if(imgelem != null)
				{
					model.FileTaskId = imgelem.LargeId;
					model.OpenImagesAction = OpenImage;
					realSavePath = GetFileSaveDir(IMSaveDataType.Image, model.IMMessage.ConvId);
					realSavePath += imgelem.LargeId;
					if(!File.Exists(realSavePath))
					{
						if(IsServerTimeExpired(model.IMMessage.ServerTime))
						{
							model.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
						}
						else
						{
							model.FileInfoModel.IsFileTransfering = true;
							DownLoadImage(model, realSavePath);
						}
					}
					else
					{
						//如果原图片存在，并且缩略图是无效的，就防止过小并修改图片信息
						var wantedImgPath = GetImagePath(imgelem, realSavePath);
						if(wantedImgPath == null)
						{
							model.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
							ComLogHelper.Debug("#109#图片可能已被清理# path=" + realSavePath);
						}
						else
						{
							model.FileInfoModel.FilePath = wantedImgPath;
							model.FileInfoModel.Tag = FileStatusTag.Show;
						}
					}
					model.FileInfoModel.IsFileTransfering = false;
					return;
				}
				//文件消息
				var fileElem = firstelem as FileElem;
				// Prefers an existing FilePath; otherwise the conversation's files folder plus the
				// sanitized name. The status becomes FileOpen if the file exists, FileReceive if
				// it is missing but has a URL and is within six days, and FileOverDate in every
				// other case.
				if(fileElem != null)
				{
					model.FileTaskId = fileElem.FileId;
					model.DownloadAction = DownLoadFile;
					if(!string.IsNullOrEmpty(fileElem.FilePath) && System.IO.File.Exists(fileElem.FilePath))
					{
						realSavePath = fileElem.FilePath;
					}
					else
					{
						//默认本地地址是ConvId+名称
						realSavePath = GetFileSaveDir(IMSaveDataType.Files, currentConvInfo.Id);
						realSavePath += GetLocalFileName(fileElem.FileName);
					}
					model.FileInfoModel.FilePath = realSavePath;
					//本地文件已存在
					bool isFileExist = File.Exists(realSavePath);

					if(isFileExist == false && string.IsNullOrEmpty(fileElem.Url) == false)
					{
						if(IsServerTimeExpired(model.IMMessage.ServerTime))
						{
							model.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
						}
						else
						{
							//需要下载
							model.FileInfoModel.TransferStatus = FileTransferStatus.FileReceive;
						}
						return;
					}
					if(isFileExist == true)
					{
						model.FileInfoModel.TransferStatus = FileTransferStatus.FileOpen;
					}
					else
					{
						model.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
					}
				}
			}
		}
		/// <summary>
		/// Downloads the large image if it is missing and waits a further 50 ms. On success it
		/// shows the thumbnail or large path from GetImagePath; on a failed download or a missing
		/// file it sets FileOverDate.
		/// </summary>
		private async void DownLoadImage(IMMessageModel vmodel, string savepath)
		{
			var elem = vmodel.IMMessage.Elems.FirstOrDefault() as ImageElem;
			bool bIsOk = false;
			if(File.Exists(savepath))
			{
				bIsOk = true;
			}
			else
			{
				var res = await imServercs.DownloadUrl(elem.LargeUrl, savepath, (progressinfo) => { });
				await Task.Delay(50);
				bIsOk = res;
				ComLogHelper.Info(GetType(), $"#438-1#download img...end.2..#id={elem.LargeId} , code={res.ErrCode},desc={res.ErrDesc},downloadok={bIsOk}#");
			}
			vmodel.FileInfoModel.IsFileTransfering = false;
			if(bIsOk == true)
			{

				var realimgPath = GetImagePath(elem, savepath);
				if(realimgPath == null)
				{
					vmodel.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
					ComLogHelper.Debug("#109-2#图片可能已被清理# path=" + savepath);
				}
				else
				{
					vmodel.FileInfoModel.FileId = elem.LargeId;
					vmodel.FileInfoModel.FilePath = realimgPath;
					vmodel.FileInfoModel.Tag = FileStatusTag.Show;
				}
			}
			else
				vmodel.FileInfoModel.TransferStatus = FileTransferStatus.FileOverDate;
		}

		//将消息中的文件名转换为保存目录下的单个文件名
		private static string GetLocalFileName(string name)
		{
			if(string.IsNullOrEmpty(name)) return name;
			var invalid = Path.GetInvalidFileNameChars();
			var local = new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
			if(local.Trim('.', ' ').Length == 0)
				local = local.Replace('.', '_');
			return local;
		}

		//根据大图路径生成Thumb
		private string GetImagePath(ImageElem elem, string largimgPath)
		{
			if(!File.Exists(largimgPath)) return null;
			if(elem.LargeId.ToLower().EndsWith(".gif"))
			{
				return largimgPath;
			}
			else
			{
				if(elem.LargePicWidth != elem.ThumbPicWidth)
				{
					//如果缩略图大于原图，就需要生成以创建一张新的较小缩略图
					var thumimgId = elem.LargeId;
					var thumimgPath = GetFileSaveDir(IMSaveDataType.Thumb, null) + thumimgId;
					if(File.Exists(thumimgPath)) return thumimgPath;
					var retimg = FileIOHelper.CreateSmallImage(largimgPath, thumimgPath,
						elem.ThumbPicWidth, elem.ThumbPicHeight);
					if(!retimg)
						return largimgPath;
					else
						return thumimgPath;
				}
				return largimgPath;
			}

		}


		private bool _isExit;
		private string userDataSaveDir;
		private readonly ObservableCollection<Message> viewMessages;
		private RichTextBox viewRichTextBox;
		private ChatViewRichboxHelper viewRichboxHelper;
		private RichTextBox senderRichTextBox;
		private ConcurrentQueue<IMMessageModel> queueMessage = new ConcurrentQueue<IMMessageModel>();
		protected ConvInfo currentConvInfo;
		protected TIMConvType tIMConvType;
		/// <summary>
		/// Starts true so the receive loop waits until ChangeConvInfo sets a conversation.
		/// </summary>
		private bool isPauseReadMessage = true;

		protected IMClient imServercs;
		/// <summary>
		/// Default page size for history requests, and the seq step used when the last block has no
		/// message.
		/// </summary>
		private const int Get_Msg_Count = 16;
		private const uint Total_Show_Msg = 999; //总共显示的消息条数
		private Timer timer;
		private Message lastInvalidMsg;

		/// <summary>
		/// The oldest seq seen at the previous history load; long.MinValue means no load yet for
		/// this conversation.
		/// </summary>
		private long checkMsgSeq = long.MinValue;

		/// <summary>
		/// Static, so the placeholder path is shared by all instances once it is set.
		/// </summary>
		private static string ImageInvalidPath = null;
	}
}
