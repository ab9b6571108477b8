/*
 * Button, result and default-button enums for MetroMessageBox. The button enum is a flag set, and
 * MetroMessageBox reads only the OK, YES, CANCEL and NO bits. So OKCancel is 1|4 = 5, YesNo is 2|8
 * = 10, and mixes such as OK|NO are accepted too.
 */
using System;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 消息框的按钮（可组合）。同义的名字取同一个值。
    /// </summary>
    [Flags]
    public enum MetroMessageBoxButton
    {
        /// <summary>确定</summary>
        OK = 1,
        Ok = OK,
        Common = OK,

        /// <summary>是</summary>
        YES = 2,

        /// <summary>取消</summary>
        CANCEL = 4,

        /// <summary>否</summary>
        NO = 8,

        OKCancel = OK | CANCEL,
        OkCancel = OKCancel,
        OkCancle = OKCancel,

        YesNo = YES | NO,
        NoYes = YesNo,
        CommonQuestion = YesNo
    }

    /// <summary>
    /// 消息框的结果：确定/是 为同一个值，取消/否 为同一个值。
    /// </summary>
    public enum MetroMessageBoxResult
    {
        OK = 1,
        Yes = OK,
        OkYes = OK,

        Cancel = 2,
        No = Cancel,
        CANCEL = Cancel
    }

    /// <summary>
    /// 默认按钮：第一个（确定/是）或第二个（取消/否）。
    /// </summary>
    public enum MetroMessageBoxDefaultButton
    {
        Button1 = 0,
        OK = Button1,
        Ok = Button1,
        OkYes = Button1,

        Button2 = 1,
        Cancel = Button2
    }
}
