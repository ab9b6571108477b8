/*
 * Backs the diamond-to-gold exchange view. On construction it fetches the tiered rate table from
 * the server. Each valid diamond entry picks the highest tier whose start the amount reaches, and
 * gold is computed as diamonds times that rate. ChangeGold checks the computed gold and sends both
 * amounts. A success reply updates the player's diamond and gold and sets IsCloseView to false.
 * Server errors go to ResDescription, which logs them and shows a message box, and client-side
 * exceptions go to ErrorDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenneNia.Domain.Models;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Linq.Expressions;
using FenneNia.Client;
using FenneNia.Client.Interfaces;
using FenneNia.Client.Services;
using FenneNia.Domain.Constant;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Main;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.ViewModels
{
    public class ExchangeViewModel : BindableBase
    {
        private string _diaMondCount;
        /// <summary>
        /// Input that is not all digits is ignored, so the old value stays. An empty string is
        /// accepted, which lets the field be cleared. Each accepted value recomputes the rate
        /// before GoldCount is announced, so the binding reads the fresh rate.
        /// </summary>
        public string DiaMondCount
        {
            get { return _diaMondCount; }
            set
            {
                if (IsRightFormat(value))
                {
                    SetProperty(ref _diaMondCount, value);
                    GetCurrentChangeRate();

                        this.OnPropertyChanged(() => GoldCount);
                }
            }
        }
        /// <summary>
        /// The result is diamonds times the current rate. For example, "250" at rate 11 gives
        /// "2750", and an empty or unparsable entry gives "".
        /// </summary>
        public string GoldCount
        {
            get
            {
                double gold;
                if (double.TryParse(DiaMondCount, out gold))
                {
                    return (gold * _currentChangeRate).ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Starts true. It is set to false only after a successful exchange reply.
        /// </summary>
        public bool IsCloseView { get {
                return _isCloseView;
            }
            set
            {
                _isCloseView = value;
                OnPropertyChanged("IsCloseView");
            }
        }
        public ICommand ChangeGoldCmd { get; set; }
        /// <summary>
        /// Gold per diamond for the tier the current entry falls into. It is 0 until the rates
        /// arrive, or when no tier matches.
        /// </summary>
        private int _currentChangeRate;
        /// <summary>
        /// Maps tier start amount to gold-per-diamond rate, rebuilt in descending key order.
        /// </summary>
        private Dictionary<int, int> _changeRateDic;
        private readonly PlayerModel player;
        private string _resDescription;
        /// <summary>
        /// Besides logging, the setter queues a message box on the UI dispatcher. It does not wait
        /// for it, so it can be set from the network callback thread.
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                this.SetProperty(ref _resDescription, value);
                Loger.Info("(Client)ExchangeViewModel.SendRequest(" + value + ")");    
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UI.Controls.MetroMessageBox.Show(value);
                }));
            }
        }
        private string _errorDescription;
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set
            {
                this.SetProperty(ref _errorDescription, value);
                Loger.Info("(Client)ExchangeViewModel.SendRequest(" + value + ")");
            }
        }
        /// <summary>
        /// The message is logged twice: once by the ErrorDescription setter and once here.
        /// </summary>
        public void InvokeExceptionAction(string message)
        {
            ErrorDescription = message; 
            Loger.Info("(Client)ExchangeViewModel.SendRequest(" + ErrorDescription + ")");
        }
        private readonly IChangeGoldService _changeGoldService;
        private bool _isCloseView = true;
        /// <summary>
        /// The rate request goes out before any entry is made. Until its reply arrives, GoldCount
        /// stays "0" for any digits typed.
        /// </summary>
        public ExchangeViewModel(PlayerModel player)
        {
            this.player = player;
            _changeGoldService = new ChangeGoldService();
            GetChangeRate();
            ChangeGoldCmd = new RelayCommand(ChangeGold);
        }
        /// <summary>
        /// For example, "120" passes, "12a" and "-5" fail, and null or empty pass.
        /// </summary>
        private bool IsRightFormat(string strContent)
        {
            if (!string.IsNullOrEmpty(strContent))
            {
                if (! System.Text.RegularExpressions.Regex.IsMatch(strContent, "^[0-9]*$"))
                    return false;
            }
            return true;
        }
        public void ChangeGold()
        {
            try
            {
                int gold,diaMond;//兑换的金和钻石币
                // If GoldCount does not fit an int, TryParse leaves gold at 0 and the first
                // message appears. The upper-limit message appears for gold from 2000000001 to
                // int.MaxValue, or when gold is positive but the diamond count fails to parse.
                if (!int.TryParse(GoldCount, out gold) || !int.TryParse(DiaMondCount, out diaMond) ||gold <= 0 || gold > 2000000000)
                {
                    if (gold <= 0)
                    {
                        UI.Controls.MetroMessageBox.Show("要兑换的金币值不正确，请重新输入钻石数量！", UI.Controls.MetroMessageBoxButton.OK);
                    }
                    else
                    {
                        UI.Controls.MetroMessageBox.Show("每次最多兑换2000000000金币，请重新输入！", UI.Controls.MetroMessageBoxButton.OK);
                    }
                    return;
                }
                // The reply is handled by ChangeRateRespAction.
                _changeGoldService.ConvertRatioArgs(diaMond, gold, ex => InvokeExceptionAction(ex.Message), ChangeRateRespAction);
            }
            catch (System.Exception ex)
            { 
                this.ErrorDescription = ex.Message;
            }
        }
        /// <summary>
        /// On success, the player's balances are updated on the UI thread. The rate table is then
        /// emptied, so any later diamond entry gets rate 0 until GetChangeRate runs again.
        /// </summary>
        private void ChangeRateRespAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, MessageConstant.Header_Size, MessageConstant.Header_SerializableSize);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref headerBytes);
            if (responseHeader.Code == MessageConstant.Ok)
            {
                var rpcResponse = new RpcRespone<CovertRatioResp>();
                rpcResponse.Deserialize(ref bytes);
                var messageInfo = rpcResponse.Body;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    player.Diamond = messageInfo.Diamond;
                    player.Wealth = messageInfo.Gold;
                    _changeRateDic = new Dictionary<int, int>();
                    IsCloseView = false;
                }));
            }
            else
            {
                var rpcResponse = new RpcRespone<RpcError>();
                rpcResponse.Deserialize(ref bytes);
                ResDescription = rpcResponse.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// The keys are enumerated in the order the descending rebuild inserted them, so the first
        /// key at or below the entry is the highest tier reached. With tiers {1000:12, 100:11,
        /// 1:10}, an entry of 250 selects 100 and gives rate 11. If no key qualifies,
        /// FirstOrDefault returns 0. The Contains check then sends that case to rate 0 unless a
        /// real tier starts at 0.
        /// </summary>
        private void GetCurrentChangeRate()
        {
            if ((_changeRateDic != null) && _changeRateDic.Count > 0)
            {
                double tmpDiaMondCount;
                if (double.TryParse(DiaMondCount, out tmpDiaMondCount))
                {
                    var currentDiaMond = _changeRateDic.Keys.Where(r => r <= tmpDiaMondCount).FirstOrDefault();
                    if (_changeRateDic.Keys.Contains(currentDiaMond))
                    {
                        _currentChangeRate = _changeRateDic[currentDiaMond];
                        return;
                    }
                }
            }
            _currentChangeRate = 0;
        }
        private void GetChangeRate()
        {
            try
            {
                _changeGoldService.GetConvertRatioArgs(ex => InvokeExceptionAction(ex.Message), GetChangeRateRespAction);
            }
            catch (System.Exception ex)
            {
                this.ErrorDescription = ex.Message;
            }
        }
        private void GetChangeRateRespAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, MessageConstant.Header_Size, MessageConstant.Header_SerializableSize);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref headerBytes);
            // The table is replaced before the code is checked, so a failed reply leaves it empty
            // and every entry gets rate 0.
            _changeRateDic = new Dictionary<int, int>();
            if (responseHeader.Code == MessageConstant.Ok)
            {
                var rpcResponse = new RpcRespone<GetConvertRatioResp>();

                rpcResponse.Deserialize(ref bytes);
                var messageInfo = rpcResponse.Body;
                // The table is filled on the dispatcher thread. A duplicate StartNumber in the
                // reply makes Add throw.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var item  in messageInfo.GetConvertRatios)
                    {
                        _changeRateDic.Add(item.StartNumber, item.ConvertScale);
                    }
                    // The descending order is what lets GetCurrentChangeRate take the first
                    // qualifying key as the matching tier.
                    _changeRateDic = _changeRateDic.OrderByDescending(r => r.Key).ToDictionary(p => p.Key, o => o.Value);
                }));
            }
            else
            {
                var rpcResponse = new RpcRespone<RpcError>();
                rpcResponse.Deserialize(ref bytes);
                ResDescription = rpcResponse.Body.ErrorMsg;
            }
        }
    }
}
