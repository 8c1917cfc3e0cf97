/*
 * Request that names a file to open; its only field is the file name. The parameterless
 * constructor leaves the name null, and readObject fills it from the stream. Sending with a null
 * name writes the Null type, which a reader decodes back to null.
 */
using System;
using com.jalrovex.framework.io;
using com.jalrovex.framework.io.exception;
namespace com.jalrovex.jremote.protocol
{
	
	public class OpenFileRequest:JRemoteRequest
	{
		virtual public System.String FileName
		{
			get
			{
				return fileName;
			}
			
		}

		private System.String fileName;

		override public int Type()
		{
			return TYPE.OpenFileRequest;
		}

        override public int Version()
        {
            return 0;
        }
		

		public OpenFileRequest()
		{
		}

        public OpenFileRequest(System.String fileName)
        {
            this.fileName = fileName;
        }

		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(fileName);
		}

		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			fileName = (String) reader.readObject();
		}
	}
}
