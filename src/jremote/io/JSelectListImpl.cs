/*
 * Client-side cursor over a server select list that holds one block of keys (a JSelectListProt) at
 * a time. Stepping past either end of the block calls fetchNext or fetchPrevious, which requests
 * the adjacent block by list id, direction and fetchSize, sends along any modified keys, and swaps
 * the returned block in. cursorStartPos records the absolute position of the block's first key,
 * and Position and goToPosition translate between absolute and in-block positions through it. The
 * nested enumerator drives the same cursor, so enumeration and direct next or previous calls move
 * one shared position. Without a connection, no fetch happens and the list ends at its current
 * block.
 */
using System;
using System.Collections;
using JRemoteException = com.jalrovex.jremote.JRemoteException;

namespace com.jalrovex.jremote.io
{
	
	public class JSelectListImpl : JSelectList, System.Collections.IEnumerable
	{
		/// <summary>
		/// Number of keys requested per fetch; a change applies only to later fetches.
		/// </summary>
		virtual public int FetchSize
		{
			get
			{
				return fetchSize;
			}
			
			set
			{
				this.fetchSize = value;
			}
			
		}
		/// <summary>
		/// Set by JConnectionImpl on lists returned from execute. With a null connection, both
		/// fetch methods return null.
		/// </summary>
		virtual public AbstractJRemoteConnection Connection
		{
			set
			{
				this.connection = value;
			}
			
		}
		virtual public com.jalrovex.jremote.protocol.JSelectListProt Data
		{
			get
			{
				return data;
			}
			
		}
		virtual public int Position
		{
			get
			{
				// For example, if cursorStartPos is 1001 and the block position is 5, the absolute
				// position is 1005. A start of 0 counts as 1, as everywhere else.
				return (cursorStartPos == 0 ? 1 : cursorStartPos) + data.Position - 1;
			}
			
		}
		/// <summary>
		/// Direction codes sent in SelectListFetchRequest.
		/// </summary>
		protected internal const int FETCH_FORWARD = 1;
		protected internal const int FETCH_BACKWARD = 2;
		
		protected internal AbstractJRemoteConnection connection = null;
		protected internal com.jalrovex.jremote.protocol.JSelectListProt data;
		
		protected internal int fetchSize = 1000;
		/// <summary>
		/// Absolute 1-based position of the current block's first key, where 0 means a
		/// server-supplied list that has not been positioned yet.
		/// </summary>
		protected internal int cursorStartPos;
		
		public JSelectListImpl(AbstractJRemoteConnection connection, JDynArray keys)
		{
			this.connection = connection;
			this.data = new com.jalrovex.jremote.protocol.JSelectListProt(keys);
			// The caller's keys are the list's one block, placed from the start.
			this.cursorStartPos = 1;
		}
		
		/// <summary>
		/// Blocks from the server start at 0 until the first fetch or goToPosition sets the start
		/// to 1.
		/// </summary>
		public JSelectListImpl(AbstractJRemoteConnection connection, com.jalrovex.jremote.protocol.JSelectListProt data)
		{
			this.connection = connection;
			this.data = data;
			this.cursorStartPos = 0;
		}
		public virtual string Key
		{
			get
			{
				return data.Key;
			}
			
		}
		
		public virtual bool next()
		{
			return next(false);
		}
		
        public virtual bool previous()
		{
			return previous(false);
		}
		
        public virtual bool hasNext()
		{
			return hasNext(false);
		}
		
        public virtual bool hasPrevious()
		{
			return hasPrevious(false);
		}
		
		/// <summary>
		/// If the block has no further key, the next block is fetched. A null result, at the end of
		/// the list or without a connection, returns false and keeps the old block; otherwise the
		/// new block replaces data before advancing.
		/// </summary>
		protected internal virtual bool next(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt response = data;
			if (!response.hasNext())
			{
				response = fetchNext(fetchData);
			}
			if (response == null)
			{
				return false;
			}
			data = response;
			return data.next();
		}
		
		protected internal virtual bool previous(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt response = data;
			if (!response.hasPrevious())
			{
				response = fetchPrevious(fetchData);
			}
			if (response == null)
			{
				return false;
			}
			data = response;
			return data.previous();
		}
		
		/// <summary>
		/// Peeking at the end of a block still fetches and installs the next block, so hasNext can
		/// change cursorStartPos and Position.
		/// </summary>
		protected internal virtual bool hasNext(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt response = data;
			if (!response.hasNext())
			{
				response = fetchNext(fetchData);
			}
			if (response == null)
			{
				return false;
			}
			data = response;
			return data.hasNext();
		}
		
		protected internal virtual bool hasPrevious(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt response = data;
			if (!response.hasPrevious())
			{
				response = fetchPrevious(fetchData);
			}
			if (response == null)
			{
				return false;
			}
			data = response;
			return data.hasPrevious();
		}
		
		/// <summary>
		/// A non-empty block with start 0 is given start 1 so the helper's arithmetic has a base.
		/// </summary>
		public virtual void  goToPosition(int targetPos)
		{
			if ((cursorStartPos == 0) & (data.size() > 0))
			{
				cursorStartPos = 1;
			}
			goToPositionHelper(targetPos, 0);
		}
		
		/// <summary>
		/// Moves one block at a time by stepping off the end or start of the current block. For
		/// example, with 1000-key blocks starting at 1, target 2500 fetches twice (start 1001, then
		/// 2001) and lands on block position 500. Past either end of the list, it stops on the first
		/// or last key.
		/// </summary>
		private void  goToPositionHelper(int targetPos, int position)
		{
			// For example, start 1001 with a 1000-key block gives endPos 2000.
			int endPos = cursorStartPos + data.size() - 1;
			if (targetPos > endPos)
			{
				position = endPos;
				// Placing the cursor on the last key makes next() step off the block and so
				// triggers fetchNext.
				data.goToPosition(data.size());
				if (next()) goToPositionHelper(targetPos, position);
			}
			else if (targetPos < cursorStartPos)
			{
				position = cursorStartPos;
				data.goToPosition(1);
				if (previous()) goToPositionHelper(targetPos, position);
			}
			else
			{
				position = targetPos - cursorStartPos + 1;
				data.goToPosition(position);
			}
		}
		
		protected internal virtual com.jalrovex.jremote.protocol.JSelectListProt fetchNext(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt data;
			if (connection != null)
			{
				com.jalrovex.jremote.protocol.JSelectListProt modifiedData = null;
				// When the block holds modified keys, a JSelectListProt built from it goes out
				// with the request, so the edits are sent before the block is replaced.
				if (this.data.NumModified > 0)
				{
					modifiedData = new com.jalrovex.jremote.protocol.JSelectListProt(this.data, true);
				}
				com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.SelectListFetchRequest(this.data.Id, FETCH_FORWARD, fetchSize, fetchData, modifiedData);
				com.jalrovex.jremote.protocol.SelectListFetchResponse response = (com.jalrovex.jremote.protocol.SelectListFetchResponse) connection.sendWaitForResponse(request);
				data = response.SelectList;
				if (data != null)
				{
					if (cursorStartPos == 0)
					{
						cursorStartPos = 1;
					}
					// The start moves forward by the size of the old block, not the new one; for
					// example, start 1 with a 1000-key block becomes 1001.
					cursorStartPos += this.data.size();
				}
			}
			else
			{
				data = null;
			}
			return data;
		}
		
		protected internal virtual com.jalrovex.jremote.protocol.JSelectListProt fetchPrevious(bool fetchData)
		{
			com.jalrovex.jremote.protocol.JSelectListProt data;
			if (connection != null)
			{
				com.jalrovex.jremote.protocol.JSelectListProt modifiedData = null;
				if (this.data.NumModified > 0)
				{
					modifiedData = new com.jalrovex.jremote.protocol.JSelectListProt(this.data, true);
				}
				com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.SelectListFetchRequest(this.data.Id, FETCH_BACKWARD, fetchSize, fetchData, modifiedData);
				com.jalrovex.jremote.protocol.SelectListFetchResponse response = (com.jalrovex.jremote.protocol.SelectListFetchResponse) connection.sendWaitForResponse(request);
				data = response.SelectList;
				if (data != null)
				{
					if (cursorStartPos == 0)
					{
						cursorStartPos = 1;
					}
					// The start moves back by the size of the new block; for example, start 1001
					// with a 1000-key block returned becomes 1.
					cursorStartPos -= data.size();
					// The block is entered from its end, so that previous() lands on its last key.
					data.goToPosition(data.size() + 1);
				}
			}
			else
			{
				data = null;
			}
			return data;
		}
		
		/// <summary>
		/// Any status other than 1 from the close request raises JRemoteException.
		/// </summary>
		public virtual void  close()
		{
			com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.SelectListCloseRequest(data.Id);
			com.jalrovex.jremote.protocol.JediResponse response = (com.jalrovex.jremote.protocol.JediResponse) connection.sendWaitForResponse(request);
			int status = response.Status;
			if (status != 1)
			{
				throw new JRemoteException("Select list could not be closed.");
			}
		}
		
		/// <summary>
		/// Enumerator over the keys that moves the enclosing list itself rather than keeping a
		/// position of its own.
		/// </summary>
		private class SelectListKeysIterator : System.Collections.IEnumerator
		{
			public SelectListKeysIterator(JSelectListImpl enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void  InitBlock(JSelectListImpl enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private SelectListKeysIterator()
			{
			}
			/// <summary>
			/// Each read of Current advances the list with next() and returns the new key, so
			/// reading it twice yields two different keys. Running past the end, or a remote error,
			/// surfaces as ArgumentOutOfRangeException.
			/// </summary>
			public virtual System.Object Current
			{
				get
				{
					try
					{
						if (Enclosing_Instance.next())
						{
							return Enclosing_Instance.Key;
						}
						throw new System.ArgumentOutOfRangeException();
					}
					catch (JRemoteException)
					{
						throw new System.ArgumentOutOfRangeException();
					}
				}
				
			}
			private JSelectListImpl enclosingInstance;
			public JSelectListImpl Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public virtual System.String previous()
			{
				try
				{
					if (Enclosing_Instance.previous())
					{
						return Enclosing_Instance.Key;
					}
					throw new System.ArgumentOutOfRangeException();
				}
				catch (JRemoteException)
				{
					throw new System.ArgumentOutOfRangeException();
				}
			}
			/// <summary>
			/// Only peeks, possibly fetching a block; the actual move happens when Current is read.
			/// </summary>
			public virtual bool MoveNext()
			{
				try
				{
					// A remote error reaches the caller, so a list cut short is not taken as whole.
					return Enclosing_Instance.hasNext();
				}
				catch (JRemoteException)
				{
					throw;
				}
			}
			/// <summary>
			/// Unlike MoveNext, a remote error here is reported as false.
			/// </summary>
			public virtual bool hasPrevious()
			{
				try
				{
					return Enclosing_Instance.hasPrevious();
				}
				catch (JRemoteException)
				{
					return false;
				}
			}
			public virtual int nextIndex()
			{
				return Enclosing_Instance.Position;
			}
			/// <summary>
			/// For example, at Position 5, nextIndex gives 5 and previousIndex gives 3.
			/// </summary>
			public virtual int previousIndex()
			{
				return Enclosing_Instance.Position - 2;
			}
			/// <summary>
			/// set, add and remove all throw, so the list cannot be changed through the enumerator.
			/// </summary>
			public virtual void  set(string o)
			{
				throw new System.NotSupportedException();
			}
			public virtual void  add(string o)
			{
				throw new System.NotSupportedException();
			}
			public virtual void  remove()
			{
				throw new System.NotSupportedException();
			}
			/// <summary>
			/// Reset does nothing; enumeration continues from wherever the list currently stands.
			/// </summary>
			public virtual void  Reset()
			{
			}
		}
		/// <summary>
		/// Each enumerator shares the list's single position, so two enumerators used together
		/// advance each other.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new SelectListKeysIterator(this);
		}
	}
}
