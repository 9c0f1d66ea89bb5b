namespace SimDesigner.DataModels
{
	/// <summary>
	/// Represents a special event that the device can send when pulsed.
	/// I.E when each particular phase starts etc.
	/// Currently the main usage is to pass this to zalrevel.scenariofilelib, which 
	/// in turns passes the event to the scenario in Event Trigger ... Variable Event ...
	/// </summary>
	public enum SpecialEventId
	{
		/// <summary>
		/// No explicit values, so inserting a member renumbers all later ones and changes any
		/// stored or passed numbers.
		/// </summary>
		ParameterLimits,
		TimeInState,
		TimeInPhase,
		TimeInHandler,
		TimeInScenario,
		TestUserDefinedVariable,
        Timer,        
	}
}
