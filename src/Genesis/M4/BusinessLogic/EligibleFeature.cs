using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Holds a feature number, runner id, required point count and point symbol, plus a Key
     /// string. SignableData joins the four descriptive fields for signing, SetSignedData stores
     /// the result in Key and GetSignedData returns it, so sign only once those fields are final.
     /// Equals and GetHashCode compare all five fields, Key included.
     /// </summary>
     public class EligibleFeature
    {
        public int Feature;
        public String RunnerId;
        public int PointsRequired;
        public String PointSymbol;
        public String Key;

        public EligibleFeature()
        {
        }

        public override bool Equals(Object o)
        {
            if (this == o) return true;

            // IsAssignableFrom also accepts subclasses of EligibleFeature.
            if (o == null || !typeof(EligibleFeature).IsAssignableFrom(o.GetType())) return false;

            EligibleFeature that = (EligibleFeature) o;

            if (Feature != that.Feature) return false;
            if (PointsRequired != that.PointsRequired) return false;
            // Null-safe string comparison: two null values are equal, while null against non-null
            // is unequal.
            if (Key != null ? !Key.Equals(that.Key) : that.Key != null) return false;
            if (PointSymbol != null ? !PointSymbol.Equals(that.PointSymbol) : that.PointSymbol != null) return false;
            if (RunnerId != null ? !RunnerId.Equals(that.RunnerId) : that.RunnerId != null) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Mixes the same five fields as Equals with a factor of 31, so equal objects always
            // share a hash.
            int result = Feature;
            result = 31*result + (RunnerId != null ? RunnerId.GetHashCode() : 0);
            result = 31*result + PointsRequired;
            result = 31*result + (PointSymbol != null ? PointSymbol.GetHashCode() : 0);
            result = 31*result + (Key != null ? Key.GetHashCode() : 0);
            return result;
        }

        public String SignableData()
        {
            var toReturn = new System.Text.StringBuilder();
            // Values are appended with no separators, and a null string adds nothing; e.g. 1,
            // "R7", 50, "S" gives "1R750S".
            toReturn.Append(Feature)
                        .Append(RunnerId)
                        .Append(PointsRequired)
                        .Append(PointSymbol);
            return toReturn.ToString();
        }

        public void SetSignedData(String signed)
        {
            Key = signed;
        }

        public String GetSignedData()
        {
            return Key;
        }

    }
}
