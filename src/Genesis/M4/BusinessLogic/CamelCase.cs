/*
 * A Json.NET contract resolver that renames each property by lowercasing every capital letter and
 * putting an underscore before each capital after the first character. For example, FeatureRunner
 * becomes feature_runner and UserID becomes user_i_d.
 */
using System.Text;
using Newtonsoft.Json.Serialization;

namespace Genesis.M4.BusinessLogic
{
	public class CamelCase : DefaultContractResolver
	{
		protected override string ResolvePropertyName(string propertyName)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int i = 0;
			while (i < propertyName.Length)
			{
				char c = propertyName[i];
				if (char.IsUpper(c))
				{
					if (i == 0)
					{
						stringBuilder.Append(char.ToLower(c));
					}
					else
					{
						stringBuilder.Append("_" + char.ToLower(c));
					}
				}
				else
				{
					stringBuilder.Append(c);
				}
				i++;
			}
			return stringBuilder.ToString();
		}
	}
}
