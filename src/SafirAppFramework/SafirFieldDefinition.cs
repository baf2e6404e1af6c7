/*
 * Describes one form field: Type chooses the input control and turns on the amount check for
 * "money".
 */
using System.Collections.Generic;
using System.Globalization;

namespace SafirAppFramework
{
    public class SafirFieldDefinition
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public string Type { get; set; }
        public bool Required { get; set; }
        public List<string> Options { get; set; }
        public double Width { get; set; }

        // Kaydetmeden önce alanın değerini denetler; geçerliyse null, değilse uyarı metni döner.
        public string Validate(string value)
        {
            // A blank or whitespace-only value never reaches the type check, so an empty optional
            // money field passes.
            if (string.IsNullOrWhiteSpace(value))
            {
                return Required ? "'" + Label + "' alanı zorunludur." : null;
            }
            decimal amount;
            // The amount is parsed with the current culture, so under Turkish settings "1.250,50"
            // passes and "bin lira" fails; other types accept any text that is not blank.
            if (Type == "money" && !decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out amount))
            {
                return "'" + Label + "' alanına geçerli bir tutar girin.";
            }
            return null;
        }
    }
}
