/*
 * Request of type SelectListFetchRequest, version 0, asking for rows from a select list by id,
 * direction and size, with an optional modified list attached. readObject leaves every field at
 * its default, so only the sending side fills one in.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

	public class SelectListFetchRequest : JRemoteRequest
	{

		/// <summary>
		/// -1 marks id, direction and size as unset; the parameterless constructor keeps all three
		/// at -1.
		/// </summary>
		private int selectListId = -1;

		private int _fetchDirection = -1;

		private int fetchSize = -1;

		private bool fetchData = false;

		private JSelectListProt modifiedSelectList = null;

		public virtual int SelectListId
		{
			get
			{
				return selectListId;
			}
		}

		public virtual int FetchSize
		{
			get
			{
				return fetchSize;
			}
		}

		public virtual bool FetchData
		{
			get
			{
				return fetchData;
			}
		}

		public virtual JSelectListProt ModifiedSelectList
		{
			get
			{
				return modifiedSelectList;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.SelectListFetchRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// Exposed as a method rather than a property, returning the direction given to the
		/// constructor.
		/// </summary>
		public virtual int fetchDirection()
		{
			return _fetchDirection;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public SelectListFetchRequest()
		{
		}

		public SelectListFetchRequest(int selectListId, int fetchDirection, int fetchSize, bool fetchData, JSelectListProt modifiedSelectList)
		{
			this.selectListId = selectListId;
			_fetchDirection = fetchDirection;
			this.fetchSize = fetchSize;
			this.fetchData = fetchData;
			this.modifiedSelectList = modifiedSelectList;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeInt(selectListId);
			writer.writeInt(_fetchDirection);
			writer.writeInt(fetchSize);
			// The bool goes out as an int, 1 or 0. Example: (7, 1, 50, true, null) writes 7, 1,
			// 50, 1 and then a null object.
			writer.writeInt(fetchData ? 1 : 0);
			writer.writeObject(modifiedSelectList);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
		}
	}

}
