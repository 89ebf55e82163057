/*
 * Json.NET converter for every type assignable to IRunnableComponent. It reads and writes each one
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
    public class RunnableComponentConverter : ReflectionArtifactConverter
    {
        public RunnableComponentConverter()
            : base()
        {
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IRunnableComponent).IsAssignableFrom(objectType);
        }
    }
}
