/*
 * Room kinds. CreateRoom and JoinRoom alias COMMON (5) and RACE (6), so they compare equal to
 * them.
 */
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

        RefereeJoin = 4,

        COMMON = 5,
        RACE = 6,
        COMMONREFEREE = 7,
        RACEREFEREE = 8,
        CreateRoom = COMMON,
        JoinRoom = RACE
    }
}
