/*
 * Reads, writes, locks and deletes records of one named remote file, and can also select or clear
 * the whole file. Each operation builds a protocol request carrying the file name and sends it
 * with sendWaitForResponse on the shared connection. It then blocks for a JediResponse, whose
 * Status decides the result: mostly 1 means success, and 0 means a missing record or false. Other
 * values stand for errors or locks. Instances built without a connection hold null, so any request
 * sent from them ends in a NullReferenceException.
 */
using System;
using com.jalrovex.jremote.protocol;
using com.jalrovex.jremote;

namespace com.jalrovex.jremote.io {

	public class JFileImpl : JFile {
	    protected internal JFileImpl(AbstractJRemoteConnection connection, String fileName) {
		    mConnection = connection;
		    mFileName = fileName;
	    }
	    
	    protected internal JFileImpl(String fileName) {
		    mConnection = null;
		    mFileName = fileName;
	    }
	    
	    protected internal JFileImpl() {
	    	mConnection = null;
	    	mFileName = null;
	    }
	    
	    
	    /// <summary>
	    /// Status 0 gives false and status 1 gives true; any other status is raised as a
	    /// JRemoteException carrying its code.
	    /// </summary>
	    public virtual bool exists(String recordKey) {
	    	ExistsRecordRequest request = new ExistsRecordRequest(mFileName, recordKey);
	    	JediResponse response = (JediResponse)mConnection.sendWaitForResponse(request);
	    	
    		int status = response.Status;
    		switch (status) {
           		case 0: 
					return false;
	            case 1: 	
			        return true;
            	default:	
	    			throw new JRemoteException("An error occurred while accessing record", status);
	    	}
	    }
	    
	    
	    /// <summary>
	    /// Unlike exists, a missing record (status 0) throws instead of returning a value, and the
	    /// record is taken from response.Data only on status 1.
	    /// </summary>
	    public virtual JDynArray read(String recordKey) {
	    	ReadRecordRequest request = new ReadRecordRequest(ReadRecordRequest.MODE_READ, mFileName, recordKey);
	    	JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		JDynArray record = null;
    		
    		int status = response.Status;
    		switch (status) {
				case 0: 
                    throw new JRecordNotFoundException();
                case 1: 
                    record = response.Data;
                    break;
            	default: 
    	        	throw new JRemoteException("An error occurred while reading record", status);
            }
    		return record;
    	}
	    
	    
    	public virtual JDynArray readU(String recordKey, bool blockedRead) {
    		ReadRecordRequest request;
    		// The flag only picks the request mode; replies are handled the same way, and status 2
    		// becomes a JRecordLockedException.
    		if (blockedRead) {
				request = new ReadRecordRequest(ReadRecordRequest.MODE_READU, mFileName, recordKey);	    			
    		} else {
				request = new ReadRecordRequest(ReadRecordRequest.MODE_READU_NONBLOCK, mFileName, recordKey);	    			
    		}
    		
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
    		JDynArray record = null;
    		
    		int status = response.Status;
    		switch (status) {
		    	case 0: 
	                throw new JRecordNotFoundException();
	            case 1: 
	                record = response.Data;
	                break;
    	        case 2: 
    	            throw new JRecordLockedException();
            	default: 
	                throw new JRemoteException("An error occurred while reading and locking record", status);
            }
            return record;
        }
    	
    	    
	    
    	public virtual bool write(String recordKey, JDynArray record) {
    		// Mode 1 is a plain write, and any status other than 1, error codes included, yields
    		// false rather than an exception.
    		WriteRecordRequest request = new WriteRecordRequest(1, mFileName, recordKey, record);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
   			int status = response.Status;
   			return (status == 1);
    	}
    	
    public virtual bool writeU(String recordKey, JDynArray record, bool blockedWrite) {
    		WriteRecordRequest request;
    		
    		if (blockedWrite) {
    			request = new WriteRecordRequest(2, mFileName, recordKey, record);
    		} else {
    			// The non-blocking path first asks hasLock, which costs an extra round trip, and
    			// refuses to send the write if any lock is reported.
    			if (hasLock(recordKey)) {
    				throw new JRecordLockedException();
    			}
    			
    			request = new WriteRecordRequest(3, mFileName, recordKey, record);
    		}
    		
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
   			int status = response.Status;
    		// Status 2 is raised as a lock failure in both modes; among other statuses, only 1
    		// maps to true.
    		if (status == 2) {
    			throw new JRecordLockedException();
    		}
    		
			return (status == 1);
		}
    	
    	    
	    
    	public virtual bool releaseLock(String recordKey) {
    		if (recordKey == null || recordKey.Equals("")) {
    			throw new JRemoteException("Invalid record key.");
    		}
    		
    		ReleaseRecordLockRequest request = new ReleaseRecordLockRequest(mFileName, recordKey, ReleaseRecordLockRequest.RELEASE_LOCK);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
    		return (response.Status == 1);
    	}
    	
    	    
    	public virtual bool releaseLocks() {
    		
    		// Sends an empty record key, which releaseLock and hasLock reject for a single record,
    		// to ask for every lock on this file.
    		ReleaseRecordLockRequest request = new ReleaseRecordLockRequest(mFileName, "", ReleaseRecordLockRequest.RELEASE_LOCK);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
    		return (response.Status == 1);
    	}
    	
    	    
    	public virtual bool hasLock(String recordKey) {
    		if (recordKey == null || recordKey.Equals("")) {
    			throw new JRemoteException("Invalid record key.");
    		}
    		
    		ReleaseRecordLockRequest request = new ReleaseRecordLockRequest(mFileName, recordKey, ReleaseRecordLockRequest.CHECK_LOCK);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
    		// Any nonzero status counts as locked, so an error code also reads as true.
    		return response.Status != 0;
    	}
    	
    	    
	    
    	public virtual bool delete(String recordKey) {
    		DeleteRecordRequest request = new DeleteRecordRequest(mFileName, recordKey);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
   			return (response.Status == 1);
    	}
    	    
    	/// <summary>
    	/// Holds no resources of its own, so closing does nothing.
    	/// </summary>
    	public virtual void close() {}
	    
	    /// <summary>
	    /// select and getCursor each send a fresh SelectFileRequest and wrap the returned select
	    /// list in a different reader type.
	    /// </summary>
	    public virtual JSelectList select() {
		    return new JSelectListImpl(mConnection, sendSelectFileRequest());
	    }
	    
	    public virtual JCursor getCursor() {
	    	return new JCursorImpl(mConnection, sendSelectFileRequest());
	    }
	    
	    private JSelectListProt sendSelectFileRequest() {
	    	SelectFileRequest request = new SelectFileRequest(mFileName);
	    	JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
	    	
	    	return response.SelectList;
	    }
	    
	    
    	public virtual bool clear() {
    		ClearFileRequest request = new ClearFileRequest(mFileName);
    		JediResponse response = (JediResponse) mConnection.sendWaitForResponse(request);
    		
   			return (response.Status == 1);
    	}
    	
    
		/// <summary>
		/// Shared with every request this instance sends; null when the instance is built without a
		/// connection.
		/// </summary>
		private AbstractJRemoteConnection mConnection = null;
		/// <summary>
		/// Sent with every request to name the remote file.
		/// </summary>
		private String mFileName = null;
	}
}
