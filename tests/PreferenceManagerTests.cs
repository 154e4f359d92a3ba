/*
 * Tests the preference manager through ProgramTest's Preferences: writing and reading back,
 * defaults, a value of the wrong type, TryRead, and the change event. It also tests the startup
 * shortcut and the size menu of WindowSizePreferences, which derives the selected size from the
 * stored dimensions.
 */
using SignalIslandUi.Interfaces;
using SignalIslandUi.Utilities;
using SignalIslandUi;
using Xunit;

namespace SignalIslandTests
{
    public class PreferenceManagerTests : ProgramTest
    {
        public PreferenceManagerTests()
            : base("TestText", "TestList", "AnimationDuration", "SmallWindowDimensions", "LnkName",
                   "CurrentWindowDimensions", "LargeWindowDimensions")
        {
        }

        [Fact]
        public void WrittenValuesReadBack()
        {
            this.Preferences.Write("TestText", "abc");
            // The elements themselves contain commas, so the stored list must keep element
            // boundaries rather than split on commas.
            this.Preferences.Write("TestList", new[] { "First,Tests", "Second,Tests" });

            Assert.Equal("abc", this.Preferences.Read<string>("TestText"));
            Assert.Equal(new[] { "First,Tests", "Second,Tests" }, this.Preferences.Read<string[]>("TestList"));
        }

        [Fact]
        public void AbsentNameGivesItsDefault()
        {
            // Nothing is stored under this name, so the default comes back.
            Assert.Equal("128,135", this.Preferences.Read<string>("SmallWindowDimensions"));
        }

        [Fact]
        public void ValueOfTheWrongTypeIsDeletedAndTheDefaultReturned()
        {
            this.Preferences.Write("AnimationDuration", 250);

            // An int stored where a string is read is removed, and the default "300" is returned.
            Assert.Equal("300", this.Preferences.Read<string>("AnimationDuration"));
            Assert.Null(StoredValue("AnimationDuration"));
        }

        [Fact]
        public void TryReadFailsForANameWithoutDefault()
        {
            string value;

            // LnkName has no default, so TryRead reports false and sets value to null.
            Assert.False(this.Preferences.TryRead("LnkName", out value));
            Assert.Null(value);
        }

        [Fact]
        public void WriteAnnouncesTheChange()
        {
            PreferenceChangedEventArgs change = null;
            this.Preferences.PreferenceChanged += (sender, e) => change = e;

            this.Preferences.Write("TestText", "changed");

            // The event carries both the name and the new value.
            Assert.Equal("TestText", change.PreferenceName);
            Assert.Equal("changed", change.PreferenceValue);
        }

        [Fact]
        public void StartupShortcutNeedsLnkName()
        {
            Assert.False(this.Preferences.IsStartupEnabled);

            // With no LnkName there is no shortcut to create, so enabling and disabling both leave
            // startup off.
            this.Preferences.EnableLoadOnStartup();
            Assert.False(this.Preferences.IsStartupEnabled);

            this.Preferences.DisableLoadOnStartup();
            Assert.False(this.Preferences.IsStartupEnabled);
        }

        [Fact]
        public void SizeMenuChecksTheSizeOfTheCurrentDimensions()
        {
            var menu = new WindowSizePreferences();
            int changes = 0;
            menu.PropertyChanged += (sender, e) => changes++;

            // With nothing stored, the default current dimensions equal Large's ("378,400"), not
            // Small's "128,135".
            Assert.Equal(WindowSize.Large, menu.SelectedWindowSize);

            this.Preferences.Write("CurrentWindowDimensions", "128,135");
            Assert.Equal(WindowSize.Small, menu.SelectedWindowSize);
            // The name ends in "WindowDimensions", so the write raises exactly one
            // PropertyChanged.
            Assert.Equal(1, changes);

            this.Preferences.Write("CurrentWindowDimensions", "200,200");
            // "200,200" matches none of the stored sizes, so nothing is selected.
            Assert.Null(menu.SelectedWindowSize);

            // The setter copies Large's stored dimensions into CurrentWindowDimensions.
            menu.SelectedWindowSize = WindowSize.Large;
            Assert.Equal("378,400", this.Preferences.Read<string>("CurrentWindowDimensions"));
        }
    }
}
