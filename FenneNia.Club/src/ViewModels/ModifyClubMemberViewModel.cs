/*
 * Removes a club member or transfers the club to them, depending on a flag fixed at construction.
 * Running the command first calls the caller's callback on the UI dispatcher, then sends the
 * request through the club-member service with the target's play id and the acting user's job id.
 * Failures the service reports go to InvokeExceptionAction, and exceptions thrown by the call
 * itself go to ErrorDescription. Both requests share one response handler, which decodes the
 * header and copies the server's error message into ResDescription whenever the code is not 200.
 */
using System;
using System.Windows;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.Club.ViewModels
{
    public class ModifyClubMemberViewModel : ClubViewModelBase
    {
        /// <summary>
        /// 操作的player
        /// </summary>
        private readonly PlayModel player;
        /// <summary>
        /// Runs on every command execution before the request is sent, so it runs whatever the
        /// server later answers; null is allowed and skipped.
        /// </summary>
        private readonly Action result;
        /// <summary>
        /// 是否移除
        /// </summary>
        private readonly bool _isRemoveClub = true;

        private readonly IManageClubMemberService _manageService;
        /// <summary>
        /// 操作用户的JobId
        /// </summary>
        private readonly long _currentUserWebJobId;

        public ModifyClubMemberViewModel(bool isRemoveClub, PlayModel player, long currentUserWebJobId, Action result)
        {
            this.player = player;
            this.result = result;
            _manageService = new ManageClubMemberService();
            this._currentUserWebJobId = currentUserWebJobId;
            _isRemoveClub = isRemoveClub;
            ModifyClubMemberCmd = new RelayCommand(MofidyClubAciton);
        }

        public System.Windows.Input.ICommand ModifyClubMemberCmd { get; set; }

        /// <summary>
        /// 移除成员的操作
        /// </summary>
        private void MofidyClubAciton()
        {
            // Dispatcher.Invoke is synchronous, so the callback has finished before either request
            // goes out.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (result != null)
                    result.Invoke();
            });

            if (_isRemoveClub)
            {
                RemovePlayer();
            }
            else
            {
                this.TransferptClub();
            }
        }

        private void TransferptClub()
        {
            try
            {
                // Unlike the kick, the transfer also passes the target's WebRoleId.
                _manageService.TransferClub(player.PlayId, _currentUserWebJobId,player.WebRoleId, (ex)=>
                {
                    InvokeExceptionAction(ex.Message);
                },ModifyClubResultAction);
            }
            catch (System.Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// 移除成员
        /// </summary>
        private void RemovePlayer()
        {
            try
            {
                _manageService.KickClubMember(player.PlayId, _currentUserWebJobId, (ex)=>
                {
                    InvokeExceptionAction(ex.Message);
                },ModifyClubResultAction);
            }
            catch (System.Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Shared by removal and transfer; on code 200 it changes nothing, so success leaves no
        /// visible state here.
        /// </summary>
        private void ModifyClubResultAction(byte[] bytes)
        {
                //读取头部
                var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
                var head = new RespHeader();
                head.Deserialize(ref headBytes);
                if (head.Code == 200)
                {
                    return;
                }
                // On failure the whole buffer, header included, is deserialized again as an error
                // response, and its message is set without going through the dispatcher.
                var baseResp = new RpcRespone<RpcError>();
                baseResp.Deserialize(ref bytes);
                ResDescription = baseResp.Body.ErrorMsg;
        }
    }
}
