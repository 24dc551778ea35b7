/*
 * Opens a vCenter session through AppUtil with the given server, user and password and closes it
 * again at once, keeping no connection or state; any exception from AppUtil reaches the caller
 * unchanged.
 */
using System;
using System.Net.Sockets;

using AppUtil;

namespace VMInfoFace.Interface
{
    public static class Connect
    {
        #region Public Methods

        public static void Login(string pServer, string pUser, string pPassword)
        {
            try
            {
                AppUtil.AppUtil appUtil;
                string[] arguments;
                string appName = "VMInfoFaceInterface";

                arguments = new string[7]
                                    {
                                        // 0
                                        "--url", pServer,
                                        // 2
                                        "--username", pUser,
                                        // 4
                                        "--password", pPassword,
                                        // 6
                                        "--disablesso"
                                    };

                // The server text goes to AppUtil as given, with no https prefix or sdk suffix
                // added; disConnect is reached only when connect returned without an exception.
                appUtil = AppUtil.AppUtil.initialize(appName, arguments);
                appUtil.connect();
                appUtil.disConnect();
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion Public Methods
    }
}
