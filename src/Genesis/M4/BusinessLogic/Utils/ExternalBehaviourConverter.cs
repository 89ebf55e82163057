using Genesis.M4.BusinessLogic.Artifacts;

namespace Genesis.M4.BusinessLogic.Utils
{
    /// <summary>
    /// Applies the inherited ReflectionArtifactConverter reading and writing to any type that
    /// implements IExternalBehaviour, the interface included.
    /// </summary>
    public class ExternalBehaviourConverter : ReflectionArtifactConverter
    {
        public ExternalBehaviourConverter()
        {
        }

        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IExternalBehaviour).IsAssignableFrom(objectType);
        }
    }
}
