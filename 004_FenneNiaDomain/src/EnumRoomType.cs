namespace FenneNia.Domain
{
    /// <summary>
    /// 房间类型
    /// </summary>
    public enum EnumRoomType
    {
        Match = 0,

        NomalCreate = 1,

        NomalJoin = 2,

        RefereeCreate = 3,

        RefereeJoin = 4
    }
}
