/*
 * Enums for status bar handling, level progress kinds and click failure reasons;
 * HIGHEST_LEVEL_REACHED starts at 1.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore=0,
		RespectButtons,
		Respect
	}
	
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED=1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL,
	}

	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal,
	}
}
