/*
 * Plain data holder pairing a numeric model id with its name.
 */
namespace FenneNia.Client.Models
{
    public class BasicModel
    {
        public int ModelId { get; set; }

        public string ModelName { get; set; }
    }
}
