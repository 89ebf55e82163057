using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// A symbol with a point count, a consumed flag and a signature Key. SignableData joins the
     /// symbol, points and flag. Equals and GetHashCode use only Symbol, so entries with the same
     /// symbol but different points or flags compare equal and clash as set members or dictionary
     /// keys.
     /// </summary>
     public class PointData
    {
        public String Symbol;
        public int Points;
        public String Key;
        public bool Consumed;

        public PointData()
        {
        }

        public String SignableData()
        {
            // E.g. Symbol "S", Points 3 and Consumed false give "S3False".
            return Symbol + "" + Points + "" + Consumed;
        }

        public void SetSignedData(String signed)
        {
            Key = signed;
        }

        public String GetSignedData()
        {
            return Key;
        }

        public override bool Equals(Object o)
        {
            if (this == o) return true;

            if (o == null || !typeof(PointData).IsAssignableFrom(o.GetType())) return false;

            PointData pointData = (PointData) o;

            if (Symbol != null ? !Symbol.Equals(pointData.Symbol) : pointData.Symbol != null) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return Symbol != null ? Symbol.GetHashCode() : 0;
        }
    }
}
