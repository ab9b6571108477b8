/*
 * Player kinds; Player aliases Nomal, both zero.
 */
namespace FenneNia.Domain
{
    public enum EnumPlayerType
    {
        Nomal = 0,    //普通用户

        Referee = 1,  //裁判

        AI = 2,
        Player = Nomal
    }
}
