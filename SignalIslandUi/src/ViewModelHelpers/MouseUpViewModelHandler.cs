/*
 * Mouse-up counterpart of the mouse-move helper: a true property value subscribes MouseUp on the
 * FrameworkElement, and false unsubscribes it. Each release is then forwarded through the
 * element's MouseUpTag to its view model with the tag's property name.
 */
using System.Windows;
using System.Windows.Input;

namespace SignalIslandUi.ViewModelHelpers
{
    public static class MouseUpViewModelHandler
    {
        public static PropertyChangedCallback Callback
        {
            get { return Handler; }
        }

        public static void Handler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if(element != null)
            {
                if((bool)e.NewValue)
                {
                    element.MouseUp += MouseUp;
                }
                else
                {
                    element.MouseUp -= MouseUp;
                }
            }
        }

        private static void MouseUp(object sender, MouseButtonEventArgs e)
        {
            var control = sender as FrameworkElement;
            if(control != null)
            {
                // Tag is checked when the event arrives; without a MouseUpTag the event is
                // dropped, and the event args are never passed on.
                var tag = control.Tag as MouseUpTag;
                if(tag != null)
                    tag.MouseUp();
            }
        }
    }

    public class MouseUpTag
    {
        public IMouseUpViewModelHandler ViewModel { get; set; }
        public string PropertyName { get; set; }

        public void MouseUp()
        {
            if(ViewModel != null)
                ViewModel.MouseUp(PropertyName);
        }
    }
}
