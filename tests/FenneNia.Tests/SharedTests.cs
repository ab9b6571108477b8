using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Infrastructure;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// The shared layer's own logic: the saved player list, the password cipher and the bad-word filter.
    /// </summary>
    public class SharedTests : IDisposable
    {
        private static readonly string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "userconfig.xml");

        public SharedTests()
        {
            File.Delete(ConfigFile);
        }

        public void Dispose()
        {
            File.Delete(ConfigFile);
        }

        [Fact]
        public void SavingAKnownPlayerAgainReplacesItsEntryAndMovesItFirst()
        {
            var util = UserConfigUtil.GetInstance();
            util.SaveConfig(new UserConfigModel { Uid = 1, UserName = "alice", UserPwd = "x", RememberPwd = 1 });
            util.SaveConfig(new UserConfigModel { Uid = 2, UserName = "bob" });

            util.SaveConfig(new UserConfigModel { Uid = 1, UserName = "alice", UserPwd = null, RememberPwd = 0 });

            var configs = util.LoadAllConfigs("userconfig.xml", typeof(UserConfigModel));
            Assert.Equal(new[] { "alice", "bob" }, configs.Select(c => c.UserName));
            Assert.Null(configs[0].UserPwd);
            Assert.Equal(0, configs[0].RememberPwd);
        }

        [Fact]
        public void DescUtilDecryptsWhatItEncryptedOnlyWithTheSameKey()
        {
            const string plain = "p@ss 密码 123";
            string cipher = DescUtil.Encrypt(plain, DescUtil.GenerateKey());

            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, DescUtil.Decrypt(cipher, DescUtil.GenerateKey()));

            string wrong = null;
            try
            {
                wrong = DescUtil.Decrypt(cipher, "another key");
            }
            catch (CryptographicException)
            {
            }
            Assert.NotEqual(plain, wrong);

            // A player saved without a password has an empty UserPwd, which decrypts to "".
            Assert.Equal(string.Empty, DescUtil.Decrypt(DescUtil.Encrypt(string.Empty, "k"), "k"));
            Assert.Equal(string.Empty, DescUtil.Decrypt(null, "k"));
        }

        [Theory]
        [InlineData("good game", 0, "good game")]
        [InlineData("you FUCK off", 1, "you **** off")]
        [InlineData("傻逼 shit 傻逼", 2, "** **** **")]
        public void FilterBadWordFindsAndMasksBannedWords(string text, int found, string filtered)
        {
            Assert.Equal(found, FilterBadWord.Intiance.Find(text).Keys.Count);
            Assert.Equal(filtered, FilterBadWord.Intiance.Filter(text));
        }
    }
}
