using System;
using System.Collections.Generic;
using System.Linq;
using ElteNo.Properties;

namespace ElteNo
{
    /// <summary>
    /// The user's "don't show this again" choices, per message key. They are kept in the one
    /// setting ElteNoSettings.DisableableMessage as escaped key=choice pairs joined by '&amp;'. The
    /// buttons remembered by CustomMessageDialog are kept the same way in ElteNoSettings.CustomMessageDialog.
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

        /// <summary>The button (1-4) kept for the custom message dialog with that id, or null.</summary>
        public static int? GetButton(string id)
        {
            int button;
            return Pairs(ElteNoSettings.Default.CustomMessageDialog, int.Parse).TryGetValue(id, out button) ? button : (int?)null;
        }

        public static void SaveButton(string id, int button)
        {
            Dictionary<string, int> buttons = Pairs(ElteNoSettings.Default.CustomMessageDialog, int.Parse);
            buttons[id] = button;
            ElteNoSettings.Default.CustomMessageDialog = Join(buttons);
            ElteNoSettings.Default.Save();
        }

        /// <summary>Forgets every choice, of the messages and of the custom message dialogs.</summary>
        public static void ClearAllChoices()
        {
            ElteNoSettings.Default.CustomMessageDialog = "";
            Store(new Dictionary<string, bool>());
        }

        private static Dictionary<string, bool> Choices()
        {
            return Pairs(ElteNoSettings.Default.DisableableMessage, bool.Parse);
        }

        private static Dictionary<string, T> Pairs<T>(string setting, Func<string, T> parse)
        {
            var choices = new Dictionary<string, T>();
            foreach (string pair in (setting ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                choices[Uri.UnescapeDataString(parts[0])] = parse(parts[1]);
            }
            return choices;
        }

        private static string Join<T>(Dictionary<string, T> choices)
        {
            return string.Join("&", choices.Select(c => Uri.EscapeDataString(c.Key) + "=" + c.Value));
        }

        private static void Store(Dictionary<string, bool> choices)
        {
            ElteNoSettings.Default.DisableableMessage = Join(choices);
            ElteNoSettings.Default.Save();
        }
    }
}
