/*
 * Simple pairing of a numeric id with its text value.
 */
namespace FenneNia.LOLReferee.Models
{
    public class PairModel
    {
        public int Id { get; set; }

        public string Value { get; set; }
    }
}
