using System;
using System.Globalization;
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>
    /// A NumericUpDown that shows and reads its number with a fixed decimal delimiter ('.' unless
    /// set otherwise), whatever the machine's culture, so values look as they are stored.
    /// </summary>
    public class FormattedNumericUpDown : NumericUpDown
    {
        private char delimiter = '.';

        internal char Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; UpdateEditText(); }
        }

        protected override void UpdateEditText()
        {
            ChangingText = true;
            Text = Value.ToString("F" + DecimalPlaces, CultureInfo.InvariantCulture).Replace('.', delimiter);
        }

        protected override void ValidateEditText()
        {
            decimal typed;
            if (decimal.TryParse(Text.Replace(delimiter, '.').Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out typed))
            {
                Value = Math.Max(Minimum, Math.Min(Maximum, typed));
            }
            UserEdit = false;
            UpdateEditText();
        }
    }
}
