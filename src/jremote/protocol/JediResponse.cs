/*
 * Carries a status code, a data JDynArray and an optional select list as the reply to a remote
 * request. The fields are filled only by readObject, and both directions use the order status,
 * data, select list.
 */
using System;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote.protocol
{
    public class JediResponse:JRemoteResponse
    {
        public virtual int Status
        {
            get
            {
                return status;
            }

        }
        public virtual JDynArray Data
        {
            get
            {
                return data;
            }

        }
        public virtual JSelectListProt SelectList
        {
            get
            {
                return selectList;
            }

        }
        private int status;
        private JDynArray data;
        private JSelectListProt selectList;

        /// <summary> Returns the serialized class type.
        /// </summary>
        public override int Type()
        {
            return TYPE.JediResponse;
        }

        public override void writeObject(JalroVexObjectWriter writer, int version)
        {
            writer.writeInt(status);
            writer.writeObject(data);
            writer.writeObject(selectList);
        }

        public override void readObject(JalroVexObjectReader reader, int version)
        {
            status = reader.readInt();
            byte[] dataBytes = null;
            System.Object dataObject = reader.readObject();
            if (dataObject != null)
            {
                dataBytes = ((JDynArray) dataObject).getBytes();
            }
            // A null data object still yields a JDynArray built from a null byte array, so Data is
            // not a null reference after a successful read.
            data = new JDynArray(dataBytes);
            // The select list is cast straight from the reader, so a null written by writeObject
            // reads back as null.
            selectList = (JSelectListProt) reader.readObject();
        }
    }
}
