/*
 * Request that asks the remote side to run a command: writeObject sends the command text, wrapped
 * in a JDynArray, followed by the select list, in that order.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
    public class JExecuteRequest : JRemoteRequest
    {
        public override int Type()
        {
            return TYPE.RemoteExecuteRequest;
        }

        public override int Version()
        {
            return 1;
        }

        private JDynArray command;
        private JSelectListProt selectList;

        public JExecuteRequest(String command)
        {
            this.command = new JDynArray(command);
            // This constructor creates a new JSelectListProt, so writeObject has a select list to
            // send.
            selectList = new JSelectListProt();
        }

        public JExecuteRequest(String command, JSelectListProt selectList)
        {
            this.command = new JDynArray(command);
            this.selectList = selectList;
        }

        public override void writeObject(JalroVexObjectWriter writer, int version)
        {
            writer.writeObject(command);
            writer.writeObject(selectList);
        }

        public override void readObject(JalroVexObjectReader reader, int version)
        {
            //Not used.
        }
    }
}
