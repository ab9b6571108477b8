/*
 * Finds and masks words from a fixed built-in list in chat text, matching with a case-insensitive
 * ordinal comparison. One shared instance is exposed through Intiance, and it keeps no state
 * between calls. Find counts occurrences per word. Filter replaces each occurrence with as many
 * '*' as the word has characters, so the text length is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 敏感词过滤（不区分大小写）
    /// </summary>
    public class FilterBadWord
    {
        private static readonly FilterBadWord _instance = new FilterBadWord();

        // 敏感词表
        private static readonly string[] Words =
        {
            "fuck", "shit", "bitch", "傻逼", "操你妈", "草泥马", "王八蛋"
        };

        private FilterBadWord()
        {
        }

        public static FilterBadWord Intiance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 找出文本里的敏感词：敏感词 → 出现次数；没有时为空表。
        /// </summary>
        public Dictionary<string, int> Find(string text)
        {
            var found = new Dictionary<string, int>();
            if (string.IsNullOrEmpty(text))
            {
                return found;
            }

            foreach (string word in Words)
            {
                int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    int count;
                    found.TryGetValue(word, out count);
                    found[word] = count + 1;
                    // The search resumes after the end of the match, so matches never overlap;
                    // "SHITshit" counts "shit" twice.
                    index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return found;
        }

        /// <summary>
        /// 把文本里的敏感词换成同样长度的 *。
        /// </summary>
        public string Filter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var result = new StringBuilder(text);
            foreach (string word in Words)
            {
                // Positions come from the original text, not the partly masked builder, so a word
                // overlapping an already masked span is still found and starred.
                int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    for (int i = 0; i < word.Length; i++)
                    {
                        result[index + i] = '*';
                    }
                    index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return result.ToString();
        }
    }
}
