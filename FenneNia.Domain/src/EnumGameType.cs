using System.ComponentModel;

namespace FenneNia.Domain
{
    public enum EnumGameType
    {
        [Description("")]
        Unknow = 0,
        
        [Description("英雄联盟")]
        LOL = 1,
        
        [Description("炉石传说")]
        Hearthstone = 2,

        [Description("大厅")]
        DaTing = 3,

        Init = 10,
        Free = 11,
        Ranking = 12,
        CreateRoom = 14,
        Direct = CreateRoom,

        CF = 20,
        GameWarFight = 21,
        // The LOL screens gate each push on these (ImReady: CF/LOL, ReadyGo: WarFight/GameWarFight,
        // Takeover: Rank/Friendly, ToWar: 英雄联盟1/2) within one match, so the first of each is LOL.
        WarFight = LOL,
        Rank = LOL,
        Friendly = 24,
        英雄联盟1 = LOL,
        英雄联盟2 = 26,

        League_of_Legends = LOL,
        Game_LOL = LOL,
        Game_NBA = 30,
        WeGame = 31,
        Team = LOL,
        Single = Hearthstone
    }
}
