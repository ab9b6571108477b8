/*
 * Carries the settings for creating a race: game and area, creator, mode, name, password, prize
 * amount and type, enrollment window and format, and a list of agenda stages.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Race {
    public class CreateRaceReq : IMessage {
        public long GameId { get; set; }
        public long AreaId { get; set; }
        public long CreateMatchUserId { get; set; }
        public int MatchModel { get; set; }
        public string MatchName { get; set; }
        public string MatchPwd { get; set; }
        public byte ContestType { get; set; }
        public double WealthNumber { get; set; }
        public byte WealthNumberType { get; set; }
        public string EnrollBeginTime { get; set; }
        public string EnrollEndTime { get; set; }
        public int EnrollType { get; set; }
        public int EnrollTeamCount { get; set; }
        public int BoCount { get; set; }
        public int JuIntervalTime { get; set; }
        public int EnrollFeeType { get; set; }
        public List<MatchAgendaEntity> MatchAgendaList { get; set; }
        
    }
    /// <summary>
    /// One stage of the agenda. BeginTime is a long here, while the enrollment times in
    /// CreateRaceReq are strings, so the two kinds of time use different forms.
    /// </summary>
    public class MatchAgendaEntity
    {
        public string MatchStage { get; set; }
        public int BoCount { get; set; }
        public long BeginTime { get; set; }
        public int IntervalType { get; set; }
        public int IntervalTime { get; set; }
    }
}
