/*
 * Json.NET converter for every type assignable to IRunnableFeature. It reads and writes each one
 * in the "@class" format inherited from ReflectionArtifactConverter.
 */
using System;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Linq.Expressions;

namespace Genesis.M4.BusinessLogic.Utils
{
    public class RunnableFeatureArtifactConverter : ReflectionArtifactConverter
    {
        public RunnableFeatureArtifactConverter()
            : base()
        {
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IRunnableFeature).IsAssignableFrom(objectType);
        }
    }

}
