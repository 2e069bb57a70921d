// Stand-in for the record buffer of the maker's product-database engine Qbase: one record (class id,
// object id, attribute values as text tokens, attachment) moved between CQbaseFile databases.
using System.Collections.Generic;
using System.Linq;

namespace Qbase
{
    public class CQbRecord
    {
        internal uint ClassId;
        internal string Id;
        internal Dictionary<short, string[]> Values = new Dictionary<short, string[]>();
        internal byte[] Attachment;

        public void reset()
        {
            ClassId = 0;
            Id = null;
            Values.Clear();
            Attachment = null;
        }

        internal CQbRecord Clone(bool withAttachment)
        {
            CQbRecord copy = new CQbRecord { ClassId = ClassId, Id = Id, Attachment = withAttachment ? Attachment : null };
            foreach (var value in Values)
                copy.Values[value.Key] = value.Value.ToArray();
            return copy;
        }
    }
}
