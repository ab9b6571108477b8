/*
 * Builds game-account and match requests. Each method fills a request body, pairs it with a
 * CommandModel whose Id is an EnumCommandId value and whose Name is one of the label constants,
 * and hands both to ServiceBase.SendRequest with the caller's callbacks. None of them waits for or
 * decodes a reply: onResult gets raw bytes, so the caller chooses the response type to deserialize
 * into. ServiceBase.Init has to run first so the headers carry the user id.
 */
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Models;

namespace FenneNia.Domain.Service
{
    /// <summary>
    /// Stateless: every member is static or const, so the methods can be called from anywhere
    /// without setup beyond ServiceBase.Init.
    /// </summary>
    public static class GameService
    {
        /// <summary>
        /// Labels used as CommandModel.Name; they go to the Request constructor with the command,
        /// while only the numeric Id is written into the packet header.
        /// </summary>
        public const string StrMyAreasList = "Get My Areas List";
        public const string StrAreasList = "Get Areas List";
        public const string StrDefaultAccount = "Set Default Account";
        public const string StrAddGameAccount = "Binding Game Account";
        public const string StrGetMatchModels = "Get Match Models";
        public const string StrSendMessage = "Referee Send Message";

        /// <summary>
        /// Gets my areas list.
        /// </summary>
        /// <param name="gameId">The game unique identifier.</param>
        /// <param name="onException">Action of exception.</param>
        /// <param name="onResult">Action of result.</param>
        public static void GetMyAreasList(EnumGameType gameId, System.Action<System.Exception> onException,
            System.Action<byte[]> onResult)
        {
            // EnumGameType is cast to int for GameId, so the value sent is the enum member's
            // underlying number.
            var req = new GetGameBindInfoReq()
            {
                GameId = (int)gameId
            };
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskGetBindInfo,
                Name = StrMyAreasList
            };
            // Building cmd and req has no side effects, so nothing is sent if anything before this
            // line throws.
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Gets the areas list.
        /// </summary>
        /// <param name="onException">Action of exception.</param>
        /// <param name="onResult">Action of result.</param>
        public static void GetAreasList(System.Action<System.Exception> onException,
            System.Action<byte[]> onResult)
        {
            // GameId is fixed at 1 instead of taken from a parameter, so this asks for the regions
            // of that one game id whatever the caller's context.
            var req = new GetRegionListArgsReq()
            {
                GameId = 1
            };
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskGetRegionList,
                Name = StrAreasList
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Sets the default game account.
        /// </summary>
        /// <param name="gameId">The game unique identifier.</param>
        /// <param name="bindId">The bind unique identifier.</param>
        /// <param name="onException">Action of exception.</param>
        /// <param name="onResult">Action of result.</param>
        public static void SetDefaultGameAccount(EnumGameType gameId, long bindId,
            System.Action<System.Exception> onException, System.Action<byte[]> onResult)
        {
            // Both the game id and the binding id go in the body; the command id alone tells the
            // two setter calls apart on the wire.
            var req = new SetDefaultBindAccountArgsReq()
            {
                GameId = (int)gameId,
                BindId = bindId
            };
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskSetDefaultBindAccount,
                Name = StrDefaultAccount
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Bindings my game account.
        /// </summary>
        /// <param name="gameId">The game unique identifier.</param>
        /// <param name="areaId">The area unique identifier.</param>
        /// <param name="nickName">The nickname.</param>
        /// <param name="onException">Action of exception.</param>
        /// <param name="onResult">Action of result.</param>
        public static void BindingMyGameAccount(EnumGameType gameId, int areaId, string nickName,
            System.Action<System.Exception> onException, System.Action<byte[]> onResult)
        {
            // areaId is sent as RegionId, and nickName goes through as given, with no trimming or
            // null check here.
            var req = new BindGameAccountInfoArgsReq()
            {
                GameId = (int)gameId,
                RegionId = areaId,
                NickName = nickName
            };
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskBindGameAccount,
                Name = StrAddGameAccount
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// version is forwarded unchanged as the body's Version, next to the game id cast from
        /// gameId.
        /// </summary>
        public static void GetMatchModelList(EnumGameType gameId, int version,
            System.Action<System.Exception> onException,
            System.Action<byte[]> onResult)
        {
            var req = new GetMatchModelListArgsReq()
            {
                GameId = (int)gameId,
                Version = version
            };
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskGetMatchModelList,
                Name = StrGetMatchModels
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }


        /// <summary>
        /// Sends Referee Message Request
        /// </summary>
        public static void SendMessageReq(EnumGameType gameId, string matchId, int teamId, string content, System.Action<System.Exception> onException,
           System.Action<byte[]> onResult)
        {
            // The CommandModel is built before the body here, unlike the other methods; the order
            // has no effect, since nothing is sent until SendRequest.
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskRefereeMessage,
                Name = StrSendMessage,
            };

            // teamId becomes the body's Side field and content becomes Text.
            var req = new RefereeMessageReq
            {
                GameId = (int)gameId,
                MatchId = matchId,
                Side = teamId,
                Text = content
            };

            // Like the other methods, this returns without a reply; results arrive only through
            // onResult or onException.
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
