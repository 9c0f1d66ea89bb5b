/*
 * Declares an element with eight untyped dependency properties, Property1 to Property8, each able
 * to hold any object. Because it derives from FrameworkElement, it can be placed in a XAML tree,
 * and its properties can serve as targets or sources of data bindings.
 */
using System.Windows;
using Caliburn.Micro;

namespace DramevanPlayer.Helpers
{
    public class BindingHub : FrameworkElement
    {
        public BindingHub()
        {
        }

        /// <summary>
        /// Registered with null metadata, so each property defaults to null and has no change
        /// callback. The registered name must match the CLR wrapper for XAML bindings to resolve
        /// it.
        /// </summary>
        public static readonly DependencyProperty Property1Property = DependencyProperty.Register("Property1", typeof(object), typeof(BindingHub), null);

        public object Property1
        {
            // The wrappers only call GetValue and SetValue. Bindings set the dependency property
            // directly, so logic added to these accessors would not run for bound updates.
            get { return (object)GetValue(Property1Property); }
            set { SetValue(Property1Property, value); }
        }

        public static readonly DependencyProperty Property2Property = DependencyProperty.Register("Property2", typeof(object), typeof(BindingHub), null);

        public object Property2
        {
            get { return (object)GetValue(Property2Property); }
            set { SetValue(Property2Property, value); }
        }

        public static readonly DependencyProperty Property3Property = DependencyProperty.Register("Property3", typeof(object), typeof(BindingHub), null);

        public object Property3
        {
            get { return (object)GetValue(Property3Property); }
            set { SetValue(Property3Property, value); }
        }

        public static readonly DependencyProperty Property4Property = DependencyProperty.Register("Property4", typeof(object), typeof(BindingHub), null);

        public object Property4
        {
            get { return (object)GetValue(Property4Property); }
            set { SetValue(Property4Property, value); }
        }

        public static readonly DependencyProperty Property5Property = DependencyProperty.Register("Property5", typeof(object), typeof(BindingHub), null);

        public object Property5
        {
            get { return (object)GetValue(Property5Property); }
            set { SetValue(Property5Property, value); }
        }

        public static readonly DependencyProperty Property6Property = DependencyProperty.Register("Property6", typeof(object), typeof(BindingHub), null);

        public object Property6
        {
            get { return (object)GetValue(Property6Property); }
            set { SetValue(Property6Property, value); }
        }

        public static readonly DependencyProperty Property7Property = DependencyProperty.Register("Property7", typeof(object), typeof(BindingHub), null);

        public object Property7
        {
            get { return (object)GetValue(Property7Property); }
            set { SetValue(Property7Property, value); }
        }

        public static readonly DependencyProperty Property8Property = DependencyProperty.Register("Property8", typeof(object), typeof(BindingHub), null);

        public object Property8
        {
            get { return (object)GetValue(Property8Property); }
            set { SetValue(Property8Property, value); }
        }


    }
}
