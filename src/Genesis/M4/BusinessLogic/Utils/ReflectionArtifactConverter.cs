/*
 * Gives Json.NET converters a shared format for polymorphic objects. Each object is written as a
 * JSON object whose "@class" entry names its concrete type in dotted lowercase-package form,
 * followed by its public instance fields. Reading uses "@class" to pick the type to instantiate
 * before populating it. ReflectionHelper maps between the two naming styles: RevertTypeName turns
 * "Genesis.M4.BusinessLogic.Reel" into "com.genesis.m4.business_logic.Reel", and FixTypeName turns
 * it back. The derived converters differ only in CanConvert.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Genesis.M4.BusinessLogic.Utils
{
    public abstract class ReflectionArtifactConverter : JsonConverter
    {
        protected ReflectionArtifactConverter()
        {
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            //load the json object into an object we can sort
            JObject jobj = JObject.Load(reader);

            //find it
            JToken token;
            bool bFound = jobj.TryGetValue("@class", out token);
            // A missing "@class" leaves the token null and throws here, before any type lookup.
            if (token == null)
            {
                throw new Exception("@class not found in json");
            }

            string sArtifactClass = jobj["@class"].ToString();
            sArtifactClass = ReflectionHelper.FixTypeName(sArtifactClass);
            Assembly currentAssembly = GetType().Assembly;
            // Assembly.GetType returns null for an unknown name, and Activator.CreateInstance then
            // throws ArgumentNullException.
            Type typeArtifact = currentAssembly.GetType(sArtifactClass);
            object artifact = Activator.CreateInstance(typeArtifact);
            serializer.Populate(jobj.CreateReader(), artifact);
            return artifact;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Type attributeType = value.GetType();
            string sClassName = attributeType.ToString();
            string sRevertedClass = ReflectionHelper.RevertTypeName(sClassName);
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            // Values and names come from two separate GetFields calls and are paired by index, so
            // both must list the fields in the same order.
            List<object> eVals = attributeType.GetFields(flags).Select(field => field.GetValue(value)).ToList();
            List<string> aValNames = attributeType.GetFields(flags).Select(field => field.Name).ToList();

            writer.WriteStartObject();

            writer.WritePropertyName("@class");
            writer.WriteValue(sRevertedClass);

            for (int i = 0; i < eVals.Count(); ++i)
            {
                bool bFound = false;
                JsonPropertyAttribute[] aAttribs = attributeType.GetField(aValNames[i]).GetCustomAttributes(typeof(JsonPropertyAttribute), false) as JsonPropertyAttribute[];
                foreach (JsonPropertyAttribute itAttrib in aAttribs)
                {
                    if (itAttrib != null)
                    {
                        string sName = itAttrib.PropertyName;
                        writer.WritePropertyName(sName);
                        serializer.Serialize(writer, eVals[i]);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    writer.WritePropertyName(aValNames[i]);
                    serializer.Serialize(writer, eVals[i]);
                }
            }

            writer.WriteEndObject();
        }
    }

    public static class ReflectionHelper
    {
        /// <summary>
        /// Strips one leading "com.", drops underscores, and uppercases the first character and any
        /// character after an underscore or dot; for example, "com.a.b_c" gives "A.BC". Returns
        /// null for null, empty, or exactly "com.".
        /// </summary>
        public static string FixTypeName(string sType)
        {
            StringBuilder sbRet = new StringBuilder();

            if (string.IsNullOrEmpty(sType))
            {
                return null;
            }

            //If it starts with 'com.' that needs to die.
            if (sType.StartsWith("com."))
            {
                sType = sType.Substring("com.".Length);
            }

            if (string.IsNullOrEmpty(sType))
            {
                return null;
            }

            char sLast = sType[0];
            for (int i = 0; i < sType.Length; ++i)
            {
                if (i == 0)
                {
                    //capitalize first letter
                    sbRet.Append(sType[0].ToString().ToUpper()[0]);
                }
                else if (sType[i] == '_')
                {
                    //underscores are dropped
                }
                else if (sType[i] == '.')
                {
                    sbRet.Append('.');
                }
                else if (sLast == '_' || sLast == '.')
                {
                    //capitalize after underscore
                    sbRet.Append(sType[i].ToString().ToUpper()[0]);
                }
                else
                {
                    sbRet.Append(sType[i]);
                }

                sLast = sType[i];
            }

            return sbRet.ToString();
        }

        /// <summary>
        /// Prefixes "com.", rewrites "BusinessLogic" as "business_logic", and lowercases every
        /// dot-separated segment except the last. The last keeps its case so FixTypeName can
        /// restore the class name. Returns null for null or empty input.
        /// </summary>
        public static string RevertTypeName(string sType)
        {
            if (string.IsNullOrEmpty(sType))
            {
                return null;
            }

            StringBuilder sbRet = new StringBuilder();

            sbRet.Append("com.");

            sType = sType.Replace("BusinessLogic", "business_logic");

            string[] aWords = sType.Split('.');
            for (int i = 0; i < aWords.Length; ++i)
            {
                if (i != aWords.Length - 1)
                {
                    sbRet.Append(aWords[i].ToLower()).Append(".");
                }
                else
                {
                    sbRet.Append(aWords[i]);
                }
            }

            return sbRet.ToString();
        }

        public static MethodInfo GetToObjectMethod(JsonSerializer serializer, JObject jobj, Assembly assem)
        {
            string sClassValue = jobj["@class"].ToString();
            sClassValue = FixTypeName(sClassValue);
            MethodInfo toObj = jobj.GetType().GetMethod("ToObject", new Type[] { typeof(JsonSerializer) });
            return toObj;
        }
    }
}
