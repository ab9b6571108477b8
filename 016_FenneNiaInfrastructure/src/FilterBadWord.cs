/*
 * 敏感词过滤：Filter 把词表中的词替换为 "*"。仓库里没有词表，词表为空时原样返回。
 */
using System.Collections.Generic;

namespace FenneNia.Infrastructure
{
    public class FilterBadWord
    {
        private static readonly FilterBadWord _instance = new FilterBadWord();

        public static FilterBadWord Intiance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 敏感词表
        /// </summary>
        public List<string> Words { get; } = new List<string>();

        public string Filter(string text)
        {
            foreach (var word in Words)
            {
                if (!string.IsNullOrEmpty(word))
                    text = text.Replace(word, new string('*', word.Length));
            }
            return text;
        }
    }
}
