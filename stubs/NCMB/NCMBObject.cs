// Stand-in for the NCMB client (NCMBObject): one record of a class; the calls answer at once through their callbacks.
using System;
using System.Collections.Generic;

namespace NCMB
{
    public class NCMBObject
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();
        public string ClassName { get; }
        public string ObjectId { get; set; }
        public DateTime? CreateDate { get; private set; }
        public DateTime? UpdateDate { get; private set; }

        public NCMBObject(string className) { ClassName = className; }

        public object this[string key] { get => fields[key]; set => fields[key] = value; }
        public void Add(string key, object value) { fields.Add(key, value); }
        public bool ContainsKey(string key) { return fields.ContainsKey(key); }

        // Numbers come back as the server's JSON gives them: whole numbers as long, others as double.
        static object Stored(object v) =>
            v is int || v is short || v is byte || v is uint || v is long ? Convert.ToInt64(v) : v is float || v is decimal ? Convert.ToDouble(v) : v;

        internal NCMBObject Copy()
        {
            var o = new NCMBObject(ClassName) { ObjectId = ObjectId, CreateDate = CreateDate, UpdateDate = UpdateDate };
            foreach (var kv in fields) o.fields[kv.Key] = Stored(kv.Value);
            return o;
        }

        void CopyFrom(NCMBObject o)
        {
            fields = o.Copy().fields;
            CreateDate = o.CreateDate; UpdateDate = o.UpdateDate;
        }

        // Creates the record (new objectId) or writes these fields over the stored one.
        public void SaveAsync(NCMBCallback callback = null)
        {
            var error = NCMBServer.Fail();
            var table = NCMBServer.Table(ClassName);
            if (error == null && ObjectId != null && !table.ContainsKey(ObjectId)) error = NotFound();
            if (error == null)
            {
                DateTime now = NCMBServer.Clock();
                if (ObjectId == null)
                {
                    // The objectId is made here on the client from a new GUID, whereas the real
                    // NCMB client takes the objectId from the server's reply.
                    ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                    CreateDate = now;
                    table[ObjectId] = new NCMBObject(ClassName) { ObjectId = ObjectId, CreateDate = now };
                }
                var stored = table[ObjectId];
                foreach (var kv in fields) stored.fields[kv.Key] = Stored(kv.Value);
                stored.UpdateDate = UpdateDate = now;
            }
            callback?.Invoke(error);
        }

        // Reads the stored record with this objectId.
        public void FetchAsync(NCMBCallback callback = null)
        {
            var error = NCMBServer.Fail();
            if (error == null && (ObjectId == null || !NCMBServer.Table(ClassName).ContainsKey(ObjectId))) error = NotFound();
            if (error == null) CopyFrom(NCMBServer.Table(ClassName)[ObjectId]);
            callback?.Invoke(error);
        }

        static NCMBException NotFound() { return new NCMBException("E404001", "No data available."); }
    }
}
