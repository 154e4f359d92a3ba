/*
 * Turns a boolean dependency property into mouse-event forwarding for view models. Setting the
 * value to true on a FrameworkElement subscribes shared static enter, leave and move handlers, and
 * setting it to false removes them. Each handler reads the element's Tag when the event arrives,
 * and if that Tag is a MouseMoveTag, it passes the event to the tag's view model with the tag's
 * property name.
 */
using System.Windows;
using System.Windows.Input;
using SignalIslandUi.Controls;

namespace SignalIslandUi.ViewModelHelpers
{
    public static class MouseMoveViewModelHandler
    {
        /// <summary>
        /// Exposes Handler as a PropertyChangedCallback for use in the metadata of the property
        /// that switches forwarding on and off.
        /// </summary>
        public static PropertyChangedCallback Callback
        {
            get { return Handler; }
        }

        public static void Handler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            // Objects that are not FrameworkElements are ignored.
            if(element != null)
            {
                // The new value is unboxed as bool, so the property must hold a bool; any other
                // type throws here.
                if((bool)e.NewValue)
                {
                    element.MouseEnter += OnMouseEnter;
                    element.MouseLeave += OnMouseLeave;
                    element.MouseMove += OnMouseMove;
                }
                else
                {
                    element.MouseEnter -= OnMouseEnter;
                    element.MouseLeave -= OnMouseLeave;
                    element.MouseMove -= OnMouseMove;
                }
                }
            }
            

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var control = sender as FrameworkElement;
            if(control != null)
            {
                // Tag is read on every event, so replacing it redirects later events; elements
                // without a MouseMoveTag are ignored.
                var tag = control.Tag as MouseMoveTag;
                if(tag != null)
                    tag.MouseMove(sender, e);
            }
            
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var control = sender as FrameworkElement;
            if(control != null)
            {
                var tag = control.Tag as MouseMoveTag;
                if(tag != null)
                    tag.MouseLeave();
            }
            
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var control = sender as FrameworkElement;
            if(control != null)
            {
                var tag = control.Tag as MouseMoveTag;
                if(tag != null)
                    tag.MouseEnter();
            }
            
        }
    }

    /// <summary>
    /// Pairs a view model with the property name it reports for one element; while ViewModel is
    /// null every call is a no-op.
    /// </summary>
    public class MouseMoveTag
    {
        public IMouseMoveViewModelHandler ViewModel { get; set; }
        public string PropertyName { get; set; }

        public void MouseLeave()
        {
            if(ViewModel != null)
                ViewModel.MouseLeave(PropertyName);
        }

        public void MouseEnter()
        {
            if(ViewModel != null)
                ViewModel.MouseEnter(PropertyName);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public void MouseMove(object sender, MouseEventArgs e)
        {
            if(ViewModel != null)
                ViewModel.MouseMove(PropertyName, sender, e);
        }
    }
}
