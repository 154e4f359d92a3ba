/*
 * Checks that the docked and floating view managers build their views from the stored view lists.
 * Types that cannot be found, or views that are unavailable, are expected to be dropped. The
 * docked test also checks wrap-around navigation, ViewChanged events and saving the current view
 * back as DefaultView. The floating test checks that adding or removing a view raises one event
 * per actual change. The constructor names the three preference values to clear around each test.
 */
using System.Collections.Generic;
using System.Linq;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using Xunit;

namespace SignalIslandTests
{
    public class ViewManagerTests : ProgramTest
    {
        public ViewManagerTests()
            : base("DockedViewList", "DefaultView", "FloatingViewList")
        {
        }

        static string[] ViewList(params string[] typeNames)
        {
            // For example, "FirstView" becomes "SignalIslandTests.FirstView,SignalIslandTests";
            // "MissingView" names no existing type.
            return typeNames.Select(name => "SignalIslandTests." + name + ",SignalIslandTests").ToArray();
        }

        /// <summary>
        /// DockedViewManager is a singleton: this is the one test that builds it.
        /// </summary>
        [Fact]
        public void DockedViewsLoadFromPreferencesAndWrap()
        {
            this.Preferences.Write("DockedViewList", ViewList("FirstView", "UnavailableView", "MissingView", "SecondView", "ThirdView"));
            this.Preferences.Write("DefaultView", "SignalIslandTests.SecondView");

            // Both preference values must be written before this first GetInstance call, because
            // the assertions expect the instance to have loaded them.
            DockedViewManager manager = DockedViewManager.GetInstance();

            Assert.Equal(new[] { "FirstView", "SecondView", "ThirdView" }, manager.Views.Select(view => view.Name));
            Assert.Equal("SecondView", manager.CurrentView.Name);
            Assert.True(((TestView)manager.CurrentView).IsActive);

            var changes = new List<string>();
            manager.ViewChanged += (oldView, newView) => changes.Add(oldView.Name + ">" + newView.Name);

            // Traced: the views are First, Second and Third, with Second current. Next moves to
            // Third, and Next from Third wraps back to First.
            manager.SetView(manager.NextView);
            Assert.Equal("ThirdView", manager.CurrentView.Name);
            Assert.Equal("FirstView", manager.NextView.Name);

            manager.SetView(manager.NextView);
            // Previous from First wraps to the last view, Third.
            Assert.Equal("ThirdView", manager.PreviousView.Name);
            Assert.Equal(new[] { "SecondView>ThirdView", "ThirdView>FirstView" }, changes);
            // Views[2] is ThirdView, which should be deactivated once First takes over.
            Assert.False(((TestView)manager.Views[2]).IsActive);

            manager.SaveCurrentView();
            // DefaultView is stored as the type name without the assembly suffix that the list
            // entries carry.
            Assert.Equal("SignalIslandTests.FirstView", this.Preferences.Read<string>("DefaultView"));
        }

        [Fact]
        public void FloatingViewsLoadFromPreferencesAndAnnounceChanges()
        {
            this.Preferences.Write("FloatingViewList", ViewList("FirstView", "MissingView"));
            var manager = new FloatingViewManager();
            Assert.Equal(new[] { "FirstView" }, manager.Views.Select(loaded => loaded.Name));

            var added = new List<IView>();
            var removed = new List<IView>();
            manager.ViewAdded += (sender, e) => added.Add(((ViewManagerEventArgs)e).View);
            manager.ViewRemoved += (sender, e) => removed.Add(((ViewManagerEventArgs)e).View);
            var view = new SecondView();

            // The second AddView and the second RemoveView each repeat a done change, so only one
            // added and one removed event are expected.
            manager.AddView(view);
            manager.AddView(view);
            manager.RemoveView(view);
            manager.RemoveView(view);

            Assert.Equal(new IView[] { view }, added);
            Assert.Equal(new IView[] { view }, removed);
        }
    }
}
