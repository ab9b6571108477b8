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
        Hearthstone = 2
    }
}
