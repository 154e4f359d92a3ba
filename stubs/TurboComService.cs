// Stand-in for the turbo data COM service, a Windows device host that reads the processor's
// registers and is not rebuilt here. Every value it returns comes from turbo-readings.txt beside
// the program, read again at each call, so an edited file shows at the next poll.
namespace SignalIslandUi.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Threading;

    internal class TurboComService : ITurboData, ITurboData2, ITurboData3
    {
        private const string READINGSFILE = "turbo-readings.txt";

        private static int lastSessionId;

        private readonly HashSet<uint> openSessions = new HashSet<uint>();

        public void GetProcessorInfo(out uint processorIdOut, out double orgBaseFreq, out double curBaseFreq, out uint maxNumBins, out double sizeOfBin, out uint numCores, out ushort supportsTurboBoost, out ushort turboBoostEnabled)
        {
            throw new NotSupportedException();
        }

        public void GetProcessorInfo2(out uint processorIdOut, out double orgBaseFreq, out double curBaseFreq, out double curMinSpeedStepFreq, out uint maxNumBins, out double sizeOfBin, out uint numCores, out ushort supportsTurboBoost, out ushort turboBoostEnabled)
        {
            IDictionary<string, string> readings = ReadReadings();
            processorIdOut = Unsigned(readings, "processorId");
            orgBaseFreq = Number(readings, "orgBaseFreq");
            curBaseFreq = Number(readings, "curBaseFreq");
            curMinSpeedStepFreq = Number(readings, "curMinSpeedStepFreq");
            maxNumBins = Unsigned(readings, "maxNumBins");
            sizeOfBin = Number(readings, "sizeOfBin");
            numCores = Unsigned(readings, "numCores");
            supportsTurboBoost = (ushort)Unsigned(readings, "supportsTurboBoost");
            turboBoostEnabled = (ushort)Unsigned(readings, "turboBoostEnabled");
        }

        public void OpenTurboBoostSession(out uint sessionIdOut)
        {
            sessionIdOut = (uint)Interlocked.Increment(ref lastSessionId);
            lock (this.openSessions)
            {
                this.openSessions.Add(sessionIdOut);
            }
        }

        public void CloseTurboBoostSession(uint sessionId)
        {
            lock (this.openSessions)
            {
                this.openSessions.Remove(sessionId);
            }
        }

        public void GetTurboBoostData(uint sessionId, out uint numberActiveBins, out uint numberOfActiveCores)
        {
            this.CheckSession(sessionId);
            IDictionary<string, string> readings = ReadReadings();
            numberActiveBins = Unsigned(readings, "activeBins");
            numberOfActiveCores = Unsigned(readings, "activeThreads");
        }

        public void GetProcessorFrequency(uint sessionId, double[] frequency, out uint numProcessors)
        {
            this.CheckSession(sessionId);
            string[] values = Text(ReadReadings(), "coreFrequencies").Split(',');
            numProcessors = (uint)Math.Min(values.Length, frequency.Length);
            for (int i = 0; i < numProcessors; i++)
            {
                frequency[i] = double.Parse(values[i], CultureInfo.InvariantCulture);
            }
        }

        public void GetBrandString(out string brandString)
        {
            brandString = Text(ReadReadings(), "brandString");
        }

        public void GetGraphicsData(out uint currentGraphicsFrequency, out uint minGraphicsFrequency, out uint maxGraphicsFrequency, out uint baseGraphicsFrequency, out uint isDiscreteGraphicsEnabled, out uint isDiscreteGraphicsActive, out uint isMediaEncodingActive)
        {
            IDictionary<string, string> readings = ReadReadings();
            currentGraphicsFrequency = Unsigned(readings, "currentGraphicsFrequency");
            minGraphicsFrequency = Unsigned(readings, "minGraphicsFrequency");
            maxGraphicsFrequency = Unsigned(readings, "maxGraphicsFrequency");
            baseGraphicsFrequency = Unsigned(readings, "baseGraphicsFrequency");
            isDiscreteGraphicsEnabled = Unsigned(readings, "isDiscreteGraphicsEnabled");
            isDiscreteGraphicsActive = Unsigned(readings, "isDiscreteGraphicsActive");
            isMediaEncodingActive = Unsigned(readings, "isMediaEncodingActive");
        }

        public void GetPciVendorDeviceIds(out ushort vendorId, out ushort deviceId)
        {
            IDictionary<string, string> readings = ReadReadings();
            vendorId = (ushort)Unsigned(readings, "pciVendorId");
            deviceId = (ushort)Unsigned(readings, "pciDeviceId");
        }

        private void CheckSession(uint sessionId)
        {
            lock (this.openSessions)
            {
                if (!this.openSessions.Contains(sessionId))
                {
                    throw new ArgumentException("No open session " + sessionId, "sessionId");
                }
            }
        }

        /// <summary>
        /// Reads "name = value" lines; blank lines and lines starting with '#' are skipped.
        /// </summary>
        private static IDictionary<string, string> ReadReadings()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(TurboComService).Assembly.Location), READINGSFILE);
            var readings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int separator = text.IndexOf('=');
                if (text.Length > 0 && !text.StartsWith("#", StringComparison.Ordinal) && separator > 0)
                {
                    readings[text.Substring(0, separator).Trim()] = text.Substring(separator + 1).Trim();
                }
            }

            return readings;
        }

        private static string Text(IDictionary<string, string> readings, string name)
        {
            string value;
            if (!readings.TryGetValue(name, out value))
            {
                throw new InvalidDataException(READINGSFILE + " has no value for " + name);
            }

            return value;
        }

        private static double Number(IDictionary<string, string> readings, string name)
        {
            return double.Parse(Text(readings, name), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whole numbers are decimal, or hexadecimal with a 0x prefix.
        /// </summary>
        private static uint Unsigned(IDictionary<string, string> readings, string name)
        {
            string value = Text(readings, name);
            return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? Convert.ToUInt32(value.Substring(2), 16)
                : uint.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
