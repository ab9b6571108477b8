/*
 * WPF validation rule for an account name typed into a bound field.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace FenneNia.Hearthstone.Validations
{
    public class AccountValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string quote = value as string;
            // Null or empty input is accepted, so a blank field passes.
            if(!string.IsNullOrEmpty(quote)){
                // The text must end with '#' followed by two to nine digits: 'Mage#9854' passes,
                // 'Mage#9' fails.
                if (!Regex.IsMatch(quote, @"^.*#[0-9]\d{1,8}$")){
                    return new ValidationResult(false, "输入正确的战网账号格式\r\n例：大图书馆的魔术师#9854！");
                }
            }
            return new ValidationResult(true, null);
        }
    }
}
