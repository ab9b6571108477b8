/*
 * Declares one action that opens the team detail view.
 */
namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 打开队伍详情
    /// </summary>
    public interface IShowTeamDetail
    {
        void ShowTeamDetailView();
    }
}
