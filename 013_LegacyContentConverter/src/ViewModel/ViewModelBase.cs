/*
 * Base view model that raises PropertyChanged either by property name or from a lambda naming the
 * property, and offers an empty virtual Dispose that subclasses can override.
 */
using System;
using System.Linq.Expressions;


namespace LegacyContentConverter.ViewModel
{
    public class ViewModelBase : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region INotifyPropertyChanged Members

        #region Public Members

        // ReSharper disable once InconsistentNaming
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = (b, e) => { };


        /// <summary>
        /// Copying the event to a local first means a handler removed during the call cannot make
        /// the invocation fail.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the name from a lambda such as () =&gt; Count, which raises "Count". The body is
        /// unwrapped first when a conversion wraps the member, for example an int property passed
        /// as Func&lt;object&gt;. A body that is not a member access throws InvalidCastException.
        /// </summary>
        public void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            var lambda = (LambdaExpression)property;
            MemberExpression memberExpression;

            if (lambda.Body is UnaryExpression)
            {
                memberExpression = (MemberExpression)((UnaryExpression)lambda.Body).Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }

            OnPropertyChanged(memberExpression.Member.Name);
        }

        #endregion
        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
        }

        #endregion
    }




}
