using Genesis.M4.BusinessLogic.Artifacts;

namespace Genesis.M4.BusinessLogic.Utils
{
    /// <summary>
    /// Applies the inherited ReflectionArtifactConverter reading and writing to any type that
    /// implements IBehaviour, the interface included.
    /// </summary>
    public class BehaviourConverter : ReflectionArtifactConverter
    {
        public BehaviourConverter()
        {
        }

        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IBehaviour).IsAssignableFrom(objectType);
        }
    }
}
