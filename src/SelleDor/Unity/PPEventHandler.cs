namespace SelleDor.Unity
{
    /// <summary>
    /// One-shot result handler of a platform call: the controller calls Success or Fail once, with the
    /// message the native side sent. Either action may be null.
    /// </summary>
    public class PPEventHandler
    {
        public delegate void OnListener(string msg);

        private OnListener onSuccess;
        private OnListener onFail;

        public PPEventHandler(OnListener success, OnListener fail)
        {
            this.onSuccess = success;
            this.onFail = fail;
        }

        public void Success(string msg)
        {
            if (this.onSuccess != null)
            {
                this.onSuccess(msg);
            }
        }

        public void Fail(string msg)
        {
            if (this.onFail != null)
            {
                this.onFail(msg);
            }
        }
    }
}
