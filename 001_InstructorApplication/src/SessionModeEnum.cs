/*
 * Flag bits, so PatientCase (1) and Scenario (2) combine into 3.
 */
using System;

namespace InstructorApplication
{
    [Flags]
	internal enum SessionModeEnum
	{
		PatientCase = (1 << 0),
		Scenario    = (1 << 1)
	}
}
