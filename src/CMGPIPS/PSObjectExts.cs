/*
 * Reads a property's value as text. It returns null when the property is absent or its value is
 * null.
 */
using System.Management.Automation;

namespace CMGPIPS
{
    public static class PSObjectExts
    {
        public static string GetStringProperty(this PSObject pso, string propertyName)
        {
            var property = pso.Properties[propertyName];
            if (property != null && property.Value!=null)
            {
                return property.Value.ToString();
            }
            return null;
        }
    }
}
