/*
 * Holds a numeric response range with its bounds, default value and decimal count, filled through
 * the setters or the four-argument constructor.
 */
namespace ManikinCapabilitiesHelperCsNet
{
public class ResponseRange
{
    public double Min { get; set; }
    public double Max { get; set; }
    public double Default { get; set; }
    public int Decimals { get; set; }
    
    public ResponseRange() {
        
    }
    
    /// <summary>
    /// Stores each argument as given, with def going to Default.
    /// </summary>
    public ResponseRange(double min, double max, double def, int decimals) {
        this.Min = min;
        this.Max = max;
        this.Default = def;
        this.Decimals = decimals;
    }
}
}
