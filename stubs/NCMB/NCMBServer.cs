// Stand-in for the NCMB mobile backend server: an in-memory store of objects by class name, per process.
using System;
using System.Collections.Generic;

namespace NCMB
{
    public static class NCMBServer
    {
        public static bool Offline;                          // true: every call answers an NCMBException
        public static Func<DateTime> Clock = () => DateTime.Now;   // the server's clock (createDate/updateDate)
        internal static readonly Dictionary<string, Dictionary<string, NCMBObject>> classes = new Dictionary<string, Dictionary<string, NCMBObject>>();

        // empty store, online, real clock
        public static void Reset() { classes.Clear(); Offline = false; Clock = () => DateTime.Now; }

        internal static Dictionary<string, NCMBObject> Table(string className)
        {
            if (!classes.TryGetValue(className, out var t)) classes[className] = t = new Dictionary<string, NCMBObject>();
            return t;
        }

        internal static NCMBException Fail() { return Offline ? new NCMBException("E000000", "The server cannot be reached.") : null; }
    }

    public class NCMBException : Exception
    {
        public string ErrorCode { get; }
        public string ErrorMessage { get; }
        public NCMBException(string code, string message) : base(message) { ErrorCode = code; ErrorMessage = message; }
    }

    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
    public delegate void NCMBCountCallback(int count, NCMBException error);
}
