/*
 * A host contract giving item size and iconic state, plus an update call with an attention flag.
 */
namespace InstructorApplication
{
    public interface IStateEventParent
    {
        double ItemWidth { get; }
        double ItemHeight { get; }
        bool IsIconic { get; }
        void Update(bool attention);
    }
}
