/*
 * Checks that Logging's warnings and errors, and Error.Check's failed assertions, come out through
 * System.Diagnostics.Trace carrying their level names. It also checks that ConsoleLogging prints
 * the level and the text. A listener added for each test collects the traced lines. Each test then
 * keeps only the lines that contain its own GUID token, so output from other code does not count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SignalIslandCommon;
using SignalIslandCommon.Interfaces;
using Xunit;

namespace SignalIslandTests
{
    public class LoggingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own listener and
        /// token.
        /// </summary>
        readonly LineListener listener = new LineListener();
        readonly string token = Guid.NewGuid().ToString("N");

        public LoggingTests()
        {
            Trace.Listeners.Add(this.listener);
        }

        public void Dispose()
        {
            // Trace.Listeners is static; without this removal, every finished test would leave a
            // listener that keeps collecting.
            Trace.Listeners.Remove(this.listener);
        }

        IEnumerable<string> Logged()
        {
            return this.listener.Lines.Where(line => line.Contains(this.token));
        }

        [Fact]
        public void WarningsAndErrorsReachTheDiagnosticsLoggerWithTheirLevels()
        {
            Logging.LogWarning("warning " + this.token);
            Logging.LogError("error " + this.token);

            // Exactly two lines carry the token, one for each call.
            Assert.Equal(2, this.Logged().Count());
            Assert.Contains(this.Logged(), line => line.Contains("levWARNING") && line.Contains("warning " + this.token));
            Assert.Contains(this.Logged(), line => line.Contains("levERROR") && line.Contains("error " + this.token));
        }

        [Fact]
        public void CheckLogsAnAssertionOnlyWhenFalse()
        {
            Error.Check(true, "held " + this.token);
            Error.Check(false, "failed " + this.token);

            // The substring drops whatever precedes the text, such as the log GUID and level. Only
            // the failed check logged a line, and that line is prefixed with "ASSERTION: ".
            Assert.Equal(new[] { "ASSERTION: failed " + this.token }, this.Logged().Select(line => line.Substring(line.IndexOf("ASSERTION", StringComparison.Ordinal))));
            // Single also fails if the true check logged anything.
            Assert.Contains("levERROR", this.Logged().Single());
        }

        [Fact]
        public void ConsoleLoggingPrintsTheLevelByName()
        {
            // Console.Out is restored in the finally so later tests print to the real console
            // again.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                new ConsoleLogging().LogString(LoggingLevel.Warning, "disk low", "ignored");
            }
            finally
            {
                Console.SetOut(console);
            }

            // The expected line holds the level name, " : " and the text, and nothing of the third
            // argument.
            Assert.Equal("Warning : disk low" + Environment.NewLine, output.ToString());
        }

        class LineListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();

            public override void Write(string message)
            {
                // Trace can call the listener from any thread that logs, so the list is locked.
                lock (this.Lines)
                {
                    this.Lines.Add(message);
                }
            }

            /// <summary>
            /// WriteLine goes through Write, so each traced line becomes one entry without a
            /// newline.
            /// </summary>
            public override void WriteLine(string message)
            {
                this.Write(message);
            }
        }
    }
}
