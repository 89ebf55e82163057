/*
 * Pairs a match count with its prize in a pay table. The count is serialized under the JSON name
 * of_akind.
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;
namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class OfAKind
	{
		[DataMember]
		[JsonProperty("of_akind")]
		public int ofAKind;

		[DataMember]
		public int Prize;

		public override string ToString()
		{
			return "OfAKind{OfAKind=" + ofAKind + ", Prize=" + Prize + '}';
		}
	}
}
