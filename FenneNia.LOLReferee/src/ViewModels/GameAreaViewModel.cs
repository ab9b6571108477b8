/*
 * Drives a view where the user loads the game's regions, binds a role name in a chosen region to
 * their account, and marks one binding as the default. The constructor starts two GameService
 * requests, and their byte-array replies come back to the RespAction handlers. Each handler reads
 * a response header, branches on code 200, and deserializes either the typed body or an RpcError.
 * Failures are reported through ResDescription and the log, while changes to the bound collections
 * go through the application dispatcher. Setting a default relies on TemporaryId, which
 * SetDefaultInvoke stores before sending so the reply handler knows which binding the reply
 * concerns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.TCP;
using FenneNia.LOLReferee.Models;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOLReferee.ViewModels
{
    public class GameAreaViewModel : BindableBase
    {
        /// <summary>
        /// The commands are created before the requests are sent. The two requests are independent,
        /// and nothing here orders their replies, which fill AreasList and MyAreasList whenever
        /// they arrive.
        /// </summary>
        public GameAreaViewModel()
        {
            SetDefaultCmd = new RelayCommand<object>(SetDefaultInvoke);
            AddAreaCmd = new RelayCommand(AddAreaInvoke);
            // 加载大区列表与我绑定的大区
            GetAreasListRequest();
            GetMyAreasListRequest();
        }

        public ICommand SetDefaultCmd { get; set; }
        public ICommand AddAreaCmd { get; set; }
        /// <summary>
        /// Holds, as text, the id last passed to SetDefaultInvoke; the reply handler parses it
        /// back, so a second click before the first reply arrives replaces it.
        /// </summary>
        public string TemporaryId { get; set; }

        /// <summary>
        /// This is the single status line shown to the user: validation text, server error messages
        /// and exception messages all overwrite it, and each user action clears it first.
        /// </summary>
        private string _resDescription = string.Empty;
        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value); }
        }

        #region 我的大区相关

        private string _myName;
        public string MyName
        {
            get { return _myName; }
            set { SetProperty(ref _myName, value); }
        }

        /// <summary>
        /// This has no change notification; it is read when a binding is sent and read again when
        /// that binding's reply arrives.
        /// </summary>
        public AreaModel SelectedAreaItem { get; set; }

        private AreaModel _myDefaultArea;
        public AreaModel MyDefaultArea
        {
            // Whenever the backing field is null, the getter creates and caches a placeholder that
            // asks the user to set a default, so the view always has an object to bind to.
            get { return _myDefaultArea ?? (_myDefaultArea = new AreaModel()
            {
                GameNickName = "请设置默认大区",
                AreaName = "XXXXX"
            });
            }
            set { SetProperty(ref _myDefaultArea, value); }
        }

        /// <summary>
        /// This is the index the view scrolls to; it is set to the last item after a successful
        /// binding.
        /// </summary>
        private int _scrollIndex;
        public int ScrollIndex
        {
            get { return _scrollIndex; }
            set { SetProperty(ref _scrollIndex, value); }
        }

        private ObservableCollection<AreaModel> _myAreasList = null;
        public ObservableCollection<AreaModel> MyAreasList
        {
            get { return _myAreasList ?? (_myAreasList = new ObservableCollection<AreaModel>()); }
        }
        #endregion 

        private ObservableCollection<AreaModel> _areasList = null;
        public ObservableCollection<AreaModel> AreasList
        {
            get { return _areasList ?? (_areasList = new ObservableCollection<AreaModel>()); }
        }

        /// <summary>
        /// 获取大区列表
        /// </summary>
        private void GetAreasListRequest()
        {
            // The try block only catches exceptions thrown while issuing the request; errors
            // reported later go through the first callback instead.
            try
            {
                GameService.GetAreasList(ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, GetAreasListRespAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
            }
        }

        /// <summary>
        /// 我绑定的大区
        /// </summary>
        private void GetMyAreasListRequest()
        {
            try
            {
                const EnumGameType gameType = EnumGameType.LOL;
                GameService.GetMyAreasList(gameType, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, GetMyAreasListRespAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
            }
        }

        private void GetAreasListRespAction(byte[] bytes)
        {
            // An 18-byte slice starting at offset 4 is read as the header, and only its Code
            // decides which packet type the whole buffer is deserialized as.
            var headerBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffer);

            switch (header.Code)
            {
                // Code 200 means the body holds the region list; any other code means the body is
                // an RpcError whose message is shown and logged.
                case 200:
                    {
                        //解析完整包里的数据
                        var packet = new RpcRespone<GetRegionListArgsResp>();
                        packet.Deserialize(ref bytes);
                        GetAreaList(packet.Body.RegionList);
                        break;
                    }
                default:
                    {
                        var packet = new RpcRespone<RpcError>();
                        packet.Deserialize(ref bytes);
                        ResDescription = packet.Body.ErrorMsg;
                        Loger.ErrorFormat("(LOLReferee)Get Games Areas List Failed. {0} ",packet.Body.ErrorMsg);
                    }
                    break;
            }
        }

        private void GetMyAreasListRespAction(byte[] bytes)
        {
            var headerBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffer);

            switch (header.Code)
            {
                // Code 200 means the body holds the user's bindings; any other code is treated as
                // an RpcError in the same way as the region list.
                case 200:
                    {
                        //解析完整包里的数据
                        var packet = new RpcRespone<GetGameBindInfoResp>();
                        packet.Deserialize(ref bytes);
                        GetMyAreaList(packet.Body.GameBindInfos);
                        break;
                    }
                default:
                    {
                        var packet = new RpcRespone<RpcError>();
                        packet.Deserialize(ref bytes);
                        ResDescription = packet.Body.ErrorMsg;
                        Loger.ErrorFormat("(LOLReferee)Get Binding Areas List Failed. {0}", packet.Body.ErrorMsg);
                    }
                    break;
            }
        }

        private void GetAreaList(IEnumerable<LolAreaInfo> infos)
        {
            // Invoke is synchronous and runs the additions on the UI thread. Items are only
            // appended, so a repeated reply would add duplicates.
            Application.Current.Dispatcher.Invoke(delegate
            {
                foreach (var info in infos)
                {
                    AreasList.Add(new AreaModel
                    {
                        Id = info.Id,
                        RegionId = info.RegionId,
                        AreaName = info.AreaName
                    });
                }
            });
        }

        private void GetMyAreaList(IEnumerable<GameBindInfo> infos)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                foreach (var info in infos)
                {
                    // For example, RegionName "A" and GameNickName "B" give "A(B)". A Status of 0
                    // means the binding is not the default, and any other value marks it as the
                    // default.
                    MyAreasList.Add(new AreaModel
                    {
                        Id = info.Id,
                        AreaNameAndGameNickName = info.RegionName + "(" + info.GameNickName + ")",
                        AreaName = info.RegionName,
                        GameNickName = info.GameNickName,
                        IsDefault = info.Status != 0
                    });
                }
            });

            // Because Invoke blocked until the additions finished, the list is complete here. If
            // several bindings are flagged, the first one wins; if none is flagged, the
            // placeholder stays.
            var m = _myAreasList.FirstOrDefault(o => o.IsDefault);
            if (m != null)
                MyDefaultArea = m;
        }

        public void AddAreaInvoke()
        {
            ResDescription = string.Empty;
            // The region check takes priority, so with neither value given only the region prompt
            // appears.
            if (SelectedAreaItem == null)
            {
                ResDescription = "请选择大区";
            }
            else if (string.IsNullOrEmpty(MyName))
            {
                ResDescription = "请输入角色名称";
            }

            // The request is sent only when both values are present, and it uses the region's
            // RegionId rather than its Id.
            if (SelectedAreaItem != null && !string.IsNullOrEmpty(MyName))
                GameService.BindingMyGameAccount(EnumGameType.LOL, SelectedAreaItem.RegionId, MyName, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, BindingGameAccountRespAction);
        }

        public void BindingGameAccountRespAction(byte[] bytes)
        {
            var headerBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffer);

            // There are two levels of status: the header code, then the body's own Code. Only both
            // being 200 counts as success.
            switch (header.Code)
            {
                case 200:
                    {
                        //解析完整包里的数据
                        var packet = new RpcRespone<BindGameAccountInfoArgsResp>();
                        packet.Deserialize(ref bytes);

                        if (packet.Body.Code == 200)
                        {
                            //UI线程中添加
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                // SelectedAreaItem and MyName are read as they are when the reply
                                // arrives, not as they were when the request was sent. The new
                                // item takes the BindId returned by the server.
                                MyAreasList.Add(new AreaModel
                                {
                                    Id = packet.Body.BindId,
                                    AreaNameAndGameNickName = SelectedAreaItem.AreaName + "(" + MyName + ")",
                                    AreaName = SelectedAreaItem.AreaName,
                                    GameNickName = MyName
                                });
                                //滚动条指向最后一个
                                ScrollIndex = _myAreasList.Count - 1;
                                //清楚填写的内容
                                MyName = string.Empty;
                            });

                        }
                        else
                        {
                            ResDescription = packet.Body.Msg;
                            Loger.ErrorFormat("(LOLReferee)Binding Account Failed. {0}", packet.Body.Msg);
                        }
                        break;
                    }
                default:
                    {
                        var packet = new RpcRespone<RpcError>();
                        packet.Deserialize(ref bytes);
                        ResDescription = packet.Body.ErrorMsg;
                        Loger.ErrorFormat("(LOLReferee)Binding Account Failed. {0}", packet.Body.ErrorMsg);
                    }
                    break;
            }
        }

        /// <summary>
        /// The command parameter is turned into text and then parsed as a long, so a non-numeric id
        /// throws a FormatException before any request is sent.
        /// </summary>
        public void SetDefaultInvoke(object id)
        {
            ResDescription = string.Empty;
            TemporaryId = id.ToString();
            // Any other binding currently flagged as default is cleared before the server answers,
            // so the view updates right away.
            var currentDefaultObj = _myAreasList.FirstOrDefault(x => x.IsDefault == true && x.Id != long.Parse(TemporaryId));
            if (currentDefaultObj != null) currentDefaultObj.IsDefault = false;
            GameService.SetDefaultGameAccount(EnumGameType.LOL, long.Parse(TemporaryId), ex =>
            {
                InvokeExceptionAction(ex.Message);
            }, SetDefaultBindingAccountRespAction);

        }

        public void SetDefaultBindingAccountRespAction(byte[] bytes)
        {
            var headerBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffer);

            switch (header.Code)
            {
                case 200:
                    {
                        // If no item matches the stored id, null is assigned and the getter then
                        // returns the placeholder.
                        MyDefaultArea = _myAreasList.FirstOrDefault(x => x.Id == long.Parse(TemporaryId));
                        break;
                    }
                default:
                    {
                        // On failure, the requested item is looked up on the UI thread, made
                        // MyDefaultArea, and has its IsDefault flag cleared.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            MyDefaultArea = _myAreasList.FirstOrDefault(x => x.Id.ToString() == TemporaryId.ToString());
                            if (MyDefaultArea != null)
                                MyDefaultArea.IsDefault = false;
                        });

                        var packet = new RpcRespone<RpcError>();
                        packet.Deserialize(ref bytes);
                        ResDescription = packet.Body.ErrorMsg;
                        Loger.ErrorFormat("(LOLReferee)Set Default Account Failed. {0}", packet.Body.ErrorMsg);
                    }
                    break;
            }
        }

        /// <summary>
        /// This is the shared handler for exceptions reported by any GameService call; it shows the
        /// message and logs it with the module prefix.
        /// </summary>
        private void InvokeExceptionAction(string message)
        {
            ResDescription = message;
            Loger.ErrorFormat("(LOLReferee)Exception. {0}", message);
        }
    }
}
