/*
 * One chat line to display: the sender's role and name, the text, and the colour to draw it in.
 */
using System.Windows.Media;

namespace FenneNia.Hearthstone.Models
{
    public class MessageModel
    {
        public string RoleName { get; set; }
        public string From { get; set; }
        public string Content { get; set; }
        public Color TextColor{ get; set; }
    }
}
