/*
 * Holds a game's features, looks one up by its feature number, and verifies them all while
 * rejecting repeated numbers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using Genesis.M4.BusinessLogic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class FeatureContainer
	{
		[DataMember]
        [JsonProperty("features")]
		public List<IFeature> Features;

		public FeatureContainer()
		{
			Features = new List<IFeature>();
		}

		public IFeature GetById(int id)
		{
            // This is a linear search. If numbers repeat, the first match in list order wins, and
            // null comes back when nothing matches.
            foreach (IFeature feature in Features)
            {
                if (feature.GetFeatureNumber() == id)
                {
                    return feature;
                }
            }
            return null;
		}

		public void Verify()
		{
			// Each feature verifies itself before its number is checked, so a feature failing its
			// own checks throws first. Numbers 1, 2, 1 throw on the third feature.
			List<int> iReservedNumbers = new List<int>();

            foreach (IFeature feature in Features)
            {
                feature.Verify();

                int number = feature.GetFeatureNumber();

                if (iReservedNumbers.Contains(number))
                {
                    throw new GameInitializationException("FeatureContainer: Duplicate feature number found: " + number);
                }

                iReservedNumbers.Add(number);
            }
		}
	}
}
