/*
 * A plugin contract: create, set up parameters, prepare to close, and expose content and a display
 * name.
 */
namespace InstructorApplication
{
    interface IPlugin
    {
        void Create();
        void SetupParameters();
        void PrepareToClose();
        object Content { get; }
        string DisplayName { get; }
    }
}
