/*
 * One entry of a club application list, pairing a name with a status letter and an application id.
 */
namespace FenneNia.Domain.Entity.Club
{
    public class ClubApplyInfo
    {
        public string Name { get; set; }
        /// <summary>
        /// B:被邀请者 F:申请者
        /// </summary>
        public string Status { get; set; }
        public string ApplyId { get; set; }   
    }
 }
