/*
 * Holds seven static string-to-int dictionaries as internal state shared within the assembly.
 */
using System;
using System.Collections.Generic;

class LookupTables {
    /// <summary>
    /// None of these fields has an initializer, so each stays null until assigned, and any lookup
    /// before then throws.
    /// </summary>
    internal static Dictionary<String, int> FirstIndex;
    internal static Dictionary<String, int> SecondIndex;
    internal static Dictionary<String, int> ThirdIndex;
    internal static Dictionary<String, int> FourthIndex;
    internal static Dictionary<String, int> FifthIndex;
    internal static Dictionary<String, int> SixthIndex;
    internal static Dictionary<String, int> SeventhIndex;
}
