/*
 * Wraps the pay table entries, starting with an empty list. ToString concatenates the list object
 * itself, which prints the List type name rather than the individual entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class PayTableArtifact
	{
		[DataMember]
		public List<PayTableEntryArtifact> Entries;

		public PayTableArtifact()
		{
			Entries = new List<PayTableEntryArtifact>();
		}

		public override string ToString()
		{
			return "PayTableArtifact{Entries=" + Entries + '}';
		}
	}
}
