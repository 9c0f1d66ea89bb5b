using System.Collections.Generic;
using Zalrevel.ScenarioFileLib;

namespace DramevanPlayer.Model
{
	/// <summary>
	/// Provides drug and event lists.
	/// </summary>
	public interface IEventLibrary
	{
		/// <summary>
		/// Each list holds scenario library item types used for event and drug choices.
		/// </summary>
		List<AnyViewItemType> EventsList { get; }

		List<AnyViewItemType> DrugsList { get; }
	}
}
