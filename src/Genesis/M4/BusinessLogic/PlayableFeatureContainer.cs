namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Wraps an array of CanPlayFeatureMessage entries in a single object.
     /// </summary>
     public class PlayableFeatureContainer
    {
        public CanPlayFeatureMessage[] PlayableFeatures;

        public PlayableFeatureContainer()
        {
        }
    }
}
