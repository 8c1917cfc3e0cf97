/*
 * Supplies the client-side mapping from wire type codes to the objects that a jRemote response
 * decodes into, on top of the generic stream reader. The base reader calls createObject for each
 * 'L' type it does not handle itself, then has the returned instance read its own fields. An
 * unrecognised code raises UnknownTypeException, so adding a message type means adding a case
 * here. ConvResultResponse consumes the fields of a generic response without keeping them.
 */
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

        /// <summary>
        /// Returns a new, empty instance on each call; the base reader fills it by calling its
        /// readObject with the version read from the stream.
        /// </summary>
        protected override JalroVexSerializable createObject(int objectType)
        {
            JalroVexSerializable serial = null;

            switch (objectType)
            {
                // The base reader handles Null and Error before delegating, so these two cases are
                // reached only by other callers.
                case TYPE.Null:
                    serial = null;
                    break;
                case TYPE.Error:
                    serial = new com.jalrovex.framework.io.ErrorResponse();
                    break;
                case TYPE.ParameterList:
                    serial = new com.jalrovex.jremote.JSubroutineParameters();
                    break;
                case TYPE.Response:
                    // The actual response message is constructued as an anonymous 'generic' jRemote response.
                    serial = new ConvResultResponse();
                    break;
                case TYPE.ConvResponse:
                    serial = new com.jalrovex.jremote.protocol.ConvResponse();
                    break;
                case TYPE.JediResponse:
                    serial = new com.jalrovex.jremote.protocol.JediResponse();
                    break;
                case TYPE.SubroutineResponse:
                    serial = new com.jalrovex.jremote.protocol.SubroutineResponse();
                    break;
                case TYPE.ReadCommonResponse:
                    serial = new com.jalrovex.jremote.protocol.ReadCommonResponse();
                    break;
                case TYPE.DateTimeResponse:
                    serial = new com.jalrovex.jremote.protocol.DateTimeResponse();
                    break;
                case TYPE.MonitoringResponse:
                    serial = new com.jalrovex.jremote.protocol.MonitoringResponse();
                    break;
                case TYPE.SetPropertiesResponse:
                    serial = new com.jalrovex.jremote.protocol.SetPropertiesResponse();
                    break;
                case TYPE.SwitchAccountResponse:
                    serial = new com.jalrovex.jremote.protocol.SwitchAccountResponse();
                    break;
                case TYPE.InputOutputResponse:
                    serial = new com.jalrovex.jremote.protocol.InputOutputResponse();
                    break;
                case TYPE.TransactionResponse:
                    serial = new com.jalrovex.jremote.protocol.TransactionResponse();
                    break;
                case TYPE.RemoteExecuteResponse:
                    serial = new com.jalrovex.jremote.JExecuteResults();
                    break;
                case TYPE.SelectList:
                    serial = new com.jalrovex.jremote.protocol.JSelectListProt();
                    break;
                case TYPE.SelectListFetchResponse:
                    serial = new com.jalrovex.jremote.protocol.SelectListFetchResponse();
                    break;
                case TYPE.OKResponse:
                    serial = new com.jalrovex.framework.io.OKResponse();
                    break;
                case TYPE.StatementFetchResponse:
                    serial = new com.jalrovex.jremote.protocol.StatementFetchResponse();
                    break;
                case TYPE.JDynArray:
                    serial = new com.jalrovex.jremote.JDynArray();
                    break;
                default:
                    // Throwing instead of returning null stops the reader from going on with an
                    // unread object body still in the buffer.
                    throw new com.jalrovex.framework.io.exception.UnknownTypeException(objectType);

            }
            return serial;
        }

		/// <summary>
		/// Reads a generic response's fields in their fixed wire order and drops them, so the
		/// caller gets only the object and its type.
		/// </summary>
		private class ConvResultResponse : com.jalrovex.jremote.protocol.JRemoteResponse
		{
			override public int Type()
			{
				return TYPE.Response;
			}
			override public int Version()
			{
				return 0;
			}

            public override void readObject(JalroVexObjectReader reader, int version)
            {
                // Each read must match the server's field order exactly; skipping or reordering
                // one shifts every later tag and ends in UnexpectedCharacterException.
                reader.readObject();
                reader.readObject();
                reader.readString();
                reader.readInt();   //input retype
                reader.readInt();   //output retype
                reader.readObject(); //result fixed
            }


			public override void  writeObject(JalroVexObjectWriter writer, int version)
			{
				// Sending this type is not supported; writing it throws.
				throw new System.IO.IOException("This method should not be called really.");
			}
		}
	}
}
