/*
 * Club job list reply. Each GetClubJobResult carries a job id, its name and a separate JobNameStr
 * string.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubJobResp : IMessage
    {
        public List<GetClubJobResult> GetClubJobResults { get; set; }
    }

    public class GetClubJobResult
    {
        public string JobId { get; set; }
        public string JobName { get; set; }
        public string JobNameStr { get; set; }
    }
}
