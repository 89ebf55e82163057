/*
 * Property-name resolver that returns any name containing Crosstown unchanged and passes all other
 * names to the CamelCase base.
 */
using System;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
    public class CTCCamelCase : CamelCase
    {
        #region CamelCase override
        
        protected override string ResolvePropertyName(string propertyName)
        {
            if (propertyName.Contains("Crosstown"))
                return propertyName;
            return base.ResolvePropertyName(propertyName);
        }
        
        #endregion
    }
}
