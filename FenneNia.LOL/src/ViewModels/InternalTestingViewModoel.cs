/*
 * Lets a tester upload a match result by hand. The constructor splits the players in
 * UserInfo.GamePlayers by team into the two bound collections, so it only finds players once a
 * match has filled that list. The upload command turns both collections into per-player records
 * and sends them with the current match id. The reply handler clears the collections and the match
 * id on success, or shows the server's error text otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class InternalTestingViewModoel : LoLViewModelBase
    {
        private readonly INewResultService _newResultService;

        public InternalTestingViewModoel()
        {
            GamePlayer = new ObservableCollection<QueueModel>();
            EnemyGamePlayer = new ObservableCollection<QueueModel>();
            _newResultService = new NewResultService();
            //初始化战斗对局
            if (UserInfo.GamePlayers != null)
            {
                foreach (var item in UserInfo.GamePlayers)
                {
                    // Players whose Team matches neither TeamLeft nor TeamRight go into neither
                    // collection, so they are never part of an upload.
                    if (item.Team == UserInfo.TeamLeft)
                    {
                        this.GamePlayer.Add(item);
                    }
                    else if (item.Team == UserInfo.TeamRight)
                    {
                        this.EnemyGamePlayer.Add(item);
                    }
                }
            }
        }

        private ICommand _UploadCommand;

        public ICommand UploadCommand
        {
            get
            {
                // The command is built on first read and cached, so every binding shares the same
                // instance.
                return _UploadCommand ?? (_UploadCommand = new RelayCommand(() =>
                {
                    // Left-side players come first and right-side players are appended after them.
                    // Each record copies the kill, death, assist and win values exactly as they
                    // currently stand on the QueueModel.
                    var stats = new List<GameDetailModel>(
                        from item in GamePlayer
                        select new GameDetailModel()
                        {
                            Uid = item.UserId,
                            Kills = item.Kills,
                            Deaths = item.Deaths,
                            Assists = item.Assists,
                            Win = item.Win,
                            HeroName = "赵信",
                            Team = item.Team,
                        });
                    stats.AddRange(
                        from item in EnemyGamePlayer
                        select new GameDetailModel()
                        {
                            Uid = item.UserId,
                            Kills = item.Kills,
                            Deaths = item.Deaths,
                            Assists = item.Assists,
                            Win = item.Win,
                            HeroName = "赵信",
                            Team = item.Team,
                        });
                    // Random.Next(1000000) yields a value from 0 to 999999. The server's reply is
                    // handled in ReportBattleResultAction.
                    _newResultService.ReportBattleResult(ReportBattleResultAction, UserInfo.MatchId, new Random().Next(1000000), stats, 2122);
                }));
            }
        }

        /// <summary>
        /// 战报结果
        /// </summary>
        /// <param name="bytes"></param>
        private void ReportBattleResultAction(byte[] bytes)
        {
            // The header is sliced out of the frame and checked first. Only code 200 takes the
            // success branch; for any other code the whole frame is read again as an RpcError to
            // get the message.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Fresh empty collections replace the old ones and MatchId is emptied, so a
                    // further upload carries no players and no match id.
                    GamePlayer = new ObservableCollection<QueueModel>();
                    EnemyGamePlayer = new ObservableCollection<QueueModel>();
                    UserInfo.MatchId = "";
                    MessageBox.Show("成功");
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                MessageBox.Show(packet.Body.ErrorMsg);
            }
        }
    }
}
