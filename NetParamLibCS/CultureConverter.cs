namespace NetParamLibCS
{
    /// <summary>Translates the texts that parameters carry.</summary>
    public interface ITranslator
    {
        string Translate(string text);
    }

    /// <summary>
    /// Converts parameter texts into the program's language through the translator the program
    /// sets.
    /// </summary>
    public static class CultureConverter
    {
        public static ITranslator ActiveTranslator { get; set; }

        /// <summary>The text in the program's language; as it is when no translator is set.</summary>
        public static string translate(string text)
        {
            return ActiveTranslator != null ? ActiveTranslator.Translate(text) : text;
        }
    }
}
