namespace ManikinCapabilitiesEditor
{
  using System.Windows;

  /// <summary>
  /// Proxy for allowing for bindings outside of the visual tree.
  /// </summary>
  public class BindingProxy : Freezable
  {
    /// <summary>Data property.</summary>
    public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data",
      typeof(object),
      typeof(BindingProxy),
      new UIPropertyMetadata(null));

    /// <summary>
    /// Creates a new instance of the core freezable.
    /// </summary>
    /// <returns>The new instance.</returns>
    protected override Freezable CreateInstanceCore()
    {
      // Freezable requires CreateInstanceCore to return a fresh instance of the concrete type so
      // that clones and frozen copies stay BindingProxy objects.
      return new BindingProxy();
    }

    /// <summary>
    /// Gets or sets the Data property.
    /// </summary>
    public object Data
    {
      // Reading goes through the dependency property, so a binding set on Data in XAML is what
      // callers see here, not a backing field.
      get { return this.GetValue(DataProperty); }
      set { this.SetValue(DataProperty, value); }
    }
  }
}
