/*
 * Pairs a numeric command id with a name, and ToString returns the name.
 */
namespace FenneNia.Domain.Models
{
    public class CommandModel
    {
        public short Id { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
