using Newtonsoft.Json;

namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Reads a JSON string into an object of the given type.
    /// </summary>
    public static class StringExtension
    {
        public static T ConverTo<T>(this string sJson)
        {
            return JsonConvert.DeserializeObject<T>(sJson);
        }
    }
}
