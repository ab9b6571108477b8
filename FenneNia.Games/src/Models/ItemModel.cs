/*
 * Holds one game entry: identifying and display fields plus a bindable content element. Entries
 * sort by Index and count as equal when their Uid strings match.
 */
using System;
using System.Windows;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Games.Models
{
    public class ItemModel : BindableBase, IComparable<ItemModel>, IEquatable<ItemModel>
    {
        /// <summary>
        /// Set to an empty FrameworkElement in the constructor, so Content is non-null before any
        /// caller assigns it.
        /// </summary>
        private FrameworkElement _content;

        public ItemModel()
        {
            _content = new FrameworkElement();
        }

        public string Uid { get; set; }

        public int Type { get; set; }

        public int Index { get; set; }

        public string DisplayName { get; set; }

        public string NickName {get;set;}
 
        public string IconPath { get; set; }

        public FrameworkElement Content
        {
            set { this.SetProperty(ref _content, value); }
            get { return _content; }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Orders by Index alone, so Index 2 against Index 5 gives a negative result.
        /// </summary>
        public int CompareTo(ItemModel other)
        {
            if (Index == other.Index)
            {
                return 0;
            }
            return Index.CompareTo(other.Index);
        }

        /// <summary>
        /// Only Uid is compared, so two entries with the same Uid but a different Index or
        /// DisplayName still count as equal.
        /// </summary>
        public bool Equals(ItemModel other)
        {
            if (Uid.Equals(other.Uid))
            {
                return true;
            }
            return false;
        }
    }
}
