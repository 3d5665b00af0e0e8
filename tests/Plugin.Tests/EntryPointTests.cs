/*
 * Tests drive the plug-in's EntryPoint through the host's PluginContext, using a recording ILog
 * that turns each call into a "LEVEL message" line and an IOperationService whose terminal can be
 * cleared. xUnit builds a new instance for each test, so each test starts with an empty log and a
 * fresh terminal. The tests check the start and stop lines in the host log, the host tags on
 * Sentry events, that a failed start still leaves a disposable plug-in, and how IikoSink maps
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin.Extension;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class, so the tests, which share Serilog's Log, Sentry and the host's PluginContext,
    /// run one at a time.
    /// </summary>
    public class EntryPointTests
    {
        private readonly HostLog hostLog = new HostLog();
        private readonly HostOperations operations = new HostOperations();

        public EntryPointTests()
        {
            // These must be set before any EntryPoint is created, so that each plug-in uses this
            // test's log and operations rather than those left by the previous test.
            PluginContext.Log = hostLog;
            PluginContext.Operations = operations;
        }

        [Fact]
        public void StartLogsToHostAndTagsSentryEvents()
        {
            using (new EntryPoint())
            {
                Assert.Contains("WARN Start project:\"iiko-ixtano\", version:\"0.5.3\", env:\"dev\"", hostLog.Lines);
                SentryEvent seen = null;
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
                {
                    // Keeps the event and drops it, so nothing is sent.
                    seen = e;
                    return null;
                }));
                // This goes through Serilog's static Log, so the test expects EntryPoint to have
                // routed it to Sentry with the host tags.
                Log.Error("after start");
                Assert.Equal("after start", seen.Message.Message);
                Assert.Equal(operations.Terminal.Id.ToString(), seen.Tags["TerminalId"]);
                Assert.Equal("Front 1", seen.Tags["TerminalName"]);
                Assert.Equal("Cafe", seen.Tags["RestaurantName"]);
                Assert.Equal("D-7", seen.Tags["DepartmentCode"]);
            }
        }

        [Fact]
        public void StartFailureReachesHostLogAndPluginStillDisposes()
        {
            // With no terminal, GetHostTerminal throws, so start fails after the host log is
            // connected and writes one two-argument Error line.
            operations.Terminal = null;
            var plugin = new EntryPoint();
            Assert.Equal("ERROR no host terminal (InvalidOperationException)", Assert.Single(hostLog.Lines));
            plugin.Dispose();
            Assert.Equal("INFO Plugin stopped.", hostLog.Lines[1]);
        }

        [Fact]
        public void StopLogsToHostAndDetachesSerilog()
        {
            new EntryPoint().Dispose();
            Assert.Equal("INFO Plugin stopped.", hostLog.Lines[hostLog.Lines.Count - 1]);
            var count = hostLog.Lines.Count;
            // After Dispose, a Serilog warning must add no host line, so the count stays the same.
            Log.Warning("after stop");
            Assert.Equal(count, hostLog.Lines.Count);
        }

        [Fact]
        public void IikoSinkMapsLevelsAndUsesFormatProvider()
        {
            var logger = new LoggerConfiguration()
                         .MinimumLevel.Verbose()
                         .WriteTo.IikoSink(new NumberFormatInfo { NumberDecimalSeparator = "," })
                         .CreateLogger();
            logger.Error(new ArgumentException("bad"), "e {Value}", 1.5);
            logger.Error("e");
            logger.Information("i");
            logger.Fatal("f");
            logger.Warning("w");
            logger.Debug("d");
            logger.Verbose("v");
            // Fatal, Debug and Verbose all become WARN, and 1.5 is printed with the given comma as
            // "1,5".
            Assert.Equal(
                new[] { "ERROR e 1,5 (ArgumentException)", "ERROR e", "INFO i", "WARN f", "WARN w", "WARN d", "WARN v" },
                hostLog.Lines);
        }

        private sealed class HostLog : ILog
        {
            public List<string> Lines { get; } = new List<string>();

            public void Info(string message) => Lines.Add("INFO " + message);
            public void Warn(string message) => Lines.Add("WARN " + message);
            public void Error(string message) => Lines.Add("ERROR " + message);
            public void Error(string message, Exception exception) =>
                Lines.Add($"ERROR {message} ({exception.GetType().Name})");
        }

        private sealed class HostOperations : IOperationService
        {
            public Terminal Terminal { get; set; } = new Terminal(Guid.NewGuid(), "Front 1");

            public Terminal GetHostTerminal() => Terminal ?? throw new InvalidOperationException("no host terminal");
            public Restaurant GetHostRestaurant() => new Restaurant("Cafe", "D-7");
        }
    }
}
