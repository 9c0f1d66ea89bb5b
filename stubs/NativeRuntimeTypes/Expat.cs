// Stand-in for the C++ wrapper over the Expat XML parser compiled into the native half of 015's
// mixed-mode assembly: the parser's attribute list and its key comparer. The code only passes
// pointers to them, so each is an empty struct.
namespace Expat
{
    public struct Parser
    {
        public struct Attributes
        {
            public struct Compare { }
        }
    }
}
