/*
 * Implements INewMatchingService with no members of its own.
 */
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class NewMatchingService : INewMatchingService
    {

    }
}
