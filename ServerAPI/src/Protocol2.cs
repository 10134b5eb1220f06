using System;

namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Keys of the sign-in command. Server and client must send and read exactly these strings.
    /// </summary>
    public class Protocol2
    {
        /// <summary>
        /// Const strings are copied into callers at compile time, so a changed key takes effect
        /// only after both sides are rebuilt.
        /// </summary>
        public const string Command = "e";

        /// <summary>
        /// Протокол авторизации. 
        /// </summary>
        public class Login
        {
            #region Auth
            /// <summary>
            /// Комманда для проверки подлинности
            /// </summary>
            public static class AuthCommand
            {
                /// <summary>
                /// Ключ для проверки подлинности
                /// </summary>
                public const string Key = "scl.atn";
                /// <summary>
                /// Версия клиента
                /// </summary>
                public const string Version = "v";
                /// <summary>
                /// Id сети (Facebook)
                /// </summary>
                public const string Network = "nid";
            }
            #endregion
        }
    }
}
