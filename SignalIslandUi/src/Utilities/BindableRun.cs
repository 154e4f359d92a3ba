/*
 * A Run whose text can be bound: BoundText is a dependency property, and each change to it is
 * copied into the inherited Text property.
 */
using System.Windows;
using System.Windows.Documents;

namespace SignalIslandUi.Utilities
{
    public class BindableRun : Run
    {
        public static readonly DependencyProperty BoundTextProperty = DependencyProperty.Register("BoundText", typeof(string), typeof(BindableRun), new PropertyMetadata(onBoundTextChanged));

        public string BoundText
        {

            get
            {
                return (string)GetValue(BoundTextProperty);
            }
            set
            {
                SetValue(BoundTextProperty, value);
            }
        }

        /// <summary>
        /// Runs only when BoundText changes value; the cast passes a null new value through as
        /// null.
        /// </summary>
        static void onBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Run)d).Text = ((string)e.NewValue);
        }
    }
}
