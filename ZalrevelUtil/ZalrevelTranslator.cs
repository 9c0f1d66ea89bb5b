using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using NetParamLibCS;

namespace ZalrevelUtil
{
    /// <summary>Translates a text through the program's resources; a text none of them has stays as it is.</summary>
    public class ZalrevelTranslator : ITranslator
    {
        private readonly List<ResourceManager> resources = new List<ResourceManager>();

        public void addResourceManager(ResourceManager resourceManager)
        {
            resources.Add(resourceManager);
        }

        public string Translate(string text)
        {
            foreach (ResourceManager resource in resources)
            {
                string translated = resource.GetString(text, CultureInfo.CurrentUICulture);
                if (translated != null)
                    return translated;
            }
            return text;
        }
    }
}
