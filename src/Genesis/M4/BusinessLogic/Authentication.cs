namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// How a LoginReq authenticates: the kind and its two values (name and password).
    /// </summary>
    public class Authentication
    {
        public string Type;
        public string Svalue;
        public string Pvalue;
    }
}
