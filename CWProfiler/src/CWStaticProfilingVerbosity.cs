using System;

namespace CWProfiler
{
	// How much CWStaticProfileData.WriteToFile writes: each value names the resource profile_output_<value in lower case>
	public enum CWStaticProfilingVerbosity
	{
		Summary,
		Normal,
		Detailed
	}
}
