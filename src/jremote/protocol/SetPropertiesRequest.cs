/*
 * Request that sends a set of named properties as a count followed by each key and its value, in
 * the order given by AllKeys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

    public class SetPropertiesRequest : JRemoteRequest
    {
        public override int Type()
        {
            return TYPE.SetPropertiesRequest;
        }

        public override int Version()
        {
            return 0;
        }

        private NameValueCollection props;

        public SetPropertiesRequest(NameValueCollection props)
        {
            this.props = props;
        }

        public override void writeObject(JalroVexObjectWriter writer, int version)
        {
            // A null collection is written as count 0 with no pairs, so the count matches the
            // number of pairs written.
            writer.writeInt(props == null ? 0 : props.Count);
            if (props != null)
            {
                String[] keys = props.AllKeys;
                for (int i = 0; i < keys.Length; i++)
                {
                    String key = keys[i];
                    // The indexer joins several values under one key with commas; a null value is
                    // sent as an empty string.
                    String value = props[key];
                    if (value == null) value = "";
                    writer.writeObject(key);
                    writer.writeObject(value);
                }
            }
        }

        public override void readObject(JalroVexObjectReader reader, int version)
        {
            // Reading this request throws an IOException, so it can only be written.
            throw new System.IO.IOException("This method should not be called really.");
        }
    }
}
