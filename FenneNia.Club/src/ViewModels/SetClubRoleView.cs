/*
 * Lets a manager choose a new club role for a member. The constructor requests the club's job
 * list, and the response keeps only jobs with a non-empty numeric JobId, a JobName without "team",
 * and an id greater than the acting user's job id. Running the command calls the caller's callback
 * on the dispatcher, then sends the player id, the player's WebRoleId and the selected role's
 * value. A failure response puts the server's error message in ResDescription.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.Club.ViewModels
{
    public class SetClubRoleView : ClubViewModelBase
    {
        private readonly IManageClubMemberService _iService;
        /// <summary>
        /// 需要被设置俱乐部角色的玩家
        /// </summary>
        private readonly PlayModel player;
        /// <summary>
        /// 当前登录用的角色Value
        /// </summary>
        private readonly long currentUserWebJobId;

        /// <summary>
        /// Invoked without a null check, so callers must supply a callback.
        /// </summary>
        private readonly Action result;

        private BasicInfo _selectRole;
        public SetClubRoleView(PlayModel player,long currentUserWebJobId, Action result)
        {
            _iService = new ManageClubMemberService();
            this.currentUserWebJobId = currentUserWebJobId;
            this.player = player;
            this.result = result;
            SetClubRoleCmd = new RelayCommand(SetPlayerRole);
            GetRole();
        }

        public System.Windows.Input.ICommand SetClubRoleCmd { get; set; }

        public BasicInfo SelectRole
        {
            get
            {
                return _selectRole;
            }
            set
            {
                _selectRole = value;
                this.OnPropertyChanged(() => SelectRole);
            }
            
        }

        private ObservableCollection<BasicInfo> _roleList = new ObservableCollection<BasicInfo>();
        public ObservableCollection<BasicInfo> RoleList {
            get { return _roleList; }
            set
            {
                _roleList = value;
                this.OnPropertyChanged(() => RoleList);
            }
        }

        

        private void SetPlayerRole()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    result.Invoke();
                });
              
                // SelectRole.Value holds the job's JobName; with nothing selected this access
                // throws, and the catch sets ErrorDescription after the callback has already run.
                _iService.SetClubMemberJobArgs(player.PlayId, player.WebRoleId, SelectRole.Value, (ex)=>{InvokeExceptionAction(ex.Message);}, SetRoleResultAction);
            }
            catch (System.Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        private void SetRoleResultAction(byte[] bytes)
        {
                //读取头部
                var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
                var head = new RespHeader();
                head.Deserialize(ref headBytes);
                if (head.Code != 200)
                {
                    var baseResp = new RpcRespone<RpcError>();
                    baseResp.Deserialize(ref bytes);
                    ResDescription = baseResp.Body.ErrorMsg;
                }
        }

        private void GetRole()
        {
            try
            {
                // A fresh collection is assigned through the property so bindings are notified
                // before the response adds items.
                this.RoleList = new System.Collections.ObjectModel.ObservableCollection<BasicInfo>();
                _iService.GetClubJobArgs((ex)=>{InvokeExceptionAction(ex.Message);}, GetRoleResultAction);
            }
            catch (System.Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        private void GetRoleResultAction(byte[] bytes)
        {
            //读取头部
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref headBytes);
            if (head.Code == 200)
            {
                var resp = new RpcRespone<GetClubJobResp>();
                resp.Deserialize(ref bytes);
                var body = resp.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var item in body.GetClubJobResults)
                    {
                        // The "team" test is a case-sensitive substring match on JobName.
                        if (!String.IsNullOrEmpty(item.JobId)&&!item.JobName.Contains("team"))
                        {
                            var webId = long.Parse(item.JobId);
                            // Example: with currentUserWebJobId 2, a job with id 3 is listed,
                            // while ids 2 and 1 are skipped.
                            if (currentUserWebJobId < webId)
                            {
                                // The shown Name comes from JobNameStr, and Value keeps JobName,
                                // which is what gets sent when the role is set.
                                var basicModel = new BasicInfo()
                                {
                                    Name = item.JobNameStr,
                                    Value = item.JobName
                                };
                                this.RoleList.Add(basicModel);
                            }

                        }
                    }
                });

            }
            else
            {
                var baseResp = new RpcRespone<RpcError>();
                baseResp.Deserialize(ref bytes);
                ResDescription = baseResp.Body.ErrorMsg;
            }
        }

    }
}
