/*
 * Runs the updater view model end to end against a throwaway install folder and a zip built on the
 * spot. The constructor fills a unique root with an install folder holding two files, an empty
 * temp folder, and a two-entry zip, then points TEMP at that temp folder. Each test passes an MD5
 * and a predicate to Start, which blocks until the predicate holds, and then checks the files on
 * disk. Dispose removes the whole root.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using FenneNia.Updater.ViewModels;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace FenneNia.Tests
{
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so every test instance, which xUnit
        /// creates per test, works in its own root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        private readonly string _install;
        private readonly string _zip;

        public UpdaterTests()
        {
            _install = Path.Combine(_root, "install");
            Directory.CreateDirectory(_install);
            Directory.CreateDirectory(Path.Combine(_root, "temp"));
            File.WriteAllText(Path.Combine(_install, "FenneNia.exe.config"), "old");
            // The zip has no entry for this file, so its unchanged text shows that unpacking only
            // overwrites the files the zip contains.
            File.WriteAllText(Path.Combine(_install, "keep.txt"), "untouched");
            _zip = Path.Combine(_root, "update-1.1.zip");
            using (var zip = new ZipOutputStream(File.Create(_zip)))
            {
                // The nested entry makes the unpack create a Modules folder, which the wrong-MD5
                // test expects never to appear.
                foreach (var entry in new[] { "FenneNia.exe.config", "Modules/new.dll" })
                {
                    zip.PutNextEntry(new ZipEntry(entry));
                    var bytes = System.Text.Encoding.UTF8.GetBytes("new " + entry);
                    zip.Write(bytes, 0, bytes.Length);
                }
            }
            // The updater downloads to %TEMP% and keeps its backups there.
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(_root, "temp"));
        }

        [Fact]
        public void RightMd5UnpacksTheUpdateOverTheInstallFolder()
        {
            var vm = Start(Md5(_zip), v => v.CurrentStatus == "解压完成");

            Assert.Equal("new FenneNia.exe.config", File.ReadAllText(Path.Combine(_install, "FenneNia.exe.config")));
            Assert.Equal("new Modules/new.dll", File.ReadAllText(Path.Combine(_install, "Modules", "new.dll")));
            Assert.Equal("untouched", File.ReadAllText(Path.Combine(_install, "keep.txt")));
            // Progress<int> reports land on the thread pool, so the last one may come after the status.
            Assert.True(TestServer.WaitFor(() => vm.CurrentPercent == 100), "percent " + vm.CurrentPercent);
        }

        [Fact]
        public void WrongMd5LeavesTheInstallFolderAsItWas()
        {
            // This is 32 hex digits in the same form as the real hash but a different value, so
            // the check fails and the test waits for a status that mentions MD5.
            Start("0123456789abcdef0123456789abcdef", v => v.CurrentStatus.Contains("MD5"));

            Assert.Equal("old", File.ReadAllText(Path.Combine(_install, "FenneNia.exe.config")));
            Assert.False(Directory.Exists(Path.Combine(_install, "Modules")));
        }

        [Fact]
        public void RollbackRestoresTheBackedUpFiles()
        {
            // Once the download is complete the files the zip replaces are backed up, before the unzip starts.
            var vm = Start(Md5(_zip), v => v.IsUnZip);
            // Overwriting the live file makes DoRollBack's result visible, since the only source
            // of "old" is the backup.
            File.WriteAllText(Path.Combine(_install, "FenneNia.exe.config"), "half written");

            Assert.True(vm.DoRollBack());
            Assert.Equal("old", File.ReadAllText(Path.Combine(_install, "FenneNia.exe.config")));
        }

        /// <summary>
        /// Starts the updater as the client does (six arguments) and waits until <paramref name="done"/> holds.
        /// The view model's callbacks run on a context that keeps the exit at the end of an update (it restarts
        /// the client through WPF, which Mono lacks) from ending the test run.
        /// </summary>
        private UpdaterViewModel Start(string md5, Func<UpdaterViewModel, bool> done)
        {
            var reached = new ManualResetEventSlim();
            UpdaterViewModel vm = null;
            var previous = SynchronizationContext.Current;
            // The context is current only while the view model is built and subscribed; the
            // finally block puts the caller's context back.
            SynchronizationContext.SetSynchronizationContext(new CatchingContext());
            try
            {
                vm = new UpdaterViewModel(new[]
                {
                    "1.0.0.0", "1.1.0.0", "http://127.0.0.1/log", new Uri(_zip).AbsoluteUri, _install.Replace(" ", "|"), md5
                });
                PropertyChangedEventHandler check = (s, e) => { if (done(vm)) reached.Set(); };
                vm.PropertyChanged += check;
                // The check runs once directly, with null event args, in case the state was
                // reached before the handler was attached.
                check(vm, null);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            // After 15 seconds the assertion fails and reports the last status.
            Assert.True(reached.Wait(15000), "updater did not reach the state: " + vm.CurrentStatus);
            return vm;
        }

        private static string Md5(string path)
        {
            using (var md5 = MD5.Create())
            using (var file = File.OpenRead(path))
                return BitConverter.ToString(md5.ComputeHash(file)).Replace("-", "").ToLowerInvariant();
        }

        public void Dispose()
        {
            try
            {
                // The delete is recursive, and an IOException is swallowed so that a file still
                // held open cannot fail the test.
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
        }

        private class CatchingContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                // Callbacks are queued to the thread pool, not run inline. Installing this context
                // on the worker means posts made from inside a callback come back here, and any
                // exception a callback throws is swallowed.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    SetSynchronizationContext(this);
                    try
                    {
                        d(state);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
