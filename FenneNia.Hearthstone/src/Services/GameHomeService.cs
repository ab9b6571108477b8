/*
 * Implements the home-screen service interface and adds no members of its own.
 */
using FenneNia.Domain.Interfaces;
using FenneNia.Hearthstone.Interfaces;

namespace FenneNia.Hearthstone.Services
{
    class GameHomeService : IGameHomeService, IService
    { 
    }
}
