namespace Genesis.M4.BusinessLogic.Plugin
{
     /// <summary>
     /// Holds a plugin's interface and class as untyped objects, alongside its JSON serialized
     /// form.
     /// </summary>
     public class M4Plugin
    {
        public object GameInterface;
        public object UnderlyingClass;
        public string SerializedAsJson;

        public M4Plugin()
        {
        }
    }
}
