/*
 * Two filter modes, numbered from zero: none, or errors only.
 */
namespace Dramevan.Web.Helpers
{
	public enum FilterType
	{
		None = 0,
		ErrorsOnly = 1,
	}
}
