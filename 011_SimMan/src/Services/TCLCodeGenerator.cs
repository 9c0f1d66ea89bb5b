namespace SimMan
{
    /// <summary>
    /// The code generator of the legacy scenarios. Its version ("major.minor", one digit each) is
    /// written into every scenario text as the line "# CodeGenVersion: M.m" (see TCLCodeLoader).
    /// </summary>
    public static class TCLCodeGenerator
    {
        public const string CurrentCodeGenVersion_SimMan = "5.0";
        public const string CurrentCodeGenVersion_SimBaby = "5.0";
    }
}
