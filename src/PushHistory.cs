/*
 * Makes sure the push history file exists, creating an empty one if absent.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace ESTARTWidget
{
	class PushHistory
	{
		public PushHistory()
		{
			string filePath = Consts.PUSHHISTORY_JSON_PATH;

			if (!File.Exists(filePath))
			{
				new StreamWriter(filePath).Close();
			}
		}
	}
}
