/*
 * Section name plus string identifier: the key for one localized string lookup.
 */
using allalor.common.typeregistry;
using System;

namespace allalor.localization.driver.messaging
{
	[Serializable]
	[RemoteClass(alias = "com.garrarel.snowstorm.localization.messaging.LocalizationId")]
	public class LocalizationId
	{
		public string sectionName;
		public string stringGuid;
	}
}
