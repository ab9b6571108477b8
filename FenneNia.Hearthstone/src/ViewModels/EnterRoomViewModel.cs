/*
 * Drives the enter-room dialog. JoinRoomCmd sends the typed room id and CreateRoomCmd asks for a
 * new room, both as the AI player type through the enter-room service. Each reply callback reads a
 * response header. On code 200 it moves to the UI dispatcher, raises RequestClose so the window
 * closes, deserializes the room, and broadcasts a RoomModel on the "HsChangeWorkSpace" messenger
 * channel tagged as joined or created. Other codes put the RPC error text into the matching error
 * property, and service exceptions are only logged.
 */
using System;
using System.Windows.Input;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Services;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.Domain;
using FenneNia.NetCore.Utils;
using System.Windows;
using FenneNia.Domain.Entity;

namespace FenneNia.Hearthstone.ViewModels
{
    internal class EnterRoomViewModel : BindableBase, ICloseable
    {
        private readonly IEnterRoomService _enterRoomService;

        private string _roomId;
        private string _joinRoomErrorMsg;
        private string _createRoomErrorMsg;

        public event EventHandler<EventArgs> RequestClose;

        public EnterRoomViewModel()
        {
            _enterRoomService = new EnterRoomService();

            JoinRoomCmd = new RelayCommand(JoinRoomInvoke);
            CreateRoomCmd = new RelayCommand(CreateRoomInvoke);
        }

        /// <summary>
        /// 进入房间命令
        /// </summary>
        public ICommand JoinRoomCmd { get; set; }
        /// <summary>
        /// 创建房间命令
        /// </summary>
        public ICommand CreateRoomCmd { get; set; }


        public string RoomId
        {
            get { return _roomId; }
            set { SetProperty(ref _roomId, value, "RoomId");}
        }

        public string JoinRoomErrorMsg
        {
            get { return _joinRoomErrorMsg; }
            set { SetProperty(ref _joinRoomErrorMsg, value, "JoinRoomErrorMsg"); }
        }

        public string CreateRoomErrorMsg
        {
            get { return _createRoomErrorMsg; }
            set { SetProperty(ref _createRoomErrorMsg, value, "CreateRoomErrorMsg"); }
        }

        private void JoinRoomInvoke()
        {
            // A null or empty id stops here with a prompt and sends no request.
            if (string.IsNullOrEmpty(RoomId))
            {
                JoinRoomErrorMsg = "请输入房间号！";
                return;
            }

            // The second and third arguments are fixed at an empty string and false; only the room
            // id comes from the user.
            _enterRoomService.JoinRoomReq(RoomId,string.Empty, false, EnumPlayerType.AI,ex => ExceptionAction(ex.Message),JoinRoomResp);
           
        }

        /// <summary>
        /// Handles the join reply; the room id is cleared after both the success and the error
        /// branch, so a rejected id must be typed again.
        /// </summary>
        private void JoinRoomResp(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            // A header code of 200 means the room was joined; any other code carries an RpcError
            // body instead.
            if (header.Code == 200)
            {
                //关闭视图
                Application.Current.Dispatcher.Invoke(()=>
                {
                    // Runs inside Dispatcher.Invoke because the reply may arrive off the UI
                    // thread; the close request comes before parsing, so the dialog closes even
                    // when the body holds no room.
                    if (RequestClose != null)
                    {
                        RequestClose(this, EventArgs.Empty);
                    }

                    //创建房间
                    var resp = new RpcRespone<JoinRoomResp>();
                    resp.Deserialize(ref bytes);

                    // A missing body or room ends the handler silently with no workspace change.
                    if (resp.Body == null || resp.Body.Room == null) return;

                    var model = new RoomModel();
                    model.ToRoomModel(resp.Body.Room);
                    // RoomType tells subscribers how the room was entered, distinguishing this
                    // path from CreateRoomResp.
                    model.RoomType = EnumRoomType.JoinRoom;

                    // Subscribers registered under the "HsChangeWorkSpace" token receive the
                    // model.
                    Messenger.Default.Send(model, "HsChangeWorkSpace");
                });
            }
            else
            {
                var errorResp = new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);

                // The error text replaces any earlier join error; the create error is left
                // untouched.
                JoinRoomErrorMsg = errorResp.Body.ErrorMsg;
            }

            //房间号文本框重置
            RoomId = string.Empty;
        }

        private void CreateRoomInvoke()
        {
            // No room id is needed; the reply is handled like a join but plays the match sound and
            // tags the room as created.
            _enterRoomService.CreateRoomReq(false, EnumPlayerType.AI,ex => ExceptionAction(ex.Message),CreateRoomResp);
        }

        private void CreateRoomResp(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                //关闭视图
                Application.Current.Dispatcher.Invoke(()=>
                {
                    if (RequestClose != null)
                    {
                        RequestClose(this, EventArgs.Empty);
                    }

                    //创建房间快速匹配声音
                    AppSounds.Match.Play();

                    //创建房间
                    var resp = new RpcRespone<CreateRoomResp>();
                    resp.Deserialize(ref bytes);

                    // Same silent exit as the join path when the reply lacks a room.
                    if (resp.Body == null || resp.Body.Room == null) return;

                    var model = new RoomModel();
                    model.ToRoomModel(resp.Body.Room);
                    model.RoomType = EnumRoomType.CreateRoom;

                    Messenger.Default.Send(model, "HsChangeWorkSpace");
                });
            }
            else
            {
                var errorResp = new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);

                CreateRoomErrorMsg = errorResp.Body.ErrorMsg;
            }
        }

       /// <summary>
       /// Exceptions only reach the log; neither error property changes, so the user sees nothing.
       /// </summary>
       private void ExceptionAction(string message)
       {
           Loger.ErrorFormat("(Hs) Exception. {0}", message);
       }
    }
}
