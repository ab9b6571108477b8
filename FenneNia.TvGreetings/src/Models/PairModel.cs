/*
 * Pairs an integer id with a string value, with no behaviour.
 */
namespace FenneNia.TvGreetings.Models
{
    public class PairModel
    {
        public int Id { get; set; }

        public string Value { get; set; }
    }
}
