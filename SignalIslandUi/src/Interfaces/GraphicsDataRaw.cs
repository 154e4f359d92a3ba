/*
 * Holds one snapshot of graphics clock frequencies and three graphics state flags as a plain value
 * type. The constructor fills every field at once, and the properties expose those fields
 * read-only to outside code, so a snapshot can't be altered after it is built.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Interfaces
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order when the struct is marshaled, so
    /// reordering, adding or removing a field changes the layout that any native counterpart must
    /// match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GraphicsDataRaw
    {
        int currentGraphicsFrequency;
        int minGraphicsFrequency;
        int maxGraphicsFrequency;
        int baseGraphicsFrequency;
        /// <summary>
        /// Under default marshaling each bool field becomes a four-byte Win32 BOOL rather than a
        /// single byte.
        /// </summary>
        bool isDiscreteGraphicsEnabled;
        bool isDiscreteGraphicsActive;
        bool isMediaEncodingActive;

        public int CurrentGraphicsFrequency
        {
            get { return this.currentGraphicsFrequency; }
            private set { this.currentGraphicsFrequency = value; }
        }

        public int MinGraphicsFrequency
        {
            get { return this.minGraphicsFrequency; }
            private set { this.minGraphicsFrequency = value; }
        }

        public int MaxGraphicsFrequency
        {
            get { return this.maxGraphicsFrequency; }
            private set { this.maxGraphicsFrequency = value; }
        }

        public int BaseGraphicsFrequency
        {
            get { return this.baseGraphicsFrequency; }
            private set { this.baseGraphicsFrequency = value; }
        }

        public bool IsDiscreteGraphicsEnabled
        {
            get { return this.isDiscreteGraphicsEnabled; }
            private set { this.isDiscreteGraphicsEnabled = value; }
        }

        public bool IsDiscreteGraphicsActive
        {
            get { return this.isDiscreteGraphicsActive; }
            private set { this.isDiscreteGraphicsActive = value; }
        }

        public bool IsMediaEncodingActive
        {
            get { return this.isMediaEncodingActive; }
            private set { this.isMediaEncodingActive = value; }
        }

        /// <summary>
        /// A default instance made without this constructor holds zero for every frequency and
        /// false for every flag.
        /// </summary>
        public GraphicsDataRaw(int currentGraphicsFrequency, int minGraphicsFrequency, int maxGraphicsFrequency, int baseGraphicsFrequency, bool isDiscreteGraphicsEnabled, bool isDiscreteGraphicsActive, bool isMediaEncodingActive)
        {
            this.currentGraphicsFrequency = currentGraphicsFrequency;
            this.minGraphicsFrequency = minGraphicsFrequency;
            this.maxGraphicsFrequency = maxGraphicsFrequency;
            this.baseGraphicsFrequency = baseGraphicsFrequency;
            this.isDiscreteGraphicsEnabled = isDiscreteGraphicsEnabled;
            this.isDiscreteGraphicsActive = isDiscreteGraphicsActive;
            this.isMediaEncodingActive = isMediaEncodingActive;
        }

    }
}
