/*
 * Declares the shared numeric result codes, state values and callback signatures for a layer that
 * marshals calls to and from native code. Database, server, sync and Im results sit in separate
 * enums but reuse one number where they mean the same thing, so an int cast from one of these
 * enums to another keeps its meaning for the shared cases. Several state enums leave gaps between
 * values, and the delegates fix the exact signatures callbacks must match.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {
    /// <summary>
    /// Codes 0 to 26, 100 and 101 are SQLite's primary result codes, so a raw SQLite return casts
    /// straight to this type; the server block at 126 to 149 and the app block from 150 stay clear
    /// of them.
    /// </summary>
    public enum DbResult_t {
        DB_RESULT_OK                 = 0,	/* Successful result */
        DB_RESULT_ERROR              = 1,	/* SQL error or missing database */
        DB_RESULT_INTERNAL           = 2,	/* An internal logic error in SQLite */
        DB_RESULT_PERM               = 3,	/* Access permission denied */
        DB_RESULT_ABORT              = 4,	/* Callback routine requested an abort */
        DB_RESULT_BUSY               = 5,	/* The database file is locked */
        DB_RESULT_LOCKED             = 6,	/* A table in the database is locked */
        DB_RESULT_NOMEM              = 7,	/* A malloc() failed */
        DB_RESULT_READONLY           = 8,	/*  Attempt to write a readonly database */
        DB_RESULT_INTERRUPT          = 9,	/* Operation terminated by sqlite3_interrupt() */
        DB_RESULT_IOERR              = 10,	/* Some kind of disk I/O error occurred */
        DB_RESULT_CORRUPT            = 11,	/* The database disk image is malformed */
        DB_RESULT_NOTFOUND           = 12,	/* Unknown opcode in sqlite3_file_control() */
        DB_RESULT_FULL               = 13,	/* Insertion failed because database is full */
        DB_RESULT_CANTOPEN           = 14,	/* Unable to open the database file */
        DB_RESULT_PROTOCOL           = 15,	/* Database lock protocol error */
        DB_RESULT_EMPTY              = 16,	/* Database is empty */
        DB_RESULT_SCHEMA             = 17,	/* The database schema changed */
        DB_RESULT_TOOBIG             = 18,	/* String or BLOB exceeds size limit */
        DB_RESULT_CONSTRAINT         = 19,	/*  Abort due to constraint violation */
        DB_RESULT_MISMATCH           = 20,	/*  Data type mismatch */
        DB_RESULT_MISUSE             = 21,	/* Library used incorrectly */
        DB_RESULT_NOLFS              = 22,	/* Uses OS features not supported on host */
        DB_RESULT_AUTH               = 23,	/* Authorization denied */
        DB_RESULT_FORMAT             = 24,	/* Auxiliary database format error */
        DB_RESULT_RANGE              = 25,	/* 2nd parameter to sqlite3_bind out of range */
        DB_RESULT_NOTADB             = 26,	/* File opened that is not a database file */
        /// <summary>
        /// ROW and DONE report step progress rather than failure, so a test against DB_RESULT_OK
        /// alone treats a row-ready or finished step as not OK.
        /// </summary>
        DB_RESULT_ROW                = 100,	/* sqlite3_step() has another row ready */
        DB_RESULT_DONE               = 101,	/* sqlite3_step() has finished executing */

        /// <summary>
        /// A server result met by a database operation that goes to the server, such as an online
        /// save or a sync step. Each takes the value of its SfResult_t counterpart, as SyncResult_t
        /// does for the results the two share.
        /// </summary>
        DB_RESULT_SYNC_INVALID_REFRESH_TOKEN = 126,	/* SF_RESULT_LOGIN_FAILED_INVALID_GRANT */
        DB_RESULT_SYNC_FIELD_VALIDATION = 128,	/* SF_RESULT_FIELD_CUSTOM_VALIDATION_EXCEPTION */
        DB_RESULT_SYNC_UNREACHABLE   = 130,	/* SF_RESULT_NETWORK_READ_ERROR */
        DB_RESULT_SYNC_TIMEOUT       = 137,	/* SF_RESULT_CLIENT_TIMEOUT */
        DB_RESULT_SYNC_ENTITY_DELETED = 143,	/* SF_RESULT_ENTITY_IS_DELETED */
        DB_RESULT_SYNC_FIELD_DELETED = 144,	/* SF_RESULT_INVALID_FIELD */
        DB_RESULT_SYNC_SAFE_SPACE    = 145,	/* SF_RESULT_SAFE_MODE */
        DB_RESULT_SYNC_INVALID_SESSION_ID = 149,	/* SF_RESULT_INVALID_SESSION_ID */

	    /// <summary>
	    /// App codes start at 150, one past the highest server value, and the rest count up
	    /// implicitly: RECORD_NOT_FOUND is 151, RETRY 154, SYNC_IN_PROGRESS 159 and SYNC_REQUIRED
	    /// 167; inserting an entry in this run renumbers every one after it.
	    /// </summary>
	    DB_RESULT_COMMIT_WITHOUT_BEGIN = 150,
	    DB_RESULT_RECORD_NOT_FOUND,
	    DB_RESULT_APP_UNAVAILABLE,
	    DB_RESULT_NO_SCHEMA,
	    DB_RESULT_RETRY,
	    DB_RESULT_UNSUPPORTED_SCHEMA,
	    DB_RESULT_APP_INIT_FAILED,
	    DB_RESULT_AVAIL_SPACE_WARNING,
	    DB_RESULT_FREE_NODES_WARNING,
	    DB_RESULT_SYNC_IN_PROGRESS,
	    DB_RESULT_ACCOUNT_RECORD_NOT_FOUND,
	    DB_RESULT_CONTACT_RECORD_NOT_FOUND,
	    DB_RESULT_LEAD_RECORD_NOT_FOUND,
	    DB_RESULT_OWNER_RECORD_NOT_FOUND,
	    DB_RESULT_RECORD_DEPENDENCY,
	    DB_RESULT_RECORD_CONVERTED,
	    DB_RESULT_CONNECTION_POOL_EMPTY,
	    DB_RESULT_SYNC_REQUIRED,

	    /// <summary>
	    /// The count carries on past the blank line: CREATE_INVERSION is 168, HAVE_UNPUSHED_CHANGES
	    /// 170 and DENIED_SYNC_IN_PROGRESS 177.
	    /// </summary>
	    DB_RESULT_CREATE_INVERSION,
	    DB_RESULT_MULTI_HIT,
		DB_RESULT_HAVE_UNPUSHED_CHANGES,
		DB_RESULT_OPPORTUNITY_RECORD_NOT_FOUND,
		DB_RESULT_QUOTE_RECORD_NOT_FOUND,
		DB_RESULT_ONLINE_ONLY_OPERATION,
		DB_RESULT_IGNORE_OPERATION,
		DB_RESULT_ERROR_OK_TO_CONTINUE,
		DB_RESULT_RECORD_DELETE_RESTRICTED,
		DB_RESULT_DENIED_SYNC_IN_PROGRESS,
	    /// <summary>
	    /// With the implicit run ending at 177, only 178 is free below this entry; a second new
	    /// implicit entry would also get 179, and C# accepts two names with one value without
	    /// error.
	    /// </summary>
	    DB_RESULT_LAST_ENUM_ENTRY = 179 // must stay last
    }

    /// <summary>
    /// Values rise by 10 from STARTUP to READY, so a new state can take a number between two
    /// existing ones.
    /// </summary>
    public enum DbState_t {
        DB_STATE_UNKNOWN = 0,		/* Catch all */
        DB_STATE_STARTUP = 10,		/* We're testing for db presence */
        DB_STATE_NO_DB = 20,		/* We need to init db, create it */
        DB_STATE_NO_SCHEMA = 30,	/* We need to download schema */
	    DB_STATE_READY = 40,		/* We've got a DB and we've got significant rows, we can sync */
    }
    
    /// <summary>
    /// Standard HTTP status codes; only these five are named, and an int cast to this type keeps
    /// any other status as an unnamed value.
    /// </summary>
    public enum HTTP_response_code_t {
        HTTP_OK         = 200,
        HTTP_CREATED    = 201,    
        HTTP_NO_CONTENT = 204,
        HTTP_BAD_REQUEST = 400,
        HTTP_NOT_FOUND = 404,
    }
    /// <summary>
    /// Success is 0 and failures count up from 300, so CREATE_MOC_FAILED is 301 and CONNECT_FAILED
    /// 309; no DbResult_t, SfResult_t or SyncResult_t value falls in that range.
    /// </summary>
    public enum ImResult_t {
        IM_RESULT_SUCCESS = 0,

        IM_RESULT_ERROR       = 300,
        IM_RESULT_CREATE_MOC_FAILED,
        IM_RESULT_EXISTS,
        IM_RESULT_NOT_FOUND,
        IM_RESULT_SAVE_MOC_FAILED,
        IM_RESULT_LOGIN_ERROR,
        IM_RESULT_SYNC_IN_PROGRESS,
        IM_RESULT_SYNC_INTERRUPTED,
        IM_RESULT_UID_VALIDITY_MISMATCH,
        IM_RESULT_CONNECT_FAILED,
    }

    /// <summary>
    /// Consecutive values from 1000 to 1005; the next new action would take 1006.
    /// </summary>
    public enum PulsarSObjectActionType_t {
        PulsarSObjectActionCreateRequested = 1000,
        PulsarSObjectActionUpdateRequested = 1001,
        PulsarSObjectActionDeleteRequested = 1002,
        PulsarSObjectActionCRUDStarting = 1003,
        PulsarSObjectActionCRUDFinished = 1004,
        PulsarSObjectActionQueryRequested = 1005,
    }

    /// <summary>
    /// Server results: 0 for success, failures at 120 to 149 with gaps, several of which DbResult_t
    /// and SyncResult_t reuse, and a second block running 1150 to 1156 below LAST_ENUM_ENTRY at
    /// 1199.
    /// </summary>
    public enum SfResult_t {
        SF_RESULT_SUCCESS = 0,

        SF_RESULT_FAILED                         = 120,
        SF_RESULT_LOGIN_RESPONSE_PARSE_FAILURE   = 124,
        SF_RESULT_LOGIN_FAILED_INVALID_GRANT     = 126,
        SF_RESULT_FIELD_CUSTOM_VALIDATION_EXCEPTION = 128,
        SF_RESULT_INVALID_QUERY_LOCATOR          = 129,
        SF_RESULT_NETWORK_READ_ERROR             = 130,
        SF_RESULT_RESPONSE_BODY_MISSING          = 131,
        SF_RESULT_HTTP_NOT_OK                    = 132,
        SF_RESULT_RESPONSE_HTTP_NOT_OK           = 133,
        SF_RESULT_RESPONSE_PARSE_FAILURE         = 134,
        SF_RESULT_INVALID_REPLICATION_DATE       = 135,
        SF_RESULT_SERVER_QUERY_TIMEOUT           = 136,
        SF_RESULT_CLIENT_TIMEOUT                 = 137,
        SF_RESULT_CLIENT_INTERRUPTED             = 138,
        SF_RESULT_CLIENT_CANCELLED               = 139,
        SF_RESULT_BATCH_PARSE_ERROR              = 140,
        SF_RESULT_BATCH_FAILED                   = 141,
        SF_RESULT_FAILURE_UNKNOWN_BUT_PARSED     = 142,
        SF_RESULT_ENTITY_IS_DELETED              = 143,
        SF_RESULT_INVALID_FIELD                  = 144,
        SF_RESULT_SAFE_MODE                      = 145,
        SF_RESULT_INVALID_TYPE                   = 146,
        SF_RESULT_NOT_FOUND                      = 147,
        SF_RESULT_RESPONSE_INVALID_JSON          = 148,
        SF_RESULT_INVALID_SESSION_ID             = 149,
        SF_RESULT_OPERATION_TOO_LARGE            = 1150,
        SF_RESULT_QUERY_TOO_COMPLICATED          = 1151,
        SF_RESULT_UNINITIALIZED                  = 1152,
        SF_RESULT_MALFORMED_QUERY                = 1153,
        SF_RESULT_EXCEEDED_ID_LIMIT              = 1154,
        SF_RESULT_REQUEST_LIMIT_EXCEEDED         = 1155,
        SF_RESULT_FIELD_FILTER_VALIDATION_EXCEPTION = 1156,
        SF_RESULT_LAST_ENUM_ENTRY                = 1199,	// must stay last
    }

    /// <summary>
    /// USER_DECIDES is 0, the value a field of this type holds until it is set.
    /// </summary>
    public enum SyncConflictResolvePolicy_t {
        SYNC_CONFLICT_RESOLVE_USER_DECIDES       = 0,
        SYNC_CONFLICT_RESOLVE_SERVER_WINS        = 1,
        SYNC_CONFLICT_RESOLVE_CLIENT_WINS        = 2,
    }

    /// <summary>
    /// BEGIN and LOGIN share 0: a switch with a case for each will not compile, and formatting 0 as
    /// text may give either name.
    /// </summary>
    public enum SyncProgressStage_t {
        SPS_BEGIN                                          = 0,
	    SPS_LOGIN 	                                       = 0,
	    SPS_DESCRIBE_LAYOUT                                = 1,
	    SPS_DESCRIBE_SEARCH_LAYOUT                         = 2,
        SPS_DESCRIBE_COMPACT_LAYOUT                        = 3,
        SPS_DESCRIBE_LIST_VIEWS                            = 4,
        SPS_DESCRIBE_QUICK_ACTIONS                         = 5,
        SPS_FIELD_SERVICE                                  = 6,
        SPS_LIGHTNING_WEB_COMPONENTS                       = 7,
	    SPS_SCHEMA                                         = 8,
	    SPS_WINDOW                                         = 9,
	    SPS_CREATE_CATCHUP_QUERY_TABLES                    = 10,

	    /// <summary>
	    /// From 11 the values count up implicitly to CDL_SIMULATING_DELETES at 23, so the explicit
	    /// 24 below continues the run; adding a stage here pushes that entry onto 24 beside
	    /// RESOLVING_SERVER_DELETES.
	    /// </summary>
	    SPS_QUERYING_DELETED                               = 11,
	    SPS_QUERYING_RECORD_REACHABILITY,
	    SPS_QUERYING_RELSYNC_REACHABILITY,
	    SPS_QUERYING_MODIFIED, 
	    SPS_RELSYNC_CATCHUP_CLEANUP,
	    SPS_RELSYNC_CATCHUP_QUERY_FULL_RECORDS,
	    SPS_RELSYNC_BACKFILL,
	    SPS_QUERYING_RELATIONSHIPS,
	    SPS_QUERYING_MODIFIED_CDL,
	    SPS_RELSYNC_CATCHUP_CLEANUP_CDL,
	    SPS_QUERYING_MODIFIED_CONTENT_TABLES,
	    SPS_QUERYING_SINGLE_OBJECT_SYNC_TABLES,

	    SPS_CDL_SIMULATING_DELETES,
        /// <summary>
        /// Counting on: LOCAL_DELETES 25 through MOVE_SYNCED_TO_MAIN 28, the two downloads 29 and
        /// 30, INDEXES 31 and ANALYZE 32, so the explicit CLEANUP at 33 again follows in sequence;
        /// a stage added here would share 33 with it.
        /// </summary>
        SPS_RESOLVING_SERVER_DELETES                       = 24,
	    SPS_RESOLVING_LOCAL_DELETES,
        SPS_RESOLVING_CREATES,
	    SPS_RESOLVING_THREE_WAY_DIFF,
	    SPS_RESOLVING_MOVE_SYNCED_TO_MAIN,
	    SPS_DOWNLOADING_BASE64_DOCUMENTS,
	    SPS_DOWNLOADING_IMAGES,
	    SPS_INDEXES,
	    SPS_ANALYZE,
        SPS_CLEANUP                                        = 33,
        SPS_FINISH                                         = 34,
        SPS_END                                            = 35,
    }

    /// <summary>
    /// Entries are not in numeric order, so position tells nothing; above 200 the numbers 201 to
    /// 204, 219, 221, 225, 233 to 240, 253 and 254 are still free.
    /// </summary>
    public enum SyncResult_t {
        SYNC_RESULT_FAILED                                 = 120,
        SYNC_RESULT_UNKNOWN                                = 200,
        /// <summary>
        /// Success is 0, as in DbResult_t and SfResult_t, and is also the default value of this
        /// type.
        /// </summary>
        SYNC_RESULT_SUCCESS                                = 0,
	    /// <summary>
	    /// INTERRUPTED and CANCELLED reuse the server codes CLIENT_INTERRUPTED 138 and
	    /// CLIENT_CANCELLED 139.
	    /// </summary>
	    SYNC_RESULT_INTERRUPTED                            = 138,
        SYNC_RESULT_CANCELLED                              = 139,
        SYNC_RESULT_NETWORK_READ_ERROR                     = 130,
	    SYNC_RESULT_RESOLVE_ITEM                           = 205,
	    SYNC_RESULT_ERROR                                  = 220,
	    SYNC_RESULT_RESOLVE_NOT_INTERRUPTABLE              = 222,
	    /// <summary>
	    /// IN_PROGRESS 159 and RETRY 154 match DbResult_t's SYNC_IN_PROGRESS and RETRY rather than
	    /// any server code.
	    /// </summary>
	    SYNC_RESULT_IN_PROGRESS                            = 159,
        SYNC_RESULT_POSTCONDITION_FAILED                   = 223,
        SYNC_RESULT_TOO_MANY_RETRIES                       = 224,
	    SYNC_RESULT_BATCH_IN_PROGRESS                      = 226,
	    SYNC_RESULT_SERVER_SUCCESS_CLIENT_ERROR            = 227,
	    SYNC_RESULT_INVALID_RESOLVE                        = 228,
        SYNC_RESULT_UNSUPPORTED_EDITION                    = 229,
        SYNC_RESULT_CORE_DATA_REPLACE_ERROR                = 230,
        SYNC_RESULT_TABLE_DELETED                          = 231,
        SYNC_RESULT_INVALID_DELETE_WINDOW                  = 232,
	    SYNC_RESULT_RETRY                                  = 154,
	    SYNC_RESULT_FORCED_RETRY                           = 241,
	    SYNC_RESULT_EMPTY                                  = 242,
	    SYNC_RESULT_USE_LAYOUT_FORCED_RETRY                = 243,
	    SYNC_RESULT_COMPLETE_RESYNC_REQUIRED               = 244,
	    SYNC_RESULT_LOCAL_DB_RESET_NEEDED                  = 245,
	    SYNC_RESULT_PULSAR_UPGRADE_NEEDED                  = 246,
        SYNC_RESULT_BASE64_DOCUMENT_SYNC_FAILED            = 247,
        SYNC_RESULT_PULSAR_DEVICE_BLOCKED                  = 248,
        SYNC_RESULT_PULSAR_USER_BLOCKED                    = 249,
        SYNC_RESULT_SESSION_REFRESH_REQUIRED               = 250,
        SYNC_RESULT_CREATE_RETRY_NEEDED                    = 251,
        SYNC_RESULT_SKIPPED                                = 252,

        /// <summary>
        /// Results the app tells apart. Those with a server counterpart take its SfResult_t value,
        /// like FAILED and NETWORK_READ_ERROR above; the others take free values from 206 up.
        /// </summary>
        SYNC_RESULT_INVALID_GRANT                          = 126,
        SYNC_RESULT_FIELD_VALIDATION                       = 128,
        SYNC_RESULT_SFDC_ENTITY_DELETED                    = 143,
        SYNC_RESULT_SAFE_SPACE_FAIL                        = 145,
        SYNC_RESULT_INVALID_JSON                           = 148,
        SYNC_RESULT_INVALID_SESSION_ID                     = 149,
        SYNC_RESULT_STALE_SYNC                             = 206,
        SYNC_RESULT_SESSION_OFFLINE_TIME_LIMIT             = 207,
        SYNC_RESULT_RESYNC_REQUIRED_REVOKED                = 208,
        SYNC_RESULT_SFDC_REQUEST_INTERRUPTED_DEVICE_ASLEEP = 209,
        SYNC_RESULT_UNSUPPORTED_FUNCTION                   = 210,
        SYNC_RESULT_NETWORK_CONNECT_ERROR                  = 211,
        SYNC_RESULT_APP_INIT_FAILURE                       = 212,
        SYNC_RESULT_SYNC_LOW_DISK_SPACE                    = 213,
        SYNC_RESULT_SYNC_FAILED_LOW_DISK_SPACE             = 214,
        SYNC_RESULT_AUTH_FAILURE                           = 215,
        SYNC_RESULT_AUTH_EXPIRED                           = 216,
        SYNC_RESULT_FIELD_NOT_QUERIABLE                    = 217,
        SYNC_RESULT_RECORD_DELETE_CONFLICT                 = 218,

        /// <summary>
        /// Every entry above is at most 252, so with this one all values fit in a single byte, 0 to
        /// 255.
        /// </summary>
        SYNC_RESULT_LAST_ENUM_ENTRY                        = 255,	// must stay last
    }
    
    /// <summary>
    /// Mostly multiples of 5, but not in declaration order: RELSYNC_CATCHUP_CLEANUP_CDL is 40 while
    /// the two after it are 38 and 39, and RELSYNC_BACKFILL is 68 although its SyncProgressStage_t
    /// stage comes before the relationship queries, so comparing states by size does not follow the
    /// stage order.
    /// </summary>
    public enum SyncState_t {
	    SYNC_STATE_UNKNOWN                              = 0,
	    SYNC_STATE_NOT_IN_PROGRESS						= 10,
	    SYNC_STATE_CREATE_CATCHUP_QUERY_TABLES          = 15,
	    SYNC_STATE_QUERYING_DELETED						= 20,
	    SYNC_STATE_QUERYING_RECORD_REACHABILITY         = 25,
	    SYNC_STATE_QUERYING_RELSYNC_REACHABILITY        = 26,
	    SYNC_STATE_QUERYING_MODIFIED					= 30,
	    SYNC_STATE_RELSYNC_CATCHUP_CLEANUP              = 32,
	    SYNC_STATE_RELSYNC_QUERY_FULL_RECORDS           = 33,
	    SYNC_STATE_QUERYING_RELATIONSHIPS               = 35,
	    SYNC_STATE_QUERYING_MODIFIED_CDL                = 37,
	    SYNC_STATE_RELSYNC_CATCHUP_CLEANUP_CDL          = 40,
	    SYNC_STATE_QUERYING_MODIFIED_CONTENT_TABLES     = 38,
	    SYNC_STATE_QUERYING_SINGLE_OBJECT_SYNC_TABLES   = 39,
	    SYNC_STATE_CDL_SIMULATED_DELETES                = 65,
	    SYNC_STATE_RELSYNC_BACKFILL                     = 68,
	    SYNC_STATE_RESOLVING							= 70,
	    SYNC_STATE_CLEANUP								= 75,
	    SYNC_STATE_DONE									= 80
    }

    public enum docsource_t {
        DS_SOURCE_UNKNOWN = 0,
        DS_SOURCE_SALESFORCE_SHARED_LIBRARY = 1,
    }
    
    /// <summary>
    /// The tens digit picks the action and the units digit its progress: INSTALL 20, INSTALLING 21,
    /// INSTALL_FAILED 22, likewise UPDATE at 40 to 42 and DELETE at 50 and 51.
    /// </summary>
    public enum docbutton_t {
        DS_BUTTON_UNKNOWN = 0,
        DS_BUTTON_SUBSCRIBE = 10,
        DS_BUTTON_INSTALL = 20,
        DS_BUTTON_INSTALLING = 21,
        DS_BUTTON_INSTALL_FAILED = 22,
        DS_BUTTON_OPEN = 30,
        DS_BUTTON_STAGE = 31,
        DS_BUTTON_UPDATE = 40,
        DS_BUTTON_UPDATING = 41, 
        DS_BUTTON_UPDATE_FAILED = 42,
        DS_BUTTON_DELETE = 50,
        DS_BUTTON_DELETING = 51,
        DS_BUTTON_EXPIRED = 60,
    }
    
    /// <summary>
    /// Grouped by tens like docbutton_t, with the units digit stepping from needed to pre-step,
    /// running and failed: NEEDS_INSTALLING 10 to INSTALL_FAILED 13, the update states 30 to 33,
    /// and the delete states 40 and 41.
    /// </summary>
    public enum docstate_t {
        DS_STATE_UNKNOWN = 0,
        DS_STATE_NEEDS_INSTALLING = 10,
        DS_STATE_PRE_INSTALLING = 11,
        DS_STATE_INSTALLING = 12,
        DS_STATE_INSTALL_FAILED = 13,
        DS_STATE_UP_TO_DATE = 20,
        DS_STATE_NEEDS_UPDATING = 30,
        DS_STATE_PRE_UPDATING = 31,
        DS_STATE_UPDATING = 32,
        DS_STATE_UPDATE_FAILED = 33,
        DS_STATE_NEEDS_DELETING = 40,
        DS_STATE_PRE_DELETING = 41,
    }

    /// <summary>
    /// UNDEFINED is 0, the default value of this type; not running, running, paused and interrupted
    /// follow at 10, 20, 30 and 40.
    /// </summary>
    public enum docsyncstate_t {
        DS_SYNC_STATE_UNDEFINED = 0,
        DS_SYNC_STATE_NOT_RUNNING = 10,
        DS_SYNC_STATE_RUNNING = 20,
        DS_SYNC_STATE_PAUSED = 30,
        DS_SYNC_STATE_INTERRUPTED = 40,
    }
    
    /// <summary>
    /// Actions run 10 to 17, apart from ResolveOp_t's 1 to 5; both use 0 for nothing.
    /// </summary>
    public enum ResolveAction_t {
	    RESOLVE_ACTION_NONE       						= 0,
	    RESOLVE_ACTION_ABANDON_CREATE    				= 10,
	    RESOLVE_ACTION_ABANDON_UPDATE                   = 11,
	    RESOLVE_ACTION_ABANDON_LOCAL_DELETE             = 12,
	    RESOLVE_ACTION_ABANDON_CONVERT                  = 13,
	    RESOLVE_ACTION_UPDATE_FIELD_VALUE 				= 14,
	    RESOLVE_ACTION_IGNORE_CUSTOM_FIELDS             = 15,
	    RESOLVE_ACTION_ABANDON_CREATE_AND_CONVERT       = 16,
	    RESOLVE_ACTION_ABANDON_CREATE_AND_CASCADE       = 17,
    }
    
    public enum ResolveOp_t {
	    RESOLVE_OP_NONE			                        = 0,
	    RESOLVE_OP_CREATE							    = 1,
	    RESOLVE_OP_UPDATE								= 2,
	    RESOLVE_OP_LOCAL_DELETE							= 3,
	    RESOLVE_OP_CONVERT								= 4,
	    RESOLVE_OP_CUSTOM_FIELDS						= 5,
    }

    /// <summary>
    /// Each kind after NONE is its own bit, so a set of kinds fits in one int, such as INTEGER |
    /// DECIMAL = 6; without a Flags attribute, ToString on such a mix gives the number.
    /// </summary>
    public enum formula_res_t {
	    RESULT_NONE 						= 0,
	    RESULT_BOOL 						= 1,
	    RESULT_INTEGER 						= 2,
	    RESULT_DECIMAL 						= 4,
	    RESULT_STRING 						= 8,
	    RESULT_DATE	 						= 16,
	    RESULT_DATETIME 					= 32,
	    RESULT_TIME 						= 64,
    }
    
    /// <summary>
    /// Sources step by 10 from DEFAULT through LOCAL and SALESFORCE to OVERRIDE, with 0 for
    /// UNKNOWN.
    /// </summary>
    public enum settingsource_t {
        CS_SOURCE_UNKNOWN                   = 0,
        CS_SOURCE_DEFAULT                   = 10,
        CS_SOURCE_LOCAL                     = 20,
        CS_SOURCE_SALESFORCE                = 30,
        CS_SOURCE_OVERRIDE                  = 40,
    }

    /// <summary>
    /// SERVER and LOCAL are separate bits, so both together are 3; the int datastore values of
    /// GetEnabledDatastoresDelegate and NotifyDatastoresResultDelegate can hold such a mix.
    /// </summary>
    public enum SfDatastoreFlagMembers_t {
        SFDS_SERVER = 1,
        SFDS_LOCAL = 2,
    }

    /// <summary>
    /// Values run 1 to 5 with 0 left unnamed, so the default value of this type matches no query
    /// type.
    /// </summary>
    public enum SoqlQueryType_t {
        SOQL_QUERY_TYPE_COUNT = 1,
        SOQL_QUERY_TYPE_TOSYNC = 2,
        SOQL_QUERY_TYPE_FULL = 3,
        SOQL_QUERY_TYPE_RR = 4,
        SOQL_QUERY_TYPE_RELSYNC_RR = 5,
    }

    /// <summary>
    /// Also starts at 1, so a zero value names no kind.
    /// </summary>
    public enum SqlRelQueryType_t {
        SQL_REL_QUERY_TYPE_COUNT = 1,
        SQL_REL_QUERY_TYPE_ID = 2,
    }

    public delegate string DeviceIdDelegate();

    public delegate string DeviceModelDelegate();

    /// <summary>
    /// U1 passes the bool return as one byte instead of the default four-byte Win32 BOOL when this
    /// delegate is marshaled to native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool FreeSharedBooleanResourceDelegate(string token);
    
    public delegate int GetEnabledDatastoresDelegate();
    
    public delegate string GetFormattedDateValueDelegate(string dateFieldType, string rawValue);

    public delegate string GetFormattedFieldValueDelegate(string sobjectType, string sobjectId, string fieldName, string rawValue);
    
    public delegate string GetFormattedNumberValueDelegate(string rawValue, int scale);

    /// <summary>
    /// One-byte bool return, as for FreeSharedBooleanResourceDelegate.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool HaveNetworkConnectivityDelegate();

    public delegate void InvalidatePageLayoutDelegate(string sobjectType);

    public delegate void InvalidateAllPageLayoutsDelegate();

    public delegate void LogDelegate(int Level, string message);
    
    /// <summary>
    /// isRead is marshaled as one byte, like the bool returns above.
    /// </summary>
    public delegate void NotifyDatastoresResultDelegate(int enabledDatastores, int chosenDatastores, [MarshalAs(UnmanagedType.U1)] bool isRead, SyncResult_t syncResult);
    
    /// <summary>
    /// isStart also crosses as a single byte.
    /// </summary>
    public delegate void NotifyDbMigrationDelegate([MarshalAs(UnmanagedType.U1)] bool isStart);

    public delegate void NotifyImSyncResultDelegate(ImResult_t imResult);
    
    public delegate void NotifySObjectsInitializedDelegate();

    public delegate void NotifySchemaChangeDelegate([MarshalAs(UnmanagedType.U1)] bool isStart);
    
    public delegate void NotifySyncResultDelegate(SyncResult_t syncResult);
    
    public delegate void OperationFinishedDelegate(int docidx, SyncResult_t syncResult);

    public delegate void PulsarAppDispatcherDelegate(PulsarBaseAction action);

    public delegate void PulsarAppSubscriberDelegate(PulsarState state);

    public delegate void PulsarCRUDSObjectsDelegate(string crudType, string sobjectType, string datalist);

    /// <summary>
    /// Gets the state as JSON text, where PulsarAppSubscriberDelegate gets a PulsarState object.
    /// </summary>
    public delegate void PulsarUISubscriberDelegate(string jsonstate);

    public delegate void RepaintDelegate();
    
    public delegate string ResolveUserVariablesDelegate(string stringWithVars);

    public delegate void SetupConfigurationDefaultsDelegate();

    public delegate void SyncDownloadErrorDelegate(SyncResult_t syncResult);
    
    public delegate void SyncFinishedDelegate(SyncResult_t syncResult);
    
    public delegate void SyncPercentDoneDelegate(int passNum, double v);

    /// <summary>
    /// f is marshaled as a single byte.
    /// </summary>
    public delegate void UpdateBadgeDelegate([MarshalAs(UnmanagedType.U1)] bool f, string s);

    public delegate string UseSharedBooleanResourceDelegate(string useCase);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool UserIsLicensedDelegate();
}
