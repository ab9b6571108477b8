/*
 * Plain data for one player in the invite or remove dialog; its properties raise no change
 * notification, so bound views miss later edits.
 */
namespace FenneNia.Club.Models
{
    /// <summary>
    /// 邀请或移除对话框中的一名玩家
    /// </summary>
    public class InvitePlayerModel
    {
        public long Uid { get; set; }
        public bool IsRemove { get; set; }
        public int ParentId { get; set; }
        public int Level { get; set; }
        public int AvatarId { get; set; }
        public string Name { get; set; }
        public string Avatar { get; set; }
    }
}
