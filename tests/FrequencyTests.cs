/*
 * Tests the frequency managers and the core bars' view model against the test model from
 * ProgramTest. It covers reading the package or one core, the four graphics values, how the turbo
 * and non-turbo bars are filled, and how the Turbo10StyleDisplay preference switches the speed
 * step display.
 */
using System.Windows.Threading;
using SignalIslandUi.Exceptions;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Models;
using SignalIslandUi.ViewModels;
using Xunit;

namespace SignalIslandTests
{
    public class FrequencyTests : ProgramTest
    {
        public FrequencyTests()
            : base("Turbo10StyleDisplay")
        {
        }

        [Fact]
        public void TurboManagerReadsThePackageOrACore()
        {
            this.Model.SetTurbo(2000, 2600, 800, 3000);
            this.Model.Frequencies.AddRange(new long[] { 2600, 1600 });

            // "*" reads the package value and "1" reads the second entry of Frequencies. "2" is
            // past the two entries and throws.
            Assert.Equal(2600, new TurboFrequencyManager("*").CurrentFrequency);
            Assert.Equal(1600, new TurboFrequencyManager("1").CurrentFrequency);
            Assert.Throws<InvalidCoreException>(() => new TurboFrequencyManager("2").CurrentFrequency);
        }

        [Fact]
        public void GraphicsManagerReadsTheGraphicsValues()
        {
            // The assertions read the first four arguments back as current, minimum, maximum and
            // base frequency.
            this.Model.GraphicsData = new GraphicsDataRaw(850, 650, 1350, 900, false, false, false);
            var manager = new GraphicsFrequencyManager();

            Assert.Equal(850, manager.CurrentFrequency);
            Assert.Equal(650, manager.MinimumFrequency);
            Assert.Equal(1350, manager.MaximumFrequency);
            Assert.Equal(900, manager.BaseFrequency);
        }

        [Fact]
        public void CoreBarsFollowTheCurrentFrequency()
        {
            this.Model.SetTurbo(2000, 1400, 800, 3000);
            var bars = new ThreadControlViewModel(Dispatcher.CurrentDispatcher) { FrequencyManager = new TurboFrequencyManager("*") };

            // The numbers fit (1400 - 800) / (2000 - 800) = 0.5: the current value sits halfway
            // between the minimum and the base. It stays under the base, so the turbo bar is
            // empty.
            Assert.Equal(0.5, bars.CurrentNonTurboUtilization, 6);
            Assert.Equal(0.0, bars.CurrentTurboUtilization, 6);

            // Resume is called after the change, so the bars read 2600 before the asserts. The
            // non-turbo bar is full, and (2600 - 2000) / (3000 - 2000) = 0.6.
            this.Model.SetTurbo(2000, 2600, 800, 3000);
            bars.Resume();

            Assert.Equal(1.0, bars.CurrentNonTurboUtilization, 6);
            Assert.Equal(0.6, bars.CurrentTurboUtilization, 6);
        }

        [Fact]
        public void UtilizationIsClampedAndNeedsARange()
        {
            var bars = new ThreadControlViewModel(Dispatcher.CurrentDispatcher);
            var manager = new TestFrequencyManager { MinimumFrequency = 800, BaseFrequency = 2000, MaximumFrequency = 3000 };

            // The expectations fit an argument in GHz against frequencies in MHz, since 2.5 must
            // reach the 2000 base. A value below the minimum gives 0.05, not 0, and values past
            // either end are clamped.
            Assert.Equal(0.05, bars.CalculateSpeedstepUtilization(manager, 0.5), 6);
            Assert.Equal(1.0, bars.CalculateSpeedstepUtilization(manager, 2.5), 6);
            Assert.Equal(0.0, bars.CalculateTurboUtilization(manager, 1.5), 6);
            Assert.Equal(1.0, bars.CalculateTurboUtilization(manager, 3.5), 6);

            // When the minimum, base and maximum are equal there is no range to divide by: the
            // speed step bar counts as full and the turbo bar as empty.
            var noRange = new TestFrequencyManager { MinimumFrequency = 2000, BaseFrequency = 2000, MaximumFrequency = 2000 };
            Assert.Equal(1.0, bars.CalculateSpeedstepUtilization(noRange, 2.0), 6);
            Assert.Equal(0.0, bars.CalculateTurboUtilization(noRange, 2.0), 6);
        }

        [Fact]
        public void SpeedStepDisplayIsTheInverseOfTurbo10StyleDisplay()
        {
            var bars = new ThreadControlViewModel(Dispatcher.CurrentDispatcher);
            Assert.True(bars.IsSpeedStepDisplayEnabled);

            // The existing instance follows the written preference as well as a new one does, so
            // the view model reacts to preference changes.
            this.Preferences.Write("Turbo10StyleDisplay", "True");
            Assert.False(bars.IsSpeedStepDisplayEnabled);
            Assert.False(new ThreadControlViewModel(Dispatcher.CurrentDispatcher).IsSpeedStepDisplayEnabled);
        }
    }
}
