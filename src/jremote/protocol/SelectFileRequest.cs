/*
 * Request that names a file to select and reports wire version 1. Only the file name is written.
 * The settable FileName lets a request built with the parameterless constructor be filled in
 * before sending; readObject consumes nothing from the stream.
 */
using System;
using com.jalrovex.framework.io;
using com.jalrovex.framework.io.exception;
namespace com.jalrovex.jremote.protocol
{
	
	public class SelectFileRequest:JRemoteRequest
	{
		virtual public System.String FileName
		{
			get
			{
				return fileName;
			}
			
			set
			{
				this.fileName = value;
			}
			
		}

		private System.String fileName;


		override public int Type()
		{
			return TYPE.SelectFileRequest;
		}
		
		override public int Version()
		{
			return 1;
		}
		

        public SelectFileRequest()
        {
        }

		public SelectFileRequest(System.String fileName)
		{
			this.fileName = fileName;
		}

		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(fileName);
		}


		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
		}
	}
}
