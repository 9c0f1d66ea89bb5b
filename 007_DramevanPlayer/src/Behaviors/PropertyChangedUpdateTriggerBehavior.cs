using System.Windows.Controls;
using System.Windows.Interactivity;

namespace DramevanPlayer.Behaviors
{
    /// <summary>
    /// Behavior to facilitate per-keystroke auto-Updates on ViewModels binding to TextBox Text property.<br/>
    /// </summary>
    public class PropertyChangedUpdateTriggerBehavior : Behavior<TextBox>
    {
        #region Overrides of Behavior

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            AssociatedObject.TextChanged += OnTextBoxTextChanged;
        }

        /// <summary>
        /// Runs on every keystroke, so the source gets each partial value rather than only the
        /// value on focus loss.
        /// </summary>
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // trigger datacontext update
            var binding = AssociatedObject.ReadLocalValue(TextBox.TextProperty) as System.Windows.Data.BindingExpression;
            // Only a binding set directly on Text is found. A styled or template-set Text, or a
            // plain string, gives null and nothing is pushed.
            if (binding != null)
                binding.UpdateSource();
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has
        ///             actually occurred.
        /// </summary>
        /// <remarks>
        /// Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
        protected override void OnDetaching()
        {
            AssociatedObject.TextChanged -= OnTextBoxTextChanged;
        }

        #endregion
    }
}
