using System;

namespace com.jalrovex.framework
{
	
	/// <summary>
	/// Shared constants for the data markers, error codes and messages, string conversion modes and
	/// XML names. All are const, so the compiler copies their values into every assembly that uses
	/// them, and changing one means rebuilding those assemblies as well.
	/// </summary>
	public class JalrovexConstants
	{
		/// <summary>Constant used within jalroVex for a die marker</summary>
		public const int SM_INTERNAL = 255;
		
		/// <summary>Constant used within jalroVex for am marker</summary>
		public const int AM_INTERNAL = 254;
		
		/// <summary>Constant used within jalroVex for a vm marker</summary>
		public const int VM_INTERNAL = 253;
		
		/// <summary>Constant used within jalroVex for svm marker</summary>
		public const int SVM_INTERNAL = 252;
		
		/// <summary>Constant used within jalroVex for fm marker</summary>
		public const int FM_INTERNAL = 251;
		
		/// <summary>
		/// Each marker char is its internal byte value plus 0xF800, which puts it in the Unicode
		/// Private Use Area. For example, SM is 0xF800 + 255 = 0xF8FF.
		/// </summary>
		public const char SM_UNICODE = (char) (0xF800 + SM_INTERNAL);
		public const char AM_UNICODE = (char) (0xF800 + AM_INTERNAL);
		public const char VM_UNICODE = (char) (0xF800 + VM_INTERNAL);
		public const char SVM_UNICODE = (char) (0xF800 + SVM_INTERNAL);
		/// <summary>
		/// FM is 0xF800 + 251 = 0xF8FB, the lowest of the five, so the markers span 0xF8FB to
		/// 0xF8FF. Keep the internal values within 0 to 255 so the sum stays inside the char range
		/// and below 0xF900.
		/// </summary>
		public const char FM_UNICODE = (char) (0xF800 + FM_INTERNAL);
		
		/// <summary>
		/// Short aliases for the Unicode forms. They are the same values, so editing an _UNICODE
		/// constant also changes its alias.
		/// </summary>
		public const char SM = SM_UNICODE;
		public const char AM = AM_UNICODE;
		public const char VM = VM_UNICODE;
		public const char SVM = SVM_UNICODE;
		public const char FM = FM_UNICODE;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a typed string
		/// </summary>
		public const int JALROVEX_DELIM_ESCAPE_TYPED = 27;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a displayed string
		/// </summary>
		public const int JALROVEX_DELIM_ESCAPE_DISPLAY = 91;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a control string
		/// </summary>
		public const int JALROVEX_DELIM_ESCAPE_CONTROL = 27;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a typed string
		/// </summary>
		public const int JALROVEX_DELIM_SUBVALUE_TYPED = 28;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a displayed string
		/// </summary>
		public const int JALROVEX_DELIM_SUBVALUE_DISPLAY = 92;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a control string
		/// </summary>
		public const int JALROVEX_DELIM_SUBVALUE_CONTROL = SVM_INTERNAL;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a typed string
		/// </summary>
		public const int JALROVEX_DELIM_MULTIVALUE_TYPED = 29;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a displayed string
		/// </summary>
		public const int JALROVEX_DELIM_MULTIVALUE_DISPLAY = 93;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a control string
		/// </summary>
		public const int JALROVEX_DELIM_MULTIVALUE_CONTROL = VM_INTERNAL;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a typed string
		/// </summary>
		public const int JALROVEX_DELIM_ATTRIBUTE_TYPED = 30;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a displayed string
		/// </summary>
		public const int JALROVEX_DELIM_ATTRIBUTE_DISPLAY = 94;
		
		/// <summary>Constant used when converting to a dynamic array if a value represented
		/// a marker in a control string
		/// </summary>
		public const int JALROVEX_DELIM_ATTRIBUTE_CONTROL = AM_INTERNAL;
		
		/// <summary>Constant defined for a Jedi File open errors</summary>
		public const int jERR_JEDI_OPEN_NOT_FOUND = 201;
		
		/// <summary>Constant defined for a Jedi Record not found errors</summary>
		public const int jERR_JEDI_RECORD_NOT_FOUND = 202;
		
		/// <summary>Constant defined for a Jedi Delete error</summary>
		public const int jERR_JEDI_DELETE = 128;
		
		/// <summary>Constant defined for a Jedi Network error</summary>
		public const int jERR_JEDI_NETWORK = 4096;
		
		/// <summary>Constant defined for a Jedi Permissions error</summary>
		public const int jERR_JEDI_PERMISSIONS = 24576;
		
		/// <summary>Constant defined for an unknown Jedi failure</summary>
		public const int jERR_JEDI_UNKNOWN = 32768;
		
		/// <summary>Converse code is not valid</summary>
		public const int jERR_CONV_INVALID = 100000;
		
		/// <summary>String not found in JDynArray</summary>
		public const int jERR_STRING_NOTFOUND = 100001;
		
		/// <summary>Subroutine not found in the paths supplied</summary>
		public const int jERR_SUBROUTINE_NOTFOUND = 100002;
		
		/// <summary>List not found</summary>
		public const int jERR_LIST_NOTFOUND = 100003;

        /// <summary>
        /// The transaction and record-lock codes continue the 100000 series after
        /// jERR_LIST_NOTFOUND. New codes should take the next free number in that series, and each
        /// code needs a matching jMSG_ string.
        /// </summary>
        public const int jERR_TRANS_STARTFAIL = 100004;

        public const int jERR_TRANS_ABORTFAIL = 100005;

        public const int jERR_TRANS_ENDFAIL = 100006;

        public const int jERR_JEDI_RECORD_LOCKED = 100007;
		
		/// <summary>Error message for file not found errors</summary>
		public const System.String jMSG_JEDI_OPEN_NOT_FOUND = "File not found";
		
		/// <summary>Error message for no such record errors</summary>
		public const System.String jMSG_JEDI_RECORD_NOT_FOUND = "No such record key";
		
		/// <summary>Error message for failed delete errors</summary>
		public const System.String jMSG_JEDI_DELETE = "No such file or directory";
		
		/// <summary>Error message for network errors</summary>
		public const System.String jMSG_JEDI_NETWORK = "Network error";
		
		/// <summary>Error message for permission errors</summary>
		public const System.String jMSG_JEDI_PERMISSIONS = "Permission denied";
		
		/// <summary>Error message for all other errors</summary>
		public const System.String jMSG_JEDI_UNKNOWN = "Physical I/O error or unknown error";
		
		/// <summary>Converse code is not valid</summary>
		public const System.String jMSG_CONV_INVALID = "The supplied conversion code is not valid";
		
		/// <summary>String not found in JDynArray</summary>
		public const System.String jMSG_STRING_NOTFOUND = "The string was not found in this JdynArray";
		
		/// <summary>Subroutine not found in the paths supplied</summary>
		public const System.String jMSG_SUBROUTINE_NOTFOUND = " was not found in HOME/lib or JBCOBJECTLIST";
		
		/// <summary>List not found</summary>
		public const System.String jMSG_LIST_NOTFOUND = " was not found";

        /// <summary>
        /// Messages for jERR_TRANS_STARTFAIL, jERR_TRANS_ABORTFAIL and jERR_TRANS_ENDFAIL (100004
        /// to 100006), kept in the same order as the codes.
        /// </summary>
        public const System.String jMSG_TRANS_STARTFAIL = "Transaction start failed";

        public const System.String jMSG_TRANS_ABORTFAIL = "Transaction abort failed";

        public const System.String jMSG_TRANS_ENDFAIL = "Transaction end failed";

        /// <summary>
        /// Message paired with jERR_JEDI_RECORD_LOCKED (100007).
        /// </summary>
        public const System.String jMSG_JEDI_RECORD_LOCKED = "Record was locked by another process";

		/// <summary>Conversion for TOSTRING_UNICODE converts any UNICODE markers built int
		/// places. Used when sending XML back from SELECT requests
		/// </summary>
		public const int TOSTRING_UNICODE = 1;
		
		/// <summary>Converts to a jEDI style string from the JDynArray
		/// used when saving a directory file in jQUERY
		/// </summary>
		public const int TOSTRING_JED = 2;
		
		/// <summary>Conversts to the the ANSI value when sending text from an Embedded Server
		/// to non Unicode clients
		/// </summary>
		public const int TOSTRING_ANSI = 3;

		/// <summary>XML tag for Jedi file messages</summary>
		public const System.String XMLTAG_JEDI = "Jedi";
		
		/// <summary>XML tag for JDynArray file messages</summary>
		public const System.String XMLTAG_JDYN = "JdynArray";
		
		/// <summary>XML tag for Attributes</summary>
		public const System.String XMLTAG_AM = "Attribute";
		
		/// <summary>XML tag for Values within an Attribute</summary>
		public const System.String XMLTAG_VM = "Value";
		
		/// <summary>XML tag for SubValues within a Value</summary>
		public const System.String XMLTAG_SVM = "SubValue";
		
		/// <summary>XML tag for a record</summary>
		public const System.String XMLTAG_RECORD = "Record";
		
		/// <summary>XML tag for a database</summary>
		public const System.String XMLTAG_DATABASE = "Database";
		
		/// <summary>XML tag for a data file</summary>
		public const System.String XMLTAG_DATA = "Data";
		
		/// <summary>XML tag for a dict file</summary>
		public const System.String XMLTAG_DICT = "Dict";
		
		/// <summary>XML tag for an index file</summary>
		public const System.String XMLTAG_INDEX = "Index";
		
		/// <summary>XML tag for a trigger file</summary>
		public const System.String XMLTAG_TRIGGER = "Trigger";
		
		/// <summary>XML tag for an unknown file</summary>
		public const System.String XMLTAG_UNKNOWN = "Unknown";
		
		/// <summary>XML tag for an unknown field type</summary>
		public const System.String XMLTAG_UNKNOWNFIELD = "Field";
		
		/// <summary>XML attribute for type</summary>
		public const System.String XMLATTR_TYPE = "type";
		
		/// <summary>XML attribute for key</summary>
		public const System.String XMLATTR_KEY = "key";
		
		/// <summary>XML attribute for blocked read operations</summary>
		public const System.String XMLATTR_BLOCKED = "blockedRead";
		
		/// <summary>XML attribute for the attribute number
		/// in dictionaries
		/// </summary>
		public const System.String XMLATTR_ATTRNUM = "attributeNum";
		
		/// <summary>XML attribute for the pointer of the file</summary>
		public const System.String XMLATTR_HASHCODE = "hashCode";
		
		/// <summary>XML attribute for the file path of the file</summary>
		public const System.String XMLATTR_FILEPATH = "filePath";
		
		/// <summary>XML attribute for the XML element ID</summary>
		public const System.String XMLATTR_ID = "id";
		
		/// <summary>XML attribute for a dictionary element type
		/// must have a value of 'Dictionary'
		/// </summary>
		public const System.String XMLVALUE_DICT = "Dictionary";
        
        /// <summary>XML standard start of dictionary</summary>
		public const System.String DICT_EDICT_START = "JALROVEX_EDICT_START";
		
		/// <summary>XML standard end of dictionary</summary>
		public const System.String DICT_EDICT_END = "JALROVEX_EDICT_END";
        
		/// <summary>XML standard dictionary flags</summary>
		public const System.String DICT_EDICT_OPTIONS = "jDP_Options";
		
		/// <summary>XML standard for a dictionary which can only updated in JALROVEX XML</summary>
		public const System.String DICT_WRITABLE_XML = "JALROVEX_WRITABLE_XML";
		
		/// <summary>XML tag for a Result Set</summary>
		public const System.String XMLTAG_RESULTSET = "ResultSet";

		/// <summary>XML tag for metadata</summary>
		public const System.String XMLTAG_METADETA = "MetaData";
		
		/// <summary>XML tag for statement properties</summary>
		public const System.String XMLTAG_PROPERTIES = "Properties";
		
		/// <summary>XML tag for a property</summary>
		public const System.String XMLTAG_PROPERTY = "Property";
		
		/// <summary>XML tag for an SQL statement</summary>
		public const System.String XMLTAG_STATEMENT = "Statement";
		
		/// <summary>XML tag for an SQL Column</summary>
		public const System.String XMLTAG_COLUMN = "Column";
		
		/// <summary>XML tag for control data for the given query</summary>
		public const System.String XMLTAG_CONTROLDATA = "Control";
		
		/// <summary>XML tag for a Query</summary>
		public const System.String XMLTAG_QUERY = "Query";
		
		/// <summary>XML attribute for SQL result code</summary>
		public const System.String XMLATTR_RESULTCODE = "ResultCode";
		
		/// <summary>
		/// 2097152 is 1 &lt;&lt; 21 and 4194304 on the next line is 1 &lt;&lt; 22. Each is a single
		/// bit, so the two can be combined with | and tested with &amp; without overlapping.
		/// </summary>
		public const int FILE_CLAUSE_LOCKED = 2097152;
		
		public const int FILE_CLAUSE_ON_ERROR = 4194304;
	}
}
