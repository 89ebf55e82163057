/*
 * Holds one symbol's pay table as a list of OfAKind rows, plus a flag that leaves the symbol out
 * of pay calculation. StandardPointsCollectorTriggerArtifact reuses this type as its point
 * collection matrix.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class PayTableEntryArtifact
	{
		[DataMember]
		public string Symbol;

		[DataMember]
		public List<OfAKind> PayTable;

		[DataMember]
		public bool IgnoreInPayCalculation;

		public PayTableEntryArtifact()
		{
			PayTable = new List<OfAKind>();
		}

		public override string ToString()
		{
			return "PayTableEntryArtifact{Symbol='" + Symbol + '\'' + ", PayTable=" + PayTable + ", IgnoreInPayCalculation=" + IgnoreInPayCalculation + '}';
		}
	}
}
