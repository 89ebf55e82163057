/*
 * A message naming a feature that may be played: its parent number, runner name, signed key and
 * player choices. It handles its own ISerializable reading and writing through the field-name
 * constants. Key serves as the signed data, and the text to sign is built from Parent and
 * FeatureRunner only.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Genesis.M4.BusinessLogic
{
	public class CanPlayFeatureMessage : ISerializable
	{
		public int Parent;

		public string FeatureRunner;

		public string Key;

		public string[] PlayerChoices;

		/// <summary>
		/// GetObjectData and the serialization constructor share these names. Changing one without
		/// the other breaks reading saved messages.
		/// </summary>
		private readonly string parentField = "parent";

		private readonly string featureRunnerField = "feature_runner";

		private readonly string keyField = "key";

		private readonly string playerChoicesField = "player_choices";

		public CanPlayFeatureMessage(SerializationInfo info, StreamingContext context)
		{
			Parent = (int)info.GetValue(parentField, typeof(int));
			FeatureRunner = (string)info.GetValue(featureRunnerField, typeof(string));
			Key = (string)info.GetValue(keyField, typeof(string));
			PlayerChoices = (string[])info.GetValue(playerChoicesField, typeof(string[]));
		}

		public CanPlayFeatureMessage()
		{
		}

		public void SetSignedData(string signed)
		{
			Key = signed;
		}

		public string GetSignedData()
		{
			return Key;
		}

		public string SignableData()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Example: Parent 3 with FeatureRunner "R" gives "3R". An empty or null runner adds
			// nothing, and Key and PlayerChoices are never part of the signed text.
			stringBuilder.Append(Parent);
			if (!string.IsNullOrEmpty(FeatureRunner))
			{
				stringBuilder.Append(FeatureRunner);
			}
			return stringBuilder.ToString();
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (!(o is CanPlayFeatureMessage))
			{
				return false;
			}
			CanPlayFeatureMessage that = (CanPlayFeatureMessage)o;
			if (Parent != that.Parent)
			{
				return false;
			}
			// Strings compare by ordinal value, and two nulls count as equal.
			if (FeatureRunner != null ? !FeatureRunner.Equals(that.FeatureRunner) : that.FeatureRunner != null)
			{
				return false;
			}
			if (Key != null ? !Key.Equals(that.Key) : that.Key != null)
			{
				return false;
			}
			// A null PlayerChoices equals only another null PlayerChoices.
			if (PlayerChoices != null ? (that.PlayerChoices == null || !PlayerChoices.SequenceEqual(that.PlayerChoices)) : that.PlayerChoices != null)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Leaving PlayerChoices out keeps equal messages at equal hashes, because every field
			// hashed here is also compared in Equals.
			int result = Parent;
			result = 31 * result + ((FeatureRunner != null) ? FeatureRunner.GetHashCode() : 0);
			result = 31 * result + ((Key != null) ? Key.GetHashCode() : 0);
			return result;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(parentField, Parent, typeof(int));
			info.AddValue(featureRunnerField, FeatureRunner, typeof(string));
			info.AddValue(keyField, Key, typeof(string));
			info.AddValue(playerChoicesField, PlayerChoices, typeof(string[]));
		}
	}
}
