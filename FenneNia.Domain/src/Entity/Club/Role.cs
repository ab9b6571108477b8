namespace FenneNia.Domain.Entity.Club
{
    public class Role
    {
        /// <summary>
        /// 俱乐部经理JOB_03
        /// 俱乐部战队管理JOB_05
        /// 俱乐部赛事管理JOB_06
        /// 俱乐部成员JOB_01
        /// </summary>
        public string RoleName { get; set; }
        public long RoleId { get; set; }
        /// <summary>
        /// 成员 JOB_01
        /// 管理员JOB_02
        /// 经理JOB_03
        /// </summary>      
        public string Description { get; set; }
    }
}
