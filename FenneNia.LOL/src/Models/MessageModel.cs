/*
 * Carries one chat line for display: the sender's role, the sender's name, the text and its
 * colour.
 */
using System.Windows.Media;

namespace FenneNia.LOL.Models
{
    public class MessageModel
    {
        public string RoleName { get; set; }

        public string From { get; set; }
        
        public string Content { get; set; }

        public Color TextColor { get; set; }
    }
}
