/*
 * Tests StringHelpers: formatting of a monitor value with its unit, the save-and-load round trip
 * of an object through a file, null for a missing file, and the order in which ForEach visits
 * elements. The public nested Reading class is the object that is saved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using SignalIslandCommon;
using Xunit;

namespace SignalIslandTests
{
    public class CommonHelperTests
    {
        [Fact]
        public void MonitorValuesAreFormattedWithoutBraces()
        {
            // The invariant culture makes the decimal point '.', and the finally restores the
            // thread's culture so later tests keep theirs.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // "{0.0}" keeps one decimal place, so 12.34 gives "12.3", with the unit after a
                // space.
                Assert.Equal("12.3 V", StringHelpers.FormatMonitorValue("{0.0}", "V", 12.34m));
                // An empty format keeps no decimals: 12.34 gives "12".
                Assert.Equal("12 V", StringHelpers.FormatMonitorValue(string.Empty, "V", 12.34m));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ObjectsMakeTheRoundTripThroughAnXmlFile()
        {
            // GetTempFileName creates an empty file, so the finally deletes it even when an assert
            // fails.
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(StringHelpers.SerializeToFile(path, new Reading { Name = "core 0", Frequency = 3400 }));

                var reading = (Reading)StringHelpers.DeserializeFile(path, typeof(Reading));

                Assert.Equal("core 0", reading.Name);
                Assert.Equal(3400, reading.Frequency);

                // Nothing to serialise fails and leaves the file as it was.
                Assert.False(StringHelpers.SerializeToFile(path, null));
                // Loading again proves that the failed save left the earlier content in place.
                Assert.Equal("core 0", ((Reading)StringHelpers.DeserializeFile(path, typeof(Reading))).Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DeserializeFileGivesNullWithoutAFile()
        {
            // Neither an empty path nor a file that does not exist throws; both give null.
            Assert.Null(StringHelpers.DeserializeFile(string.Empty, typeof(Reading)));
            Assert.Null(StringHelpers.DeserializeFile(Path.Combine(Path.GetTempPath(), "no-such-file.xml"), typeof(Reading)));
        }

        [Fact]
        public void ForEachRunsInOrder()
        {
            var seen = new List<int>();

            // The input is deliberately unsorted, so the result only matches if elements are
            // visited first to last.
            new[] { 3, 1, 2 }.ForEach(seen.Add);

            Assert.Equal(new[] { 3, 1, 2 }, seen);
        }

        public class Reading
        {
            public string Name { get; set; }

            public long Frequency { get; set; }
        }
    }
}
