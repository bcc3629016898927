/*
 * Data contract for the JSON settings read at startup; property names must match the JSON keys
 * exactly.
 */
using System.Runtime.Serialization;

namespace ESTARTWidget
{
	[DataContract]
	public class Settings
	{
		[DataMember]
		public string LowerVersion
		{
			get; set;
		}

		[DataMember]
		public string CurrentVersion
		{
			get; set;
		}

		[DataMember]
		public string InstallerURL
		{
			get; set;
		}

		[DataMember]
		public string NavigationPainURL
		{
			get; set;
		}

		[DataMember]
		public string PushInfoURL
		{
			get; set;
		}
	}
}
