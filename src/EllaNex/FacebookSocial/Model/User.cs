/*
 * Serializable type with no fields, so it carries no data.
 */
using System;

namespace EllaNex.FacebookSocial.Model
{
    [Serializable]
    public class User
    {
    }
}
