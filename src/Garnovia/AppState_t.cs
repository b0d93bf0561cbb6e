namespace Garnovia
{
    public enum AppState_t
    {
        /// <summary>
        /// Every value after this one depends on declaration order, so new states must be added at
        /// the end to keep the existing numbers.
        /// </summary>
        APP_STATE_UNKNOWN = 0,      //!< Uninitialized/error state. Must be 0.
        APP_STATE_ERROR,            //!< An error during protection/un-protection operation
        APP_STATE_STARTUP,          //!< App is just started and not initialized yet

        APP_STATE_APP_INIT_FAILED,    //!< Critical initialization error happened. 
        APP_STATE_NORMAL,             //!< Idle state
        APP_STATE_PROTECTING_IN_PROGRESS,   //!< Protection operation is in progress
        APP_STATE_PROTECTED,          //!< Protection operation is completed
        APP_STATE_UNPROTECTING_IN_PROGRESS, //!< Un-Protection operation is in progress

        /// <summary>
        /// States from APP_STATE_TERMINATING onward cover shutdown and timeout rather than
        /// protection progress.
        /// </summary>
        APP_STATE_TERMINATING,    //!< app is about to exit
        APP_STATE_TIMED_OUT,      //!< app processing timeout
    };
}
