/*
 * Declares an empty internal class with no members or behavior.
 */
namespace FenneNia.Race.Models
{
    class CreateRaceInfoViewModel
    {
    }
}
