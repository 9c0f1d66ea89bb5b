/*
 * A read-only view of drug and route ids, dose text and seconds remaining.
 */
namespace InstructorApplication
{
    interface IDrugChanged
    {
        string DrugId { get; }
        string RouteId { get; }
        string DoseAndUnitSoFar { get; }
        int SecondsRemaining { get; }
    }
}
