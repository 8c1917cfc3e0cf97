/*
 * Request of type StatementExecuteQueryRequest, version 1, carrying query text as a JDynArray plus
 * a select list; writeObject sends both in that order, and readObject reads nothing.
 */
using System;
using com.jalrovex.framework.io;
using com.jalrovex.jremote;

namespace com.jalrovex.jremote.protocol
{

	public class StatementExecuteQueryRequest : JRemoteRequest
	{

		private JDynArray _query = null;

		private JSelectListProt selectList = null;

		public virtual string Query
		{
			get
			{
				// Gives "" when no query was set, as after the parameterless constructor.
				return _query != null ? _query.get(1) : "";
			}
		}

		public virtual JSelectListProt SelectList
		{
			get
			{
				return selectList;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.StatementExecuteQueryRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 1;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public StatementExecuteQueryRequest() : base()
		{
		}

		public StatementExecuteQueryRequest(string query, JSelectListProt selectList)
		{
			_query = new JDynArray(query);

		    // A null select list is replaced by a new JSelectListProt here, whereas the JDynArray
		    // constructor keeps null as given.
		    if (selectList == null)
		    {
		        this.selectList = new JSelectListProt();
            }
            else
		    {
                this.selectList = selectList;
            }
		}

		/// <summary>
		/// Keeps a reference to the given array, so later changes to it show in this request.
		/// </summary>
		public StatementExecuteQueryRequest(JDynArray queries, JSelectListProt selectList)
		{
			_query = queries;
			this.selectList = selectList;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(_query);
			writer.writeObject(selectList);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
		}
	}

}
