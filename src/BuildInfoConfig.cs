/*
 * Builds a BuildInfoData snapshot on demand: the version from Application.version, the revision
 * parsed from a text asset, a fixed "Alpha" milestone, and the current local time.
 */
using System;
using UnityEngine;

public class BuildInfoData
{
	public  string              m_NextMilestone;
	public  int                 m_Revision;
	public  DateTime            m_Timestamp;
	public  string              m_Version;
}

public class BuildInfoConfig : ScriptableObject
{
	[SerializeField] private TextAsset m_RevisionNumber;

	public BuildInfoData GetBuildInfoData()
	{
		BuildInfoData lData = new BuildInfoData();
		lData.m_Version  = Application.version;
		lData.m_Revision = int.Parse(m_RevisionNumber.text);
		lData.m_NextMilestone = "Alpha";
		// This is the time of the call, not the time of the build.
		lData.m_Timestamp = DateTime.Now;
		return lData;
	}
}
