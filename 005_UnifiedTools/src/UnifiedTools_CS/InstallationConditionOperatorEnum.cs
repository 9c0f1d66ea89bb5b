/*
 * EQUAL is 0 and is the default value; NOT_EQUAL is 1.
 */
namespace UnifiedTools_CS
{
    public enum InstallationConditionOperatorEnum
    {
        EQUAL,
        NOT_EQUAL
    }
}
