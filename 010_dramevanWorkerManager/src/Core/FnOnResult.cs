/*
 * Declares the callback that receives the result object of an asynchronous native operation.
 */
namespace dramevanWorkerManager.Core
{
    public delegate void FnOnResult(Base pResult);
}
