using Genesis.M4.BusinessLogic.Artifacts;

namespace Genesis.M4.BusinessLogic.Utils
{
    /// <summary>
    /// Applies the inherited ReflectionArtifactConverter reading and writing to any type that
    /// implements IFeature, the interface included.
    /// </summary>
    public class FeatureArtifactConverter : ReflectionArtifactConverter
    {
        public FeatureArtifactConverter()
        {
        }

        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IFeature).IsAssignableFrom(objectType);
        }
    }
}
