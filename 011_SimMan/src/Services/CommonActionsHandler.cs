using System.Collections.Generic;

namespace SimMan
{
    /// <summary>An action of the new user convention's menus: its tag, menu categories and drug route.</summary>
    public class ActionStruct
    {
        public string tag = "";
        public string abcCategory = "";
        public string one23Category = "";
        public string userCategory = "";
        /// <summary>The route of a drug; empty for other actions.</summary>
        public string route = "";
    }

    /// <summary>The common actions of a scenario of the new user convention.</summary>
    public class CommonActionsHandler
    {
        private static CommonActionsHandler instance;

        public List<ActionStruct> CommonActionsList = new List<ActionStruct>();

        public static CommonActionsHandler get()
        {
            if (instance == null)
                instance = new CommonActionsHandler();
            return instance;
        }

        /// <summary>Reads the actions, one a line: tag, ABC category, 123 category, user category and route, tab-separated.</summary>
        public void Load(string text)
        {
            CommonActionsList.Clear();
            foreach (string line in text.Replace("\r", "").Split('\n'))
            {
                if (line.Trim() == "")
                    continue;
                string[] f = line.Split('\t');
                ActionStruct s = new ActionStruct();
                s.tag = f[0];
                s.abcCategory = f.Length > 1 ? f[1] : "";
                s.one23Category = f.Length > 2 ? f[2] : "";
                s.userCategory = f.Length > 3 ? f[3] : "";
                s.route = f.Length > 4 ? f[4] : "";
                CommonActionsList.Add(s);
            }
        }
    }
}
