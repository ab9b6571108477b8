/*
 * Holds a single named stake entry as a plain settable property.
 */
namespace FenneNia.LOL.Models
{
    public class StakeItemModel
    {
        public string Name { get; set; }
    }
}
