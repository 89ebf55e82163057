/*
 * Holds the name-value login properties sent with a partner login and renders them as a readable
 * block in ToString.
 */
using System.Text;
using System.Collections.Generic;

namespace Genesis.M4.Web.Data
{
	public class PartnerUserLoginRequest
	{
		public List<Property> LoginProperties;
		
		public PartnerUserLoginRequest()
		{
			LoginProperties = new List<Property>();
		}
		
		public override string ToString ()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			// LoginProperties is public and can be set to null after construction; in that case
			// the default type name is returned.
			if (LoginProperties == null)
			{
				return base.ToString();
			}
			
			stringBuilder.AppendLine("Login Properties");
			stringBuilder.AppendLine("{");
			
			foreach (Property item in LoginProperties)
			{
				if (item == null)
				{
					continue;
				}
				
				// Each non-null entry prints as a tab and a pair, for example {"game_id", "3"}.
				stringBuilder.AppendLine("\t{\"" + item.Name + "\", \"" + item.Value + "\"}");
			}
			
			stringBuilder.AppendLine("}");
			
			return stringBuilder.ToString();
		}
	}
}
