/*
 * Contract pairing a validity check with a filter over a queryable sequence.
 */
using System.Linq;

namespace Dramevan.Web.Helpers.SearchQuery
{
	public interface ISearchQuery<T>
	{
		bool Valid();
		IQueryable<T> Search(IQueryable<T> search);
	}
}
