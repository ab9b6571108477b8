/*
 * Declares an empty model class with no members or behaviour.
 */
namespace FenneNia.TvGreetings.Models
{
    public class RefereeModel
    {

    }
}
