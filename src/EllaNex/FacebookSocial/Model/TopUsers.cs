using System;
using System.Collections.Generic;

namespace EllaNex.FacebookSocial.Model
{
    /// <summary>
    /// A Graph API user list: {"data": [user, ...]}.
    /// </summary>
    [Serializable]
    public class TopUsers
    {
        public List<TopUser> data;
    }
}
