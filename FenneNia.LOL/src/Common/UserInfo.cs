/*
 * Session state of the LOL module shared by its view models and services: the signed-in player,
 * the current match, team and room, the match cards and the bound game accounts. It also starts the
 * game client and holds the kernel32 calls that read the named shared-memory blocks the game
 * client's helper writes (LOL_LOCAL_PLAYER_INFO, LOL_GAME_STATE).
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using FenneNia.Config.Utils;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Models;
using FenneNia.LOL.Models;

namespace FenneNia.LOL.Common
{
    /// <summary>
    /// All members are static, so this state lasts for the whole process and is shared by every
    /// caller and thread without locking.
    /// </summary>
    public static class UserInfo
    {
        #region 会话状态

        public static long Uid { get; set; }

        public static PlayerModel UserModel { get; set; }

        /// <summary>
        /// 当前比赛ID（空 = 没有进行中的比赛）
        /// </summary>
        public static string MatchId { get; set; }

        public static ViewType ShowViewType { get; set; }

        /// <summary>
        /// 本场比赛的全部玩家（两队）
        /// </summary>
        public static ObservableCollection<QueueModel> GamePlayers { get; set; }

        public static MatchRoomInfo ToWarRoom { get; set; }

        /// <summary>
        /// 0 组队邀请 1 约战邀请 2 赛事邀请
        /// </summary>
        public static int NotifyType { get; set; }

        /// <summary>
        /// 是否队长（可选模式、开始匹配）
        /// </summary>
        public static bool Invitation { get; set; }

        /// <summary>
        /// -1 is the value before any team id is stored.
        /// </summary>
        public static long TeamId { get; set; } = -1;

        public static int CardType { get; set; }

        /// <summary>
        /// 蓝方/红方在 QueueModel.Team 中的值（与游戏结果中的 teamId 相同）
        /// </summary>
        public static int TeamLeft { get; set; } = 100;

        public static int TeamRight { get; set; } = 200;

        public static CardModel SelectedCardItem { get; set; }

        /// <summary>
        /// CardList and AreaList start as empty collections, but the setters accept null, which
        /// DefaultLegitimate checks for.
        /// </summary>
        public static ObservableCollection<CardModel> CardList { get; set; } = new ObservableCollection<CardModel>();

        public static string EstimateTime { get; set; }

        public static ObservableCollection<AreaModel> AreaList { get; set; } = new ObservableCollection<AreaModel>();

        public static string LolNickName { get; set; }

        /// <summary>
        /// Starts as an empty instance, so readers get zeros and nulls rather than a null object.
        /// </summary>
        public static AccountModel AccountModel { get; set; } = new AccountModel();

        /// <summary>
        /// 英雄联盟登录器进程名（TCLS\Client.exe）
        /// </summary>
        public static string LOLProcessName { get; set; } = "Client";

        /// <summary>
        /// 英雄联盟游戏进程名
        /// </summary>
        public static string LOLGameProcessName { get; set; } = "League of Legends";

        #endregion

        #region 检查与启动

        /// <summary>
        /// 是否已设置默认大区（匹配、约战前检查）
        /// </summary>
        public static bool DefaultLegitimate()
        {
            // Any area marked default passes. Otherwise iMessageBox queues the box through
            // BeginInvoke and this returns false before the user closes it.
            if (AreaList != null && AreaList.Any(a => a.IsDefault))
            {
                return true;
            }
            iMessageBox.Show("请先绑定游戏账号并设置默认大区。");
            return false;
        }

        /// <summary>
        /// 绑定前检查游戏路径
        /// </summary>
        public static bool OptimizationLOL()
        {
            var setting = UserSettingUtil.GetInstance().GetUserSetting();
            // File.Exists is false for a null or empty path, so an unset path fails here as well.
            if (setting == null || !File.Exists(setting.LOLGamePath))
            {
                iMessageBox.Show("没有找到英雄联盟游戏，请检查游戏路径。");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 登录器没有运行时启动英雄联盟
        /// </summary>
        public static void OpenLolClient()
        {
            try
            {
                // GetProcessesByName matches names without ".exe", so any process named "Client"
                // counts as a running launcher and nothing starts.
                if (Process.GetProcessesByName(LOLProcessName).Length > 0)
                {
                    return;
                }
                var setting = UserSettingUtil.GetInstance().GetUserSetting();
                // A null setting or a bad path throws here and is reported by the catch below.
                Process.Start(setting.LOLGamePath);
            }
            catch (Exception)
            {
                iMessageBox.Show("没有正确设置游戏路径，请手动启动英雄联盟。");
            }
        }

        #endregion

        #region 共享内存（kernel32）

        /// <summary>
        /// The members mirror the Win32 access rights passed to MapViewOfFile.
        /// </summary>
        [Flags]
        public enum FileMapAccess : uint
        {
            FileMapRead = 0x0004,
            FileMapAllAccess = 0x000F001F
        }

        /// <summary>
        /// Takes the access as a uint, so callers cast FileMapAccess. CharSet.Unicode binds the
        /// wide-char export, and a failed open returns IntPtr.Zero with the error readable through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenFileMapping(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        /// <summary>
        /// A byte count of 0 maps from the offset to the end of the mapping. Each non-zero view
        /// needs UnmapViewOfFile and each opened handle needs CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, FileMapAccess dwDesiredAccess,
            uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Zeroes size bytes starting at dest, so size must not exceed what the view at dest holds.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
        public static extern void RtlZeroMemory(IntPtr dest, int size);

        #endregion
    }
}
