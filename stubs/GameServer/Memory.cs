// Stand-in for the game server: what the client told it in this run, per account (the account is
// the last "account" field a connection sent). Every request's fields are kept by name; a request
// whose key starts with "create" (a role, a corps) adds a record to its typ group, with an id; a tag
// that update_tag sets is an entry of the list tag_list, a camp's role that set_default_role sets an
// entry of the list roles.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Memory
    {
        public readonly CDict Told = new CDict();
        readonly Dictionary<string, List<CDict>> m_records = new Dictionary<string, List<CDict>>();
        static long s_nextId;

        public List<CDict> Records(string typ)
        {
            List<CDict> list;
            if (!m_records.TryGetValue(typ, out list)) m_records[typ] = list = new List<CDict>();
            return list;
        }

        /// <summary>A new record from a create request's fields; an id the client gave is kept.</summary>
        public CDict Create(string typ, CDict fields)
        {
            var record = new CDict();
            record.Merge(fields);
            record.Remove("sid");
            if (record.Int64("id", 0) == 0) record["id"] = System.Threading.Interlocked.Increment(ref s_nextId);
            Records(typ).Add(record);
            return record;
        }

        /// <summary>The record of typ whose id the request names, else the last one made.</summary>
        public CDict Selected(string typ, CDict request)
        {
            var records = Records(typ);
            object id;
            if (request.TryGetValue("id", out id))
            {
                string key = System.Convert.ToString(id, System.Globalization.CultureInfo.InvariantCulture);
                var match = records.FirstOrDefault(r => System.Convert.ToString(r["id"], System.Globalization.CultureInfo.InvariantCulture) == key);
                if (match != null) return match;
            }
            return records.LastOrDefault();
        }

        /// <summary>A request that sets one entry of a list (a tag by its tag_id) replaces the entry of the same id, else adds it.</summary>
        public void Update(string list, string idField, CDict request)
        {
            var entry = new CDict();
            entry.Merge(request);
            entry.Remove("sid");
            var records = Records(list);
            string key = System.Convert.ToString(entry[idField], System.Globalization.CultureInfo.InvariantCulture);
            int i = records.FindIndex(r => System.Convert.ToString(r[idField], System.Globalization.CultureInfo.InvariantCulture) == key);
            if (i >= 0) records[i] = entry;
            else records.Add(entry);
        }

        public void Remember(CDict request)
        {
            foreach (var pair in request)
            {
                if (pair.Key != "sid") Told[pair.Key] = pair.Value;
            }
        }
    }
}
