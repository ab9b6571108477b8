/*
 * Numbers the three referee roles from 0 to 2.
 */
namespace FenneNia.Domain
{
    public enum EnumRefereeType
    {
        TvLive = 0,  //直播裁判
        
        TvGreetings = 1,  //后援制作人

        TvReferee = 2, //比赛播出人
    }
}
