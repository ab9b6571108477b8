/*
 * Represents a selectable item with an id, labels, an icon path and a bindable content element.
 */
using System.Windows;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Race.Models
{
    public class ItemModel : BindableBase
    {
        public ItemModel()
        {
            // Content starts as an empty FrameworkElement, so bindings have an element before any
            // other is set.
            _content = new FrameworkElement();
        }

        public string Uid { get; set; }
        public int Type { get; set; }
        public int Index { get; set; }
        public string DisplayName { get; set; }
        public string NickName { get; set; }
        public string IconPath { get; set; }

        private FrameworkElement _content;
        public FrameworkElement Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value);}
        }

        /// <summary>
        /// Lets lists without a template show DisplayName.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
