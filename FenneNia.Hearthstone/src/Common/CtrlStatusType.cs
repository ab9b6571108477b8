/*
 * 约战界面各按钮、选项和面板的显示与可用标志，StatusManager 按位设置。
 */
using System;

namespace FenneNia.Hearthstone.Common
{
    /// <summary>
    /// Every member is its own bit, from 1 &lt;&lt; 0 to 1 &lt;&lt; 16, so any of the 17 flags can
    /// be combined with | and tested with &amp;. Zero sets no flag, and each Visible bit is
    /// independent of its Enable bit.
    /// </summary>
    [Flags]
    public enum CtrlStatusType
    {
        IsLeftVictoryCmdVisible = 1 << 0,
        IsLeftVictoryCmdEanble = 1 << 1,
        IsRightVictoryCmdVisible = 1 << 2,
        IsRightVictoryCmdEnable = 1 << 3,
        IsResultCmdVisible = 1 << 4,
        IsResultCmdEnable = 1 << 5,
        IsCompletedCmdVisible = 1 << 6,
        IsExitEnable = 1 << 7,
        IsOptionVisible = 1 << 8,
        IsOptionsEnable = 1 << 9,
        IsReadyCmdVisible = 1 << 10,
        IsReadyCmdEnable = 1 << 11,
        IsBeginCmdVisible = 1 << 12,
        IsBeginCmdEnable = 1 << 13,
        IsInviteCmdVisible = 1 << 14,
        IsRefereeLiveVisible = 1 << 15,
        IsRewardVisible = 1 << 16
    }
}
