/*
 * A bindable name and value pair; each setter notifies bound views through SetProperty.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Club.Models
{
    /// <summary>
    /// 名称与值（游戏、职务、模块、战队长等）
    /// </summary>
    public class BasicInfo : BindableBase
    {
        private string _name;
        private string _value;

        public string Name { get => _name; set => SetProperty(ref _name, value); }

        /// <summary>
        /// Value is text, so numeric Ids are stored here as strings.
        /// </summary>
        public string Value { get => _value; set => SetProperty(ref _value, value); }
    }
}
