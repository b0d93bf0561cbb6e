/*
 * Builds a fixed catalogue of action icons, each pairing one character from the icon font with a
 * short entry name, exposed as public static readonly fields of a sealed class. The runtime
 * creates every entry once, in textual order, the first time any member of the class is used. Each
 * entry is made by passing its character and name through the private constructor to
 * LightningBaseIcon. Callers pick an icon by its field and can read IconCategory, which is the
 * same for every entry. No lookup table or list of entries is kept here, so finding an entry from
 * a name or a character means going through the fields themselves.
 */
namespace xpulsar.Util
{
    /// <summary>
    /// Sealed set of action icons, the fourth catalogue beside the custom, standard and utility ones.
    /// The constructor is private, so the static fields below are the only instances.
    /// </summary>
    public sealed class LightningActionIcon : LightningBaseIcon
    {
        /// <summary>
        /// Every entry reports "Action", whatever name it was built with.
        /// </summary>
        public override string IconCategory { get { return "Action"; } }

        /// <summary>
        /// The icon font is not in the tree, so these code points are placeholders: U+EA01 plus the
        /// entry's position in LightningColors.SLDSActionIconType, the run that the entries shared with the
        /// other catalogues show (Announcement U+EA05, Approval U+EA07, Upload U+EAB2) and that ends one
        /// below Custom1 (U+EAB7). Check them against the font when it is added.
        /// </summary>
        public static readonly LightningActionIcon ActionAddContact = new LightningActionIcon('\uEA01', "AddContact");
        /// <summary>
        /// Worked example of the position rule: ActionAddFile is the second field, position 1, so
        /// its character is U+EA01 + 1 = U+EA02. Every literal here is written by hand, not
        /// computed. Moving, inserting or deleting a field therefore changes no character, and a
        /// new entry must be given its own literal. Nothing in this class checks that two entries
        /// do not share a character, so each literal must be kept distinct when editing.
        /// </summary>
        public static readonly LightningActionIcon ActionAddFile = new LightningActionIcon('\uEA02', "AddFile");
        /// <summary>
        /// Every literal in this class is a single UTF-16 char in the Unicode Private Use Area
        /// (U+E000 to U+F8FF), so no surrogate pairs arise. These characters have no standard
        /// meaning of their own and show the intended glyph only when drawn with a font that maps
        /// them.
        /// </summary>
        public static readonly LightningActionIcon ActionAddPhotoVideo = new LightningActionIcon('\uEA03', "AddPhotoVideo");
        /// <summary>
        /// The private constructor leaves these fields as the only instances, so two icons from
        /// this catalogue can be compared by reference: holding the same field value means holding
        /// the same object.
        /// </summary>
        public static readonly LightningActionIcon ActionAddRelationship = new LightningActionIcon('\uEA04', "AddRelationship");
        public static readonly LightningActionIcon ActionAnnouncement = new LightningActionIcon('\uEA05', "Announcement");
        public static readonly LightningActionIcon ActionApex = new LightningActionIcon('\uEA06', "Apex");
        public static readonly LightningActionIcon ActionApproval = new LightningActionIcon('\uEA07', "Approval");
        public static readonly LightningActionIcon ActionBack = new LightningActionIcon('\uEA08', "Back");
        public static readonly LightningActionIcon ActionCall = new LightningActionIcon('\uEA09', "Call");
        /// <summary>
        /// From here on the literals use the hex digits A to F: Canvas is position 9 and gets
        /// U+EA0A, not U+EA10. Count positions in hexadecimal when checking by hand: U+EA01 + 15 is
        /// U+EA10 (Defer) and U+EA01 + 16 is U+EA11 (Delete).
        /// </summary>
        public static readonly LightningActionIcon ActionCanvas = new LightningActionIcon('\uEA0A', "Canvas");
        public static readonly LightningActionIcon ActionChangeOwner = new LightningActionIcon('\uEA0B', "ChangeOwner");
        public static readonly LightningActionIcon ActionChangeRecordType = new LightningActionIcon('\uEA0C', "ChangeRecordType");
        public static readonly LightningActionIcon ActionCheck = new LightningActionIcon('\uEA0D', "Check");
        public static readonly LightningActionIcon ActionClone = new LightningActionIcon('\uEA0E', "Clone");
        public static readonly LightningActionIcon ActionClose = new LightningActionIcon('\uEA0F', "Close");
        public static readonly LightningActionIcon ActionDefer = new LightningActionIcon('\uEA10', "Defer");
        public static readonly LightningActionIcon ActionDelete = new LightningActionIcon('\uEA11', "Delete");
        public static readonly LightningActionIcon ActionDescription = new LightningActionIcon('\uEA12', "Description");
        public static readonly LightningActionIcon ActionDialIn = new LightningActionIcon('\uEA13', "DialIn");
        public static readonly LightningActionIcon ActionDownload = new LightningActionIcon('\uEA14', "Download");
        public static readonly LightningActionIcon ActionEdit = new LightningActionIcon('\uEA15', "Edit");
        public static readonly LightningActionIcon ActionEditGroups = new LightningActionIcon('\uEA16', "EditGroups");
        public static readonly LightningActionIcon ActionEditRelationship = new LightningActionIcon('\uEA17', "EditRelationship");
        public static readonly LightningActionIcon ActionEmail = new LightningActionIcon('\uEA18', "Email");
        public static readonly LightningActionIcon ActionFallback = new LightningActionIcon('\uEA19', "Fallback");
        public static readonly LightningActionIcon ActionFilter = new LightningActionIcon('\uEA1A', "Filter");
        public static readonly LightningActionIcon ActionFlow = new LightningActionIcon('\uEA1B', "Flow");
        public static readonly LightningActionIcon ActionFollow = new LightningActionIcon('\uEA1C', "Follow");
        /// <summary>
        /// Following sorts directly after Follow because a name that is a prefix of another sorts
        /// first. EditGroups after Edit and UpdateStatus after Update follow the same rule, and
        /// each takes the character one above its shorter neighbour.
        /// </summary>
        public static readonly LightningActionIcon ActionFollowing = new LightningActionIcon('\uEA1D', "Following");
        public static readonly LightningActionIcon ActionFreezeUser = new LightningActionIcon('\uEA1E', "FreezeUser");
        public static readonly LightningActionIcon ActionGoal = new LightningActionIcon('\uEA1F', "Goal");
        public static readonly LightningActionIcon ActionGoogleNews = new LightningActionIcon('\uEA20', "GoogleNews");
        public static readonly LightningActionIcon ActionInfo = new LightningActionIcon('\uEA21', "Info");
        public static readonly LightningActionIcon ActionJoinGroup = new LightningActionIcon('\uEA22', "JoinGroup");
        public static readonly LightningActionIcon ActionLeadConvert = new LightningActionIcon('\uEA23', "LeadConvert");
        public static readonly LightningActionIcon ActionLeaveGroup = new LightningActionIcon('\uEA24', "LeaveGroup");
        /// <summary>
        /// LogACall sorts before LogEvent because its fourth character 'A' precedes 'E', so its
        /// literal U+EA25 is one below LogEvent's U+EA26.
        /// </summary>
        public static readonly LightningActionIcon ActionLogACall = new LightningActionIcon('\uEA25', "LogACall");
        public static readonly LightningActionIcon ActionLogEvent = new LightningActionIcon('\uEA26', "LogEvent");
        public static readonly LightningActionIcon ActionManagePermSets = new LightningActionIcon('\uEA27', "ManagePermSets");
        public static readonly LightningActionIcon ActionMap = new LightningActionIcon('\uEA28', "Map");
        public static readonly LightningActionIcon ActionMore = new LightningActionIcon('\uEA29', "More");
        /// <summary>
        /// The fields are listed in order of their name strings, and the literals rise by one per
        /// field: New is U+EA2A, NewAccount U+EA2B, NewCampaign U+EA2C. To place a new name, find
        /// its sorted slot; keeping the position rule then means renumbering every literal after
        /// it.
        /// </summary>
        public static readonly LightningActionIcon ActionNew = new LightningActionIcon('\uEA2A', "New");
        public static readonly LightningActionIcon ActionNewAccount = new LightningActionIcon('\uEA2B', "NewAccount");
        public static readonly LightningActionIcon ActionNewCampaign = new LightningActionIcon('\uEA2C', "NewCampaign");
        public static readonly LightningActionIcon ActionNewCase = new LightningActionIcon('\uEA2D', "NewCase");
        public static readonly LightningActionIcon ActionNewChildCase = new LightningActionIcon('\uEA2E', "NewChildCase");
        public static readonly LightningActionIcon ActionNewContact = new LightningActionIcon('\uEA2F', "NewContact");
        /// <summary>
        /// The NewCustom entries are sorted as strings, not as numbers, so NewCustom1 (U+EA30) is
        /// followed by NewCustom10 and NewCustom100 before NewCustom11. The literal for NewCustomN
        /// therefore cannot be found as a fixed offset plus N; the NewCustom2 and NewCustom3
        /// entries below show the count.
        /// </summary>
        public static readonly LightningActionIcon ActionNewCustom1 = new LightningActionIcon('\uEA30', "NewCustom1");
        public static readonly LightningActionIcon ActionNewCustom10 = new LightningActionIcon('\uEA31', "NewCustom10");
        /// <summary>
        /// NewCustom100 sits third in the run at U+EA32 because "100" sorts after "10" and before
        /// "11". It is the only three-digit number in the run.
        /// </summary>
        public static readonly LightningActionIcon ActionNewCustom100 = new LightningActionIcon('\uEA32', "NewCustom100");
        public static readonly LightningActionIcon ActionNewCustom11 = new LightningActionIcon('\uEA33', "NewCustom11");
        public static readonly LightningActionIcon ActionNewCustom12 = new LightningActionIcon('\uEA34', "NewCustom12");
        public static readonly LightningActionIcon ActionNewCustom13 = new LightningActionIcon('\uEA35', "NewCustom13");
        public static readonly LightningActionIcon ActionNewCustom14 = new LightningActionIcon('\uEA36', "NewCustom14");
        public static readonly LightningActionIcon ActionNewCustom15 = new LightningActionIcon('\uEA37', "NewCustom15");
        public static readonly LightningActionIcon ActionNewCustom16 = new LightningActionIcon('\uEA38', "NewCustom16");
        public static readonly LightningActionIcon ActionNewCustom17 = new LightningActionIcon('\uEA39', "NewCustom17");
        public static readonly LightningActionIcon ActionNewCustom18 = new LightningActionIcon('\uEA3A', "NewCustom18");
        public static readonly LightningActionIcon ActionNewCustom19 = new LightningActionIcon('\uEA3B', "NewCustom19");
        /// <summary>
        /// Worked count: starting from NewCustom1 at U+EA30, the run passes NewCustom10,
        /// NewCustom100 and NewCustom11 to NewCustom19, twelve entries in all occupying U+EA30 to
        /// U+EA3B. NewCustom2 therefore lands at U+EA30 + 12 = U+EA3C.
        /// </summary>
        public static readonly LightningActionIcon ActionNewCustom2 = new LightningActionIcon('\uEA3C', "NewCustom2");
        public static readonly LightningActionIcon ActionNewCustom20 = new LightningActionIcon('\uEA3D', "NewCustom20");
        public static readonly LightningActionIcon ActionNewCustom21 = new LightningActionIcon('\uEA3E', "NewCustom21");
        public static readonly LightningActionIcon ActionNewCustom22 = new LightningActionIcon('\uEA3F', "NewCustom22");
        public static readonly LightningActionIcon ActionNewCustom23 = new LightningActionIcon('\uEA40', "NewCustom23");
        public static readonly LightningActionIcon ActionNewCustom24 = new LightningActionIcon('\uEA41', "NewCustom24");
        public static readonly LightningActionIcon ActionNewCustom25 = new LightningActionIcon('\uEA42', "NewCustom25");
        public static readonly LightningActionIcon ActionNewCustom26 = new LightningActionIcon('\uEA43', "NewCustom26");
        public static readonly LightningActionIcon ActionNewCustom27 = new LightningActionIcon('\uEA44', "NewCustom27");
        public static readonly LightningActionIcon ActionNewCustom28 = new LightningActionIcon('\uEA45', "NewCustom28");
        public static readonly LightningActionIcon ActionNewCustom29 = new LightningActionIcon('\uEA46', "NewCustom29");
        /// <summary>
        /// NewCustom2 and NewCustom20 to NewCustom29 take eleven slots, U+EA3C to U+EA46, so
        /// NewCustom3 comes at U+EA47. Each later single-digit NewCustomN likewise sits eleven
        /// slots after the previous one: NewCustom4 at U+EA52, NewCustom5 at U+EA5D.
        /// </summary>
        public static readonly LightningActionIcon ActionNewCustom3 = new LightningActionIcon('\uEA47', "NewCustom3");
        public static readonly LightningActionIcon ActionNewCustom30 = new LightningActionIcon('\uEA48', "NewCustom30");
        public static readonly LightningActionIcon ActionNewCustom31 = new LightningActionIcon('\uEA49', "NewCustom31");
        public static readonly LightningActionIcon ActionNewCustom32 = new LightningActionIcon('\uEA4A', "NewCustom32");
        public static readonly LightningActionIcon ActionNewCustom33 = new LightningActionIcon('\uEA4B', "NewCustom33");
        public static readonly LightningActionIcon ActionNewCustom34 = new LightningActionIcon('\uEA4C', "NewCustom34");
        public static readonly LightningActionIcon ActionNewCustom35 = new LightningActionIcon('\uEA4D', "NewCustom35");
        public static readonly LightningActionIcon ActionNewCustom36 = new LightningActionIcon('\uEA4E', "NewCustom36");
        public static readonly LightningActionIcon ActionNewCustom37 = new LightningActionIcon('\uEA4F', "NewCustom37");
        public static readonly LightningActionIcon ActionNewCustom38 = new LightningActionIcon('\uEA50', "NewCustom38");
        public static readonly LightningActionIcon ActionNewCustom39 = new LightningActionIcon('\uEA51', "NewCustom39");
        public static readonly LightningActionIcon ActionNewCustom4 = new LightningActionIcon('\uEA52', "NewCustom4");
        public static readonly LightningActionIcon ActionNewCustom40 = new LightningActionIcon('\uEA53', "NewCustom40");
        public static readonly LightningActionIcon ActionNewCustom41 = new LightningActionIcon('\uEA54', "NewCustom41");
        public static readonly LightningActionIcon ActionNewCustom42 = new LightningActionIcon('\uEA55', "NewCustom42");
        public static readonly LightningActionIcon ActionNewCustom43 = new LightningActionIcon('\uEA56', "NewCustom43");
        public static readonly LightningActionIcon ActionNewCustom44 = new LightningActionIcon('\uEA57', "NewCustom44");
        public static readonly LightningActionIcon ActionNewCustom45 = new LightningActionIcon('\uEA58', "NewCustom45");
        public static readonly LightningActionIcon ActionNewCustom46 = new LightningActionIcon('\uEA59', "NewCustom46");
        public static readonly LightningActionIcon ActionNewCustom47 = new LightningActionIcon('\uEA5A', "NewCustom47");
        public static readonly LightningActionIcon ActionNewCustom48 = new LightningActionIcon('\uEA5B', "NewCustom48");
        public static readonly LightningActionIcon ActionNewCustom49 = new LightningActionIcon('\uEA5C', "NewCustom49");
        public static readonly LightningActionIcon ActionNewCustom5 = new LightningActionIcon('\uEA5D', "NewCustom5");
        public static readonly LightningActionIcon ActionNewCustom50 = new LightningActionIcon('\uEA5E', "NewCustom50");
        public static readonly LightningActionIcon ActionNewCustom51 = new LightningActionIcon('\uEA5F', "NewCustom51");
        public static readonly LightningActionIcon ActionNewCustom52 = new LightningActionIcon('\uEA60', "NewCustom52");
        public static readonly LightningActionIcon ActionNewCustom53 = new LightningActionIcon('\uEA61', "NewCustom53");
        public static readonly LightningActionIcon ActionNewCustom54 = new LightningActionIcon('\uEA62', "NewCustom54");
        public static readonly LightningActionIcon ActionNewCustom55 = new LightningActionIcon('\uEA63', "NewCustom55");
        public static readonly LightningActionIcon ActionNewCustom56 = new LightningActionIcon('\uEA64', "NewCustom56");
        public static readonly LightningActionIcon ActionNewCustom57 = new LightningActionIcon('\uEA65', "NewCustom57");
        public static readonly LightningActionIcon ActionNewCustom58 = new LightningActionIcon('\uEA66', "NewCustom58");
        public static readonly LightningActionIcon ActionNewCustom59 = new LightningActionIcon('\uEA67', "NewCustom59");
        public static readonly LightningActionIcon ActionNewCustom6 = new LightningActionIcon('\uEA68', "NewCustom6");
        public static readonly LightningActionIcon ActionNewCustom60 = new LightningActionIcon('\uEA69', "NewCustom60");
        public static readonly LightningActionIcon ActionNewCustom61 = new LightningActionIcon('\uEA6A', "NewCustom61");
        public static readonly LightningActionIcon ActionNewCustom62 = new LightningActionIcon('\uEA6B', "NewCustom62");
        public static readonly LightningActionIcon ActionNewCustom63 = new LightningActionIcon('\uEA6C', "NewCustom63");
        public static readonly LightningActionIcon ActionNewCustom64 = new LightningActionIcon('\uEA6D', "NewCustom64");
        public static readonly LightningActionIcon ActionNewCustom65 = new LightningActionIcon('\uEA6E', "NewCustom65");
        public static readonly LightningActionIcon ActionNewCustom66 = new LightningActionIcon('\uEA6F', "NewCustom66");
        public static readonly LightningActionIcon ActionNewCustom67 = new LightningActionIcon('\uEA70', "NewCustom67");
        public static readonly LightningActionIcon ActionNewCustom68 = new LightningActionIcon('\uEA71', "NewCustom68");
        public static readonly LightningActionIcon ActionNewCustom69 = new LightningActionIcon('\uEA72', "NewCustom69");
        public static readonly LightningActionIcon ActionNewCustom7 = new LightningActionIcon('\uEA73', "NewCustom7");
        public static readonly LightningActionIcon ActionNewCustom70 = new LightningActionIcon('\uEA74', "NewCustom70");
        public static readonly LightningActionIcon ActionNewCustom71 = new LightningActionIcon('\uEA75', "NewCustom71");
        public static readonly LightningActionIcon ActionNewCustom72 = new LightningActionIcon('\uEA76', "NewCustom72");
        public static readonly LightningActionIcon ActionNewCustom73 = new LightningActionIcon('\uEA77', "NewCustom73");
        public static readonly LightningActionIcon ActionNewCustom74 = new LightningActionIcon('\uEA78', "NewCustom74");
        public static readonly LightningActionIcon ActionNewCustom75 = new LightningActionIcon('\uEA79', "NewCustom75");
        public static readonly LightningActionIcon ActionNewCustom76 = new LightningActionIcon('\uEA7A', "NewCustom76");
        public static readonly LightningActionIcon ActionNewCustom77 = new LightningActionIcon('\uEA7B', "NewCustom77");
        public static readonly LightningActionIcon ActionNewCustom78 = new LightningActionIcon('\uEA7C', "NewCustom78");
        public static readonly LightningActionIcon ActionNewCustom79 = new LightningActionIcon('\uEA7D', "NewCustom79");
        public static readonly LightningActionIcon ActionNewCustom8 = new LightningActionIcon('\uEA7E', "NewCustom8");
        public static readonly LightningActionIcon ActionNewCustom80 = new LightningActionIcon('\uEA7F', "NewCustom80");
        public static readonly LightningActionIcon ActionNewCustom81 = new LightningActionIcon('\uEA80', "NewCustom81");
        public static readonly LightningActionIcon ActionNewCustom82 = new LightningActionIcon('\uEA81', "NewCustom82");
        public static readonly LightningActionIcon ActionNewCustom83 = new LightningActionIcon('\uEA82', "NewCustom83");
        public static readonly LightningActionIcon ActionNewCustom84 = new LightningActionIcon('\uEA83', "NewCustom84");
        public static readonly LightningActionIcon ActionNewCustom85 = new LightningActionIcon('\uEA84', "NewCustom85");
        public static readonly LightningActionIcon ActionNewCustom86 = new LightningActionIcon('\uEA85', "NewCustom86");
        public static readonly LightningActionIcon ActionNewCustom87 = new LightningActionIcon('\uEA86', "NewCustom87");
        public static readonly LightningActionIcon ActionNewCustom88 = new LightningActionIcon('\uEA87', "NewCustom88");
        public static readonly LightningActionIcon ActionNewCustom89 = new LightningActionIcon('\uEA88', "NewCustom89");
        /// <summary>
        /// NewCustom9 at U+EA89 opens the last block. NewCustom90 to NewCustom99 follow at U+EA8A
        /// to U+EA93, which ends the numbered run.
        /// </summary>
        public static readonly LightningActionIcon ActionNewCustom9 = new LightningActionIcon('\uEA89', "NewCustom9");
        public static readonly LightningActionIcon ActionNewCustom90 = new LightningActionIcon('\uEA8A', "NewCustom90");
        public static readonly LightningActionIcon ActionNewCustom91 = new LightningActionIcon('\uEA8B', "NewCustom91");
        public static readonly LightningActionIcon ActionNewCustom92 = new LightningActionIcon('\uEA8C', "NewCustom92");
        public static readonly LightningActionIcon ActionNewCustom93 = new LightningActionIcon('\uEA8D', "NewCustom93");
        public static readonly LightningActionIcon ActionNewCustom94 = new LightningActionIcon('\uEA8E', "NewCustom94");
        public static readonly LightningActionIcon ActionNewCustom95 = new LightningActionIcon('\uEA8F', "NewCustom95");
        public static readonly LightningActionIcon ActionNewCustom96 = new LightningActionIcon('\uEA90', "NewCustom96");
        public static readonly LightningActionIcon ActionNewCustom97 = new LightningActionIcon('\uEA91', "NewCustom97");
        public static readonly LightningActionIcon ActionNewCustom98 = new LightningActionIcon('\uEA92', "NewCustom98");
        public static readonly LightningActionIcon ActionNewCustom99 = new LightningActionIcon('\uEA93', "NewCustom99");
        /// <summary>
        /// The named NewXxx entries resume right after NewCustom99, at U+EA94. NewEvent sorts after
        /// every NewCustom name because 'E' follows 'C' at the fourth character.
        /// </summary>
        public static readonly LightningActionIcon ActionNewEvent = new LightningActionIcon('\uEA94', "NewEvent");
        public static readonly LightningActionIcon ActionNewGroup = new LightningActionIcon('\uEA95', "NewGroup");
        public static readonly LightningActionIcon ActionNewLead = new LightningActionIcon('\uEA96', "NewLead");
        public static readonly LightningActionIcon ActionNewNote = new LightningActionIcon('\uEA97', "NewNote");
        public static readonly LightningActionIcon ActionNewNotebook = new LightningActionIcon('\uEA98', "NewNotebook");
        public static readonly LightningActionIcon ActionNewOpportunity = new LightningActionIcon('\uEA99', "NewOpportunity");
        public static readonly LightningActionIcon ActionNewPersonAccount = new LightningActionIcon('\uEA9A', "NewPersonAccount");
        public static readonly LightningActionIcon ActionNewTask = new LightningActionIcon('\uEA9B', "NewTask");
        public static readonly LightningActionIcon ActionPasswordUnlock = new LightningActionIcon('\uEA9C', "PasswordUnlock");
        public static readonly LightningActionIcon ActionPreview = new LightningActionIcon('\uEA9D', "Preview");
        public static readonly LightningActionIcon ActionPriority = new LightningActionIcon('\uEA9E', "Priority");
        public static readonly LightningActionIcon ActionQuote = new LightningActionIcon('\uEAA0', "Quote");
        public static readonly LightningActionIcon ActionRecall = new LightningActionIcon('\uEAA1', "Recall");
        public static readonly LightningActionIcon ActionRecord = new LightningActionIcon('\uEAA2', "Record");
        public static readonly LightningActionIcon ActionRefresh = new LightningActionIcon('\uEAA3', "Refresh");
        public static readonly LightningActionIcon ActionReject = new LightningActionIcon('\uEAA4', "Reject");
        public static readonly LightningActionIcon ActionRemove = new LightningActionIcon('\uEAA5', "Remove");
        public static readonly LightningActionIcon ActionRemoveRelationship = new LightningActionIcon('\uEAA6', "RemoveRelationship");
        public static readonly LightningActionIcon ActionResetPassword = new LightningActionIcon('\uEAA7', "ResetPassword");
        /// <summary>
        /// The Share entries show the sort continuing past a common prefix: Share (U+EAA8) comes
        /// before ShareFile, ShareLink, SharePoll, SharePost and ShareThanks (U+EAAD). SharePoll
        /// precedes SharePost because 'l' comes before 's'.
        /// </summary>
        public static readonly LightningActionIcon ActionShare = new LightningActionIcon('\uEAA8', "Share");
        public static readonly LightningActionIcon ActionShareFile = new LightningActionIcon('\uEAA9', "ShareFile");
        public static readonly LightningActionIcon ActionShareLink = new LightningActionIcon('\uEAAA', "ShareLink");
        public static readonly LightningActionIcon ActionSharePoll = new LightningActionIcon('\uEAAB', "SharePoll");
        public static readonly LightningActionIcon ActionSharePost = new LightningActionIcon('\uEAAC', "SharePost");
        public static readonly LightningActionIcon ActionShareThanks = new LightningActionIcon('\uEAAD', "ShareThanks");
        public static readonly LightningActionIcon ActionSort = new LightningActionIcon('\uEAAE', "Sort");
        public static readonly LightningActionIcon ActionSubmitForApproval = new LightningActionIcon('\uEAAF', "SubmitForApproval");
        public static readonly LightningActionIcon ActionUpdate = new LightningActionIcon('\uEAB0', "Update");
        public static readonly LightningActionIcon ActionUpdateStatus = new LightningActionIcon('\uEAB1', "UpdateStatus");
        public static readonly LightningActionIcon ActionUpload = new LightningActionIcon('\uEAB2', "Upload");
        public static readonly LightningActionIcon ActionUser = new LightningActionIcon('\uEAB3', "User");
        public static readonly LightningActionIcon ActionUserActivation = new LightningActionIcon('\uEAB4', "UserActivation");
        public static readonly LightningActionIcon ActionViewRelationship = new LightningActionIcon('\uEAB5', "ViewRelationship");
        /// <summary>
        /// ActionWebLink, at U+EAB6, is the last field and the highest literal in the class. The
        /// next code point, U+EAB7, already belongs to Custom1, so an entry added at the end cannot
        /// take the next character without clashing with that catalogue.
        /// </summary>
        public static readonly LightningActionIcon ActionWebLink = new LightningActionIcon('\uEAB6', "WebLink");

        /// <summary>
        /// Forwards both arguments to LightningBaseIcon and keeps nothing of its own, so whatever
        /// an entry stores lives in the base. The string passed is the entry's short name, such as
        /// "Edit" or "NewCustom42". Being private, this constructor can be called only from inside
        /// this class, and only the field initializers above call it. Each call runs once per
        /// field, during type initialization.
        /// </summary>
        private LightningActionIcon(char glyph, string iconCategory) : base(glyph, iconCategory) { }
    }
}
