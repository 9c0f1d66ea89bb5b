using System;
using System.Collections.Generic;
using System.Linq;
using ElteNo.Properties;

namespace ElteNo
{
    /// <summary>
    /// The user's "don't show this again" choices, per message key. They are kept in the one
    /// setting ElteNoSettings.DisableableMessage as escaped key=choice pairs joined by '&amp;'.
    /// </summary>
    public static class DisableableMessage
    {
        public static bool? GetChoice(string key)
        {
            bool choice;
            return Choices().TryGetValue(key, out choice) ? choice : (bool?)null;
        }

        public static void SaveChoice(string key, bool choice)
        {
            Dictionary<string, bool> choices = Choices();
            choices[key] = choice;
            Store(choices);
        }

        public static void ClearAllChoices()
        {
            Store(new Dictionary<string, bool>());
        }

        private static Dictionary<string, bool> Choices()
        {
            var choices = new Dictionary<string, bool>();
            foreach (string pair in (ElteNoSettings.Default.DisableableMessage ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                choices[Uri.UnescapeDataString(parts[0])] = bool.Parse(parts[1]);
            }
            return choices;
        }

        private static void Store(Dictionary<string, bool> choices)
        {
            ElteNoSettings.Default.DisableableMessage = string.Join("&", choices.Select(c => Uri.EscapeDataString(c.Key) + "=" + c.Value));
            ElteNoSettings.Default.Save();
        }
    }
}
