/*
 * Answers every query-building and paging request with an empty result. The clause setters ignore
 * their argument, cache and getItemsAt hand back fresh empty DictLists, cacheCount is 0 and
 * isReady is false. The backup and restore calls leave the NativeResultsController they receive
 * untouched.
 */
using Garnovia;

namespace xpulsar
{
    public class DummyResultsController : IResultsController
    {
        /// <summary>
        /// These auto-properties hold only what is assigned to them directly, and they start as
        /// false, null or 0. The matching set* methods never touch them, so after
        /// setWhereClause("x") the whereClause property is still null.
        /// </summary>
        public bool distinctFlag { get; set; }
        public string fromClause { get; set; }
        public string likeClause { get; set; }
        public string orderByClause { get; set; }
        public string selectClause { get; set; }
        public bool typing { get; set; }
        public bool unionDistinctFlag { get; set; }
        public string unionFromClause { get; set; }
        public string unionLikeClause { get; set; }
        public string unionSelectClause { get; set; }
        public string unionWhereClause { get; set; }
        public string whereClause { get; set; }
        public uint windowSize { get; set; }

        /// <summary>
        /// Returns a new empty list on each call, which agrees with cacheCount returning 0.
        /// </summary>
        public Garnovia.DictList cache()
        {
            return new DictList();
        }

        public uint cacheCount()
        {
            return 0; // no items
        }

        public void clearCache()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// currentRow and windowsize are ignored. Row 0 with a window of 50 yields the same empty
        /// list as any other pair.
        /// </summary>
        public Garnovia.DictList getItemsAt(int currentRow, int windowsize)
        {
            return new DictList();
        }

        public bool isReady()
        {
            return false;
        }

        public void restoreAndTakeFrom(NativeResultsController rhs)
        {
        }

        public void setDistinctFlag(bool distinctFlag)
        {
        }

        public void setFromClause(string fromClause)
        {
        }

        public void setLikeClause(string likeClause)
        {
        }

        public void setOrderByClause(string value)
        {
        }

        public void setPreRows(DictList rows)
        {
        }

        public void setSelectClause(string selectClause)
        {
        }

        public void setTyping(bool typing)
        {
        }

        public void setUnionFromClause(string unionFromClause)
        {
        }

        public void setUnionSelectClause(string unionSelectClause)
        {
        }

        public void setUnionWhereClause(string unionWhereClause)
        {
        }

        public void setWhereClause(string whereClause)
        {
        }

        public void shallowBackupTo(NativeResultsController rhs)
        {
        }

        public void updateData(int currentRow)
        {
        }
    }
}
