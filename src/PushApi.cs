/*
 * Data contract for one push item. DataContractJsonSerializer fills the private fields by their
 * own names, so each field name must match its JSON key, such as id, title or link. The form shows
 * Title in a tray balloon and opens Link in the content pane when that balloon is clicked.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ESTARTWidget
{
	[DataContract]
	public class PushApi
	{
		[DataMember]
		int id;
		[DataMember]
		string category;
		[DataMember]
		string title;
		[DataMember]
		string link;
		[DataMember]
		string date;
		[DataMember]
		string update;
		[DataMember]
		int image_flg;
		[DataMember]
		int new_flg;

		public int Id
		{
			set { id = value; }
			get { return id; }
		}

		public string Category
		{
			set { category = value; }
			get { return category; }
		}

		public string Title
		{
			set { title = value; }
			get { return title; }
		}

		public string Link
		{
			set { link = value; }
			get { return link; }
		}

		public string Date
		{
			set { date = value; }
			get { return date; }
		}

		public string Update
		{
			set { update = value; }
			get { return update; }
		}

		public int Image_flg
		{
			set { image_flg = value; }
			get { return image_flg; }
		}

		public int New_flg
		{
			set { new_flg = value; }
			get { return new_flg; }
		}
	}
}
