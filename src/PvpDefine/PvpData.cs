/*
 * Declares PvP league tiers numbered from 0, and match results from a loss to a two-star win.
 */
using UnityEngine;
using ObjectDefine;

namespace PvpDefine
{
	public enum e_LeagueType
	{
		Beginner = 0,
		Apprentice,
		Veteran,
		Chief,
		Expert,
		Master,
		GrandMaster,
		Max,
	}

	public enum e_PvpResult
	{
		Lose = 0,
		WinStar0,
		WinStar1,
		WinStar2,
		Max,
	}
}
