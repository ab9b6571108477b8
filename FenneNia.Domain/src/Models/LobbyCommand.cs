namespace FenneNia.Domain.Models
{
    /// <summary>
    /// 大厅命令（值同 CommandType）
    /// </summary>
    public enum LobbyCommand
    {
        UpdateUser = 86,            //修改头像 ChangePlayerAvatarCmdId
        SearchUser = 301,           //查询用户信息
        GetUserRecordInfo = 303     //获取用户战绩
    }
}
