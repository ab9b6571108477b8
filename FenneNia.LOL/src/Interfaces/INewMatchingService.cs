/*
 * Matching view service; it declares no calls.
 */
namespace FenneNia.LOL.Interfaces
{
    public interface INewMatchingService
    {
    }
}
