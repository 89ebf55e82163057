/*
 * Identifies a game by its GenesisId string and Version number, with value equality over both
 * fields so that equal identifiers also produce equal hash codes.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class GameIdentifier
	{
		public string GenesisId;

		public int Version;

		public GameIdentifier()
		{
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			if (obj == null || !obj.GetType().IsAssignableFrom(GetType()))
			{
				return false;
			}
			GameIdentifier that = (GameIdentifier)obj;
			if (this.Version != that.Version)
			{
				return false;
			}
			if (this.GenesisId != null ? !this.GenesisId.Equals(that.GenesisId) : that.GenesisId != null)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int result = (this.GenesisId != null) ? this.GenesisId.GetHashCode() : 0;
			// Example: a null GenesisId with Version 2 hashes to 0 * 31 + 2 = 2. The multiply
			// wraps on overflow in the default unchecked context.
			return result * 31 + this.Version;
		}
	}
}
