/*
 * Viewer kinds, numbered from zero: unknown, default and mobile.
 */
namespace Dramevan.Web.Model
{
	public enum SimViewerType
	{
		Unknown = 0,
		Default = 1,
		Mobile = 2,
	}
}
