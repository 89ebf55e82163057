/*
 * Property names containing "Gumball" are kept exactly as written; all other names go through the
 * base camel-case rule.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    public class GumballCamelCase : CamelCase
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            if (propertyName.Contains("Gumball"))
                return propertyName;

            return base.ResolvePropertyName(propertyName);
        }
    }
}
