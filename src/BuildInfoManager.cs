/*
 * Singleton that caches one BuildInfoData, loaded on Init and again on ForceReloadInfoData. It
 * exposes the cached fields as read-only properties and as a formatted ToString. Without a config
 * asset it holds an empty BuildInfoData whose version is null.
 */
using System;
using UnityEngine;

public class BuildInfoManager : MonoSingleton<BuildInfoManager> 
{
	[SerializeField] private BuildInfoConfig m_BuildInfoConfig;
	private BuildInfoData m_BuildInfoData;

	public string NextMilestone
	{
		get { return m_BuildInfoData.m_NextMilestone; }
	}

	public int Revision
	{
		get { return m_BuildInfoData.m_Revision; }
	}

	public DateTime Timestamp
	{
		get { return m_BuildInfoData.m_Timestamp; }
	}

	public string Version
	{
		get { return m_BuildInfoData.m_Version; }
	}

	protected override void Init () 
	{
		ForceReloadInfoData();
	}
    
	public void ForceReloadInfoData()
	{
		if ( m_BuildInfoConfig == null )
		{
			m_BuildInfoData = new BuildInfoData();
		}
		else
		{
			m_BuildInfoData = m_BuildInfoConfig.GetBuildInfoData();
		}
	}

	public override string ToString()
	{
		if ( m_BuildInfoData == null )
		{
			Debug.LogError("BuildInfoManager::ToString::Null m_BuildInfoData");
			return ( "BuildInfoManager::ToString::Null m_BuildInfoData" );
		}
		if ( Version == null )
		{
			Debug.LogError("BuildInfoManager::ToString::Null version");
			return ( "BuildInfoManager::ToString::Null version" );
		}
		// The version needs at least three dot-separated parts. Version 1.2.3 with revision 45
		// gives "Build #3-Alpha, 1.2-rev45 at" followed by the timestamp.
		string[] lVersionArray = Version.Split(new char[] {'.'});
		return "Build #" + lVersionArray[2] 
		       + "-" + NextMilestone + ", " 
		       + lVersionArray[0] + "." + lVersionArray[1] + "-rev" + Revision 
		       + " at " + Timestamp;
	}
}
