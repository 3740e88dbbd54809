namespace TurnkeyInterfaces
{
    public class ServerUpdateCommand
    {

        /// <summary>
        /// Shared by every instance and incremented atomically, so each new command gets the
        /// next number in creation order.
        /// </summary>
        static int _MNoCounter=0 ;

        public ServerUpdateCommand()
        {
            MNo = System.Threading.Interlocked.Increment(ref _MNoCounter);
        }
            public int MNo { get; set; }


        public string CType { get { return this.GetType().Name; } }

        string _immutablekey = null;
        /// <summary>
        /// Subclasses supply the identity; the base returns an empty string, so all base commands
        /// share one key.
        /// </summary>
        protected virtual string InitKey()
        {
            return "";
        }
        public string IdKey()
        {
            // The key is computed once on first use and cached until RefreshIdKey clears it.
            if (_immutablekey == null)
                _immutablekey = InitKey();
            return _immutablekey;
        }

        public void RefreshIdKey()
        {
            _immutablekey = null;
        }

        public bool IsGarbage { get; set; }
    }
}
