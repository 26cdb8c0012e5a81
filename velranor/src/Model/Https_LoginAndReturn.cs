/*
 * Holds the common reply envelope and the login payload of user, vip, meta and token.
 */
using System;

namespace velranor.Model
{
    /// <summary>
    /// Https200(Http) 统一返回结构
    /// </summary>
    public class NewHttps_Return
    {
        public int code = 0;
        public string message = string.Empty;

        /// <summary>
        /// Typed as object, so its content must be converted to a concrete type before use.
        /// </summary>
        public object data = new Object();
    }


    public class NewHttpsLogin_Data
    {
        public NewHttpsLogin_DataUser user = new NewHttpsLogin_DataUser();
        public NewHttpsLogin_DataVip vip = new NewHttpsLogin_DataVip();
        public NewHttpsLogin_DataMeta meta = new NewHttpsLogin_DataMeta();
        public string token = string.Empty;
    }
}
