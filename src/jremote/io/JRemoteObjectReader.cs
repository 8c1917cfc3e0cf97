using System;
using System.IO;
using com.jalrovex.framework.io;
using com.jalrovex.framework;

namespace com.jalrovex.jremote.io
{

    public class JRemoteObjectReader : StreamJalroVexObjectReader
    {
        public JRemoteObjectReader(System.IO.Stream stream) : this(stream, false)
        {
        }

        public JRemoteObjectReader(System.IO.Stream stream, bool compressed)
            : base(stream, compressed)
        {
        }

        protected override JalroVexSerializable createObject(int objectType)
        {
            JalroVexSerializable serial = null;

            switch (objectType)
            {
                case 1:
                    serial = null;
                    break;
                case 102:
                    serial = new com.jalrovex.framework.io.ErrorResponse();
                    break;
                case 103:
                    serial = new com.jalrovex.jremote.JSubroutineParameters();
                    break;
                case 101:
                    // The actual response message is constructued as an anonymous 'generic' jRemote response.
                    serial = new ConvResultResponse();
                    break;
                case 308:
                    serial = new com.jalrovex.jremote.protocol.ConvResponse();
                    break;
                case 301:
                    serial = new com.jalrovex.jremote.protocol.JediResponse();
                    break;
                case 304:
                    serial = new com.jalrovex.jremote.protocol.SubroutineResponse();
                    break;
                case 307:
                    serial = new com.jalrovex.jremote.protocol.ReadCommonResponse();
                    break;
                case 306:
                    serial = new com.jalrovex.jremote.protocol.DateTimeResponse();
                    break;
                case 311:
                    serial = new com.jalrovex.jremote.protocol.MonitoringResponse();
                    break;
                case 312:
                    serial = new com.jalrovex.jremote.protocol.SetPropertiesResponse();
                    break;
                case 309:
                    serial = new com.jalrovex.jremote.protocol.SwitchAccountResponse();
                    break;
                case 305:
                    serial = new com.jalrovex.jremote.protocol.InputOutputResponse();
                    break;
                case 303:
                    serial = new com.jalrovex.jremote.protocol.TransactionResponse();
                    break;
                case 302:
                    serial = new com.jalrovex.jremote.JExecuteResults();
                    break;
                case 404:
                    serial = new com.jalrovex.jremote.protocol.JSelectListProt();
                    break;
                case 314:
                    serial = new com.jalrovex.jremote.protocol.SelectListFetchResponse();
                    break;
                case 503:
                    serial = new com.jalrovex.framework.io.OKResponse();
                    break;
                case 310:
                    serial = new com.jalrovex.jremote.protocol.StatementFetchResponse();
                    break;
                case 501:
                    serial = new com.jalrovex.jremote.JDynArray();
                    break;
                default:
                    throw new com.jalrovex.framework.io.exception.UnknownTypeException(objectType);

            }
            return serial;
        }

		private class ConvResultResponse : com.jalrovex.jremote.protocol.JRemoteResponse
		{
			override public int Type()
			{
				return 101;
			}
			override public int Version()
			{
				return 0;
			}

            public override void readObject(JalroVexObjectReader reader, int version)
            {
                reader.readObject();
                reader.readObject();
                reader.readString();
                reader.readInt();   //input retype
                reader.readInt();   //output retype
                reader.readObject(); //result fixed
            }


			public override void  writeObject(JalroVexObjectWriter writer, int version)
			{
				throw new System.IO.IOException("This method should not be called really.");
			}
		}
	}
}
