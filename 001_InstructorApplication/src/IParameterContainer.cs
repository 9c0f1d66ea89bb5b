/*
 * A contract for components that take a network client, set up parameters, follow the pause state,
 * update from capabilities and prepare to close.
 */
using NetClientLib;

namespace InstructorApplication
{
    interface IParameterContainer
    {
        void ConnectionObtained(INetClient con);
        void SetupParameters();
        void SetPaused(bool paused);
        void PrepareToClose();
        void UpdateGUIFromCapabilities();
    }
}
