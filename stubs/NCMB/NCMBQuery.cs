// Stand-in for the NCMB client (NCMBQuery): finds and counts records of a class by field, with order, limit and skip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly List<Func<NCMBObject, bool>> conditions = new List<Func<NCMBObject, bool>>();
        readonly List<(string key, bool descending)> order = new List<(string, bool)>();
        public int Limit = 100;
        public int Skip;

        public NCMBQuery(string className) { this.className = className; }
        public static NCMBQuery<T> GetQuery(string className) { return new NCMBQuery<T>(className); }

        public NCMBQuery<T> WhereEqualTo(string key, object value) { return Where(key, value, c => c == 0); }
        public NCMBQuery<T> WhereNotEqualTo(string key, object value) { conditions.Add(o => !o.fields.ContainsKey(key) || Compare(o.fields[key], value) != 0); return this; }
        public NCMBQuery<T> WhereGreaterThan(string key, object value) { return Where(key, value, c => c > 0); }
        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value) { return Where(key, value, c => c >= 0); }
        public NCMBQuery<T> WhereLessThan(string key, object value) { return Where(key, value, c => c < 0); }
        public NCMBQuery<T> WhereLessThanOrEqualTo(string key, object value) { return Where(key, value, c => c <= 0); }
        public NCMBQuery<T> OrderByAscending(string key) { order.Add((key, false)); return this; }
        public NCMBQuery<T> OrderByDescending(string key) { order.Add((key, true)); return this; }

        NCMBQuery<T> Where(string key, object value, Func<int, bool> test)
        {
            conditions.Add(o => o.fields.ContainsKey(key) && test(Compare(o.fields[key], value)));
            return this;
        }

        // numbers by value whatever their type, else dates and strings by their own order
        static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == b ? 0 : a == null ? -1 : 1;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && !(a is DateTime) && !(b is DateTime))
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            return a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.CompareOrdinal(a.ToString(), b.ToString());
        }

        List<NCMBObject> Matches()
        {
            var byOrder = Comparer<NCMBObject>.Create((a, b) =>
            {
                foreach (var (key, desc) in order)
                {
                    a.fields.TryGetValue(key, out var x);
                    b.fields.TryGetValue(key, out var y);
                    int c = Compare(x, y);
                    if (c != 0) return desc ? -c : c;
                }
                return 0;
            });
            return NCMBServer.Table(className).Values.Where(o => conditions.All(c => c(o))).OrderBy(o => o, byOrder).ToList();
        }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            // The callback runs before FindAsync returns, unlike the NCMB client, which calls it
            // only after the server answers.
            var error = NCMBServer.Fail();
            callback(error != null ? null : Matches().Skip(Skip).Take(Limit).Select(o => (T)o.Copy()).ToList(), error);
        }

        public void CountAsync(NCMBCountCallback callback)
        {
            // This also calls back before returning, where the NCMB client waits for the server.
            var error = NCMBServer.Fail();
            callback(error != null ? 0 : Matches().Count, error);
        }
    }
}
