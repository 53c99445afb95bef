/*
 * Serializable record of one award: its times, its table and info ids, and its tag.
 */
using System;

namespace RentaBex.Common.Plugin.Network
{
	[Serializable]
	public class AwardStructure
	{
		public int id;
		public DateTime awarded_cet;
		public int awarded_ts;
		public int table_id;
		public int info_id;
		public string tag;
	}
}
