/*
 * Holds only the game type for the race rules view, as a settable EnumGameType that raises no
 * change notification when assigned.
 */
using FenneNia.Domain;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Race.Common;
using FenneNia.Race.Models;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Domain.Entity;
using FenneNia.Race.Services;
using FenneNia.Race.Interfaces;
using FenneNia.Resources;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 比赛-规则
    /// </summary>
    public class RaceRulesViewModel : BindableBase
    {
        public EnumGameType EnumGameId { get; set; }
    }
}
