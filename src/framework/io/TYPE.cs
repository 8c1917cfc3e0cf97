/*
 * Integer type codes for the serialisable protocol objects: each JalroVexSerializable reports one
 * through Type(), as OKResponse and the request classes here do. Codes are grouped by hundreds,
 * and numbers between the listed ones are unassigned. All values are distinct. A new type needs a
 * number no other constant uses, and an existing number cannot change without the peers that
 * decode it.
 */
namespace com.jalrovex.framework.io
{
    public struct TYPE
    {
        /// <summary>
        /// Zero is reserved, so an int left at its default value matches no real type.
        /// </summary>
        public const int INVALID_TYPE = 0;
        public const int Null = 1;
        /// <summary>
        /// Codes 2 to 15 name statement, subroutine, transaction and authentication requests.
        /// </summary>
        public const int CompileRequest = 2;
        public const int PrecompileRequest = 3;
        public const int ExecuteRequest = 4;
        public const int BindRequest = 5;
        public const int FetchRequest = 6;
        public const int MetaDataRequest = 7;
        public const int ReleaseStatementRequest = 8;
        public const int LoadSubroutineRequest = 9;
        public const int CallSubroutineRequest = 10;
        public const int TransactionStartRequest = 11;
        public const int TransactionCommitRequest = 12;
        public const int TransactionRollbackRequest = 13;
        public const int CompileAndExecuteRequest = 14;
        public const int AuthenticationRequest = 15;

        /// <summary>
        /// The 101 block holds the generic response and error codes plus result-set pieces:
        /// parameter lists, metadata, rows and LastElement.
        /// </summary>
        public const int Response = 101;
        public const int Error = 102;
        public const int ParameterList = 103;
        public const int ResultSetMetaData = 104;
        public const int ColumnMetaData = 105;
        public const int ResultSet = 106;
        public const int Row = 107;
        public const int LastElement = 108;

        /// <summary>
        /// Credential objects; 109 and 110 are unassigned.
        /// </summary>
        public const int UserCredentials = 111;
        public const int AccountUserCredentials = 112;

        /// <summary>
        /// Record, file, transaction, XA and select-list requests run from 201 to 232;
        /// ClearFileRequest, MonitoringRequest, ReadCommonRequest, ReadRecordRequest,
        /// RemoteInputRequest, SelectListFetchRequest and StatementExecuteQueryRequest all return
        /// codes from this block.
        /// </summary>
        public const int ReadRecordRequest = 201;
        public const int WriteRecordRequest = 202;
        public const int DeleteRecordRequest = 203;
        public const int ExistsRecordRequest = 204;
        public const int OpenFileRequest = 205;
        public const int CloseFileRequest = 206;
        public const int ClearFileRequest = 207;
        public const int SelectFileRequest = 208;
        public const int RemoteSubroutineRequest = 209;
        public const int RemoteInputRequest = 210;
        public const int BeginTransactionRequest = 211;
        public const int CommitTransactionRequest = 212;
        public const int RollbackTransactionRequest = 213;
        public const int XAStartTransactionRequest = 214;
        public const int XAEndTransactionRequest = 215;
        public const int XAPrepareTransactionRequest = 216;
        public const int XACommitTransactionRequest = 217;
        public const int XARollbackTransactionRequest = 218;
        public const int DateTimeRequest = 219;
        public const int RemoteExecuteRequest = 220;
        public const int ReadCommonRequest = 221;
        public const int EISMetaDataRequest = 222;
        public const int ConvRequest = 223;
        public const int SwitchAccountRequest = 224;
        public const int ReleaseRecordLockRequest = 225;
        public const int StatementExecuteQueryRequest = 226;
        public const int StatementFetchRequest = 227;
        public const int MonitoringRequest = 228;
        public const int SetPropertiesRequest = 229;
        public const int SelectListFetchRequest = 230;
        public const int SelectListCommitRequest = 231;
        public const int SelectListCloseRequest = 232;

        /// <summary>
        /// Responses run from 301 to 314; several names mirror a request in the 200 block, such as
        /// DateTimeRequest 219 and DateTimeResponse 306.
        /// </summary>
        public const int JediResponse = 301;
        public const int RemoteExecuteResponse = 302;
        public const int TransactionResponse = 303;
        public const int SubroutineResponse = 304;
        public const int InputOutputResponse = 305;
        public const int DateTimeResponse = 306;
        public const int ReadCommonResponse = 307;
        public const int ConvResponse = 308;
        public const int SwitchAccountResponse = 309;
        public const int StatementFetchResponse = 310;
        public const int MonitoringResponse = 311;
        public const int SetPropertiesResponse = 312;
        public const int EISMetaDataResponse = 313;
        public const int SelectListFetchResponse = 314;

        /// <summary>
        /// 401 is unassigned; the 400 block starts at 402.
        /// </summary>
        public const int XAXid = 402;
        public const int SQLError = 403;
        public const int SelectList = 404;
        /// <summary>
        /// OKResponse (503) is the code returned by the OKResponse class.
        /// </summary>
        public const int JDynArray = 501;
        public const int LoggingRequest = 502;
        public const int OKResponse = 503;
        public const int TestType = 1000;
    }
}
