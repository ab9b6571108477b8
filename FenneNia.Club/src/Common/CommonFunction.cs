/*
 * Helpers the club pages share: the base address of the server's perk icons, and the prompt that
 * sends a player who lacks gold to the exchange page.
 */
using System;
using System.Configuration;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.UI.Controls;

namespace FenneNia.Club.Common
{
    public static class CommonFunction
    {
        /// <summary>
        /// 俱乐部图片地址前缀（appSettings "clubimageweb"，未配置时为空，图片名即完整地址）
        /// </summary>
        public static string GetImagePath()
        {
            return ConfigurationManager.AppSettings["clubimageweb"] ?? "";
        }

        public static void Recharge()
        {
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
                    Loger.ErrorFormat("(Club)Change Gold Msg Failed. {0}", ex.StackTrace);
                }
            }));
        }
    }
}
