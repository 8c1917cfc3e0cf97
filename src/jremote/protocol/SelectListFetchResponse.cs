/*
 * Delivers a select list read from the server. readObject fills SelectList, which is null before
 * that call.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	public class SelectListFetchResponse:JRemoteResponse
	{
		public virtual JSelectListProt SelectList
		{
			get
			{
				return this.selectList;
			}
			
		}
		private JSelectListProt selectList;
		
		public override int Type()
		{
			return TYPE.SelectListFetchResponse;
		}
		
		public override int Version()
		{
			return 0;
		}

        public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

        public override void readObject(JalroVexObjectReader reader, int version)
        {
            // The next object in the stream must be a JSelectListProt, or this cast throws
            // InvalidCastException.
            selectList = (JSelectListProt)reader.readObject();
        }
	}
}
