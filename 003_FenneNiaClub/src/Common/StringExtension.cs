namespace FenneNia.Club.Common
{
    public static class StringExtension
    {
        /// <summary>
        /// 显示宽度：双字节字符（如汉字）算2，其余算1
        /// </summary>
        public static int GetStringWidth(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            var width = 0;
            foreach (var c in value)
            {
                width += c > 0xFF ? 2 : 1;
            }
            return width;
        }
    }
}
