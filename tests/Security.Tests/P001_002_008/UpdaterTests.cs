/*
 * Runs the updater check with an executable path next to the test binaries, and again with a path
 * that does not exist.
 */
using System;
using System.IO;
using BelviLix.Plugins.Services;
using Xunit;

namespace Security.Tests.P001_002_008
{
    public class UpdaterTests
    {
        [Fact]
        public void CheckRunsTheUpdaterBesideThePluginAndReadsItsAnswer()
        {
            var beside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginUpdater.exe");
            Assert.Equal(0, new Updater(beside, "mcrev", "Dalvivia BelviLix plugin for Revit", "Dalvivia", true).Check(false));
            // With no executable at the path and true passed, Check is still expected to return 0
            // rather than fail.
            Assert.Equal(0, new Updater(beside + ".missing", "mcrev", "Dalvivia BelviLix plugin for Revit", "Dalvivia", true).Check(true));
        }
    }
}
