using System;

namespace EllaNex.FirebaseSDK
{
    /// <summary>
    /// A remote config key and the name of the field its value is written to.
    /// </summary>
    [Serializable]
    public class RemoteVar
    {
        public string remote_key;
        public string field_name;
    }
}
