/*
 * Shows the pending requests to join one club and lets a manager accept or reject them, one at a
 * time or all at once. Each accept or reject sends request ids and an action code through the
 * manage service. Its callback reads the reply header, reports any error, then reloads the list.
 * Loading first empties ApplyModelList; the list callback then refills it and sets
 * CountApplyNumber and IsExitApply from the reply. Changes to bound properties inside callbacks
 * are applied through the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using FenneNia.Club.Common;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Jsons;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.Club.ViewModels
{
    public class ApplayPlayerViewModel : ClubViewModelBase
    {
        private readonly PlayerModel _player;
        private ObservableCollection<ApplayPlayer> _applyModelList;
        /// <summary>
        /// Holds the total the server reports, which is read from the reply rather than counted
        /// from ApplyModelList.
        /// </summary>
        private long _countApplayCount;
        /// <summary>
        /// Set by RefreshApplay and sent with every accept or reject request.
        /// </summary>
        private long _clubid;
        /// <summary>
        /// Cleared at the start of every list reply and set to true only when a successful reply
        /// carries at least one request.
        /// </summary>
        private bool _isExitApply;
        private readonly IManageApplayPlayerService _iManageService;

        public bool IsExitApply
        {
            get { return _isExitApply; }
            set
            {
                SetProperty(ref _isExitApply, value);
            }
        }

        public long CountApplyNumber
        {
            get { return _countApplayCount; }
            set
            {
                SetProperty(ref _countApplayCount, value);
            }
        }

        public ICommand ApplyAgreeCmd { get; set; }
        public ICommand ApplyDisAgreeCmd { get; set; }
        public ICommand ApplyDisAgreeAllCmd { get; set; }

        public ObservableCollection<ApplayPlayer> ApplyModelList
        {
            get { return _applyModelList; }
            set
            {
                SetProperty(ref _applyModelList, value);
            }
        }

        public ApplayPlayerViewModel(PlayerModel player, long clubId)
        {
            _player = player;
            // Must exist before RefreshApplay runs on the next line, because loading calls the
            // service straight away.
            _iManageService = new ManageApplayPlayerService();
            RefreshApplay(clubId);
            ApplyAgreeCmd = new RelayCommand<ApplayPlayer>(ApplyAgreeJoinClubInvoke);
            ApplyDisAgreeCmd = new RelayCommand<ApplayPlayer>(ApplyDisAgreeJoinClubInvoke);
            ApplyDisAgreeAllCmd = new RelayCommand(ApplyDisAgreeAllInvoke);
        }

        /// <summary>
        /// Can be called again later to point this view model at another club id and reload its
        /// requests.
        /// </summary>
        public void RefreshApplay(long clubId)
        {
            _clubid = clubId;
            GetApplyListToJoinClub();
        }

        /// <summary>
        /// Sends the id of every row currently shown, using action code 2, the same code the single
        /// reject uses. With no rows, an empty id list is still sent.
        /// </summary>
        private void ApplyDisAgreeAllInvoke()
        {
            var ids = new List<long>();
            foreach (var item in ApplyModelList)
            {
                ids.Add(item.ApplyId);
            }
            try
            {
                _iManageService.ManageApplArgs(ids, 2, _clubid, ex => InvokeExceptionAction(ex.Message), ManageApplyListAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Accepts one request by sending its id alone with action code 1. The list reloads when
        /// the reply arrives.
        /// </summary>
        private void ApplyAgreeJoinClubInvoke(ApplayPlayer applay)
        {
            var ids = new List<long>();
            ids.Add(applay.ApplyId);
            try
            {
                _iManageService.ManageApplArgs(ids, 1, _clubid, ex => InvokeExceptionAction(ex.Message), ManageApplyListAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        private void ApplyDisAgreeJoinClubInvoke(ApplayPlayer applay)
        {
            try
            {
                var ids = new List<long>();
                ids.Add(applay.ApplyId);
                // Empties the bound list before the request goes out, so the rows vanish at once
                // until ManageApplyListAction reloads them.
                ApplyModelList = new ObservableCollection<ApplayPlayer>();
                _iManageService.ManageApplArgs(ids, 2, _clubid, ex => InvokeExceptionAction(ex.Message), ManageApplyListAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Shared reply handler for accept and reject. Any code other than 200 puts the server's
        /// error text into ResDescription. In every case the list reloads on the dispatcher, so the
        /// view shows the server's state after the call.
        /// </summary>
        private void ManageApplyListAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);

            //处理返回错误
            if (respHeader.Code != 200)
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ResDescription = response.Body.ErrorMsg;
            }
            Application.Current.Dispatcher.Invoke(GetApplyListToJoinClub);
        }

        private void GetApplyListToJoinClub()
        {
            try
            {
                // A fresh empty collection replaces the old one before the request, so rows from
                // an earlier load never mix with the new reply.
                ApplyModelList = new ObservableCollection<ApplayPlayer>();
                _iManageService.GetApplyListArgs(ex => InvokeExceptionAction(ex.Message), GetApplyListAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        private void GetApplyListAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            Application.Current.Dispatcher.Invoke(()=> 
            {
                IsExitApply = false;
            });

            if (respHeader.Code == 200)
            {
                var packet = new RpcRespone<GetApplyListResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The count arrives as text. For example, "3" sets CountApplyNumber to 3, and
                    // an empty value keeps the previous count.
                    if (!string.IsNullOrEmpty(body.CountApplyNumber))
                    {
                        CountApplyNumber = int.Parse(body.CountApplyNumber);
                    }
                    if (body.ApplyInfos != null && body.ApplyInfos.Count > 0)
                    {
                        IsExitApply = true;
                        foreach (var item in body.ApplyInfos)
                        {
                            var applay = new ApplayPlayer();
                            applay.PlayerName = item.Name;
                            if (!string.IsNullOrEmpty(item.ApplyId))
                            {
                                applay.ApplyId = long.Parse(item.ApplyId);
                            }
                            applay.Status = item.Status;
                            ApplyModelList.Add(applay);
                        }
                    }
                });
            }
            else
            {
                // On failure the error text goes to ErrorDescription and the count drops to 0.
                // ApplyModelList stays as the empty collection set by GetApplyListToJoinClub.
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ErrorDescription = response.Body.ErrorMsg;
                CountApplyNumber = 0;
            }
        }
    }
}
