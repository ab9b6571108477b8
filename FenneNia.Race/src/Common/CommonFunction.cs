/*
 * Shows a yes/no prompt on the UI thread asking the player, who lacks gold, whether to open the
 * exchange page. On yes it broadcasts a message by name, and any failure is logged instead of
 * thrown.
 */
using System;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.UI.Controls;

namespace FenneNia.Race.Common
{
    public static class CommonFunction
    {
        public static void Recharge()
        {
            // Invoke is synchronous, so a caller on a background thread blocks until the dialog
            // closes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (MetroMessageBox.Show("您的金币不足，是否进入兑换页面？", MetroMessageBoxButton.YesNo) == MetroMessageBoxResult.Yes)
                    {
                        MessageManager.SendMessage("ChangeGoldMsg");
                    }
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Race)Change Gold Msg Failed. {0}",ex.StackTrace);
                }
            }));
        }
    }
}
