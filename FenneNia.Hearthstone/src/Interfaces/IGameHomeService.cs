/*
 * A service contract for the game home that adds no members to IService.
 */
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IGameHomeService : IService
    {
    }
}
