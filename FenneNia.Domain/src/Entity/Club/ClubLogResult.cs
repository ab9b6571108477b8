/*
 * One club log entry, in which every field, including the club id and the date, is a string.
 */
using System;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 获取俱乐部日志
    /// </summary>
    public class ClubLogResult : IMessage
    {
        public string ClubId { get; set; }
        public string Content { get; set; }
        public string Type { get; set; }
        public string Date { get; set; }
    }
}
