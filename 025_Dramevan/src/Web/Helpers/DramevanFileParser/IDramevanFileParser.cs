/*
 * Contract that checks whether a named file can be parsed, then parses it.
 */
namespace Dramevan.Web.Helpers.DramevanFileParser
{
	public interface IDramevanFileParser
	{
		bool CanParse(string filename);
		void Parse(string filename);
	}
}
