/*
 * Describes one payline by its definition string, its number and its direction flags. Equality
 * uses only LineNumber and LineDefinition.
 */
using System;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class SingleLineArtifact
	{
		public string LineDefinition;

		public int LineNumber;

		public bool IsRightToLeft;

		public bool IsBiDirectional;

		public override string ToString()
		{
			return "SingleLineArtifact{, LineDefinition='" + LineDefinition + '\'' + ", LineNumber=" + LineNumber + '}';
		}

		/// <summary>
		/// IsRightToLeft and IsBiDirectional take no part in equality, so two lines that differ
		/// only in direction compare equal.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (!(o is SingleLineArtifact))
			{
				return false;
			}
			SingleLineArtifact that = o as SingleLineArtifact;
			if (LineNumber != that.LineNumber)
			{
				return false;
			}
			if (LineDefinition != null ? !LineDefinition.Equals(that.LineDefinition) : that.LineDefinition != null)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int result = (LineDefinition != null) ? LineDefinition.GetHashCode() : 0;
			// Example: a null LineDefinition with LineNumber 5 hashes to 5.
			return result * 31 + LineNumber;
		}
	}
}
