/*
 * Defines a closed catalogue of utility icons, exposed as static read-only fields of a sealed
 * class whose only constructor is private. Each icon pairs one glyph character from an icon font
 * with a readable name string. The runtime builds every field once, in declaration order, the
 * first time the type is used, and each constructor call hands both values straight to the base
 * class. Callers pick an icon by its field and read the fixed category "Utility" from the
 * override. No code in this class looks icons up, converts them, or changes them after they are
 * created.
 */
using Xamarin.Forms;

namespace xpulsar.Util
{
	/// <summary>
	/// Sealed set of utility icons. Each icon pairs one glyph character from an icon font with a
	/// readable name. The constructor is private, so the static fields below are the only
	/// instances. Code can compare or store these references without meeting a second object for
	/// the same field.
	/// </summary>
	public sealed class LightningUtilityIcon : LightningBaseIcon
	{
		/// <summary>
		/// Every instance reports the same category, whatever name it was built with. Screens that
		/// group or look up icons by category will see all of these under this one value.
		/// </summary>
		public override string IconCategory { get { return "Utility"; } }

		/// <summary>
		/// Each field is created once, when the type is first initialised, in the order the fields
		/// are declared. The char literal is a single UTF-16 code unit in the Unicode Private Use
		/// Area (U+E000 to U+F8FF). Such a value means nothing by itself and shows as the intended
		/// symbol only when rendered with the matching icon font. In any other font it usually
		/// shows as a blank or a replacement box.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityActivity = new LightningUtilityIcon('\uEBC9', "Activity");
		/// <summary>
		/// The runtime runs the type initializer that builds these fields at most once, even when
		/// several threads touch the class at the same moment, so each field ends up holding
		/// exactly one instance. Fields are assigned in the order they are written. A field
		/// initializer that read a field declared below it would therefore get null, but none of
		/// these initializers reads another field.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAdSet = new LightningUtilityIcon('\uEBCA', "AdSet");
		/// <summary>
		/// Within the main run of values each step adds one. Activity is U+EBC9, AdSet is U+EBCA
		/// and Add is U+EBCB, so 0xEBC9 + 2 = 0xEBCB. The run stays this regular only while each
		/// next entry takes its value from the same band and no value is skipped.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAdd = new LightningUtilityIcon('\uEBCB', "Add");
		/// <summary>
		/// The name string copies the field name after its "Utility" prefix character for
		/// character, including its capitalisation, so "Adduser" keeps a lower-case u. The string
		/// is stored as given and never rebuilt from the field name. Keep the two in step when
		/// adding an entry.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAdduser = new LightningUtilityIcon('\uEBCC', "Adduser");
		/// <summary>
		/// Every literal here is a single char above U+DFFF, outside the surrogate range U+D800 to
		/// U+DFFF, so each glyph is a complete character on its own. Turning one into a string
		/// gives a string of length one, never half of a surrogate pair.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAnchor = new LightningUtilityIcon('\uEBCD', "Anchor");
		/// <summary>
		/// Each field holds its own newly created object, so no two fields refer to the same
		/// instance, even where the names look alike. Object.ReferenceEquals between two different
		/// fields is therefore always false.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAnimalAndNature = new LightningUtilityIcon('\uEBCE', "AnimalAndNature");
		/// <summary>
		/// The code points do not run in one unbroken sequence with the alphabetical names. Here
		/// the value drops back to U+EA05 between U+EBCE and U+EBD0. Each glyph is tied to its own
		/// position in the font rather than to its place in this list. Do not renumber entries to
		/// make them consecutive, or the wrong symbol will be drawn.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAnnouncement = new LightningUtilityIcon('\uEA05', "Announcement");
		/// <summary>
		/// Answer continues the main band at U+EBD0, two above AnimalAndNature's U+EBCE, and the
		/// entry between them in the list takes its value from a lower band. No field in this class
		/// uses U+EBCF.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityAnswer = new LightningUtilityIcon('\uEBD0', "Answer");
		public static readonly LightningUtilityIcon UtilityAnsweredTwice = new LightningUtilityIcon('\uEBD1', "AnsweredTwice");
		public static readonly LightningUtilityIcon UtilityApex = new LightningUtilityIcon('\uEBD2', "Apex");
		/// <summary>
		/// Apex at U+EBD2 and Arrowdown at U+EBD5 are three apart, and the two names between them,
		/// Approval at U+EA07 and Apps at U+EB2F, come from lower bands. Every code point in this
		/// class falls in one of three bands: U+EA05 to U+EAB2, U+EB2F to U+EBC3, or U+EBC9 to
		/// U+ECDD.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityApproval = new LightningUtilityIcon('\uEA07', "Approval");
		/// <summary>
		/// Another entry taken from a different range (U+EB2F) than its neighbours. When adding or
		/// editing an entry, copy the code point from the font's own mapping for that symbol. Do
		/// not work it out from the lines around it.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityApps = new LightningUtilityIcon('\uEB2F', "Apps");
		/// <summary>
		/// Arrowdown and Arrowup sit next to each other at U+EBD5 and U+EBD6. Swapping the two
		/// literals would still compile and run, but each arrow would then draw the other one's
		/// glyph. Nothing in this class compares a name with its glyph, so such a swap goes
		/// unnoticed until someone looks at the screen.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityArrowdown = new LightningUtilityIcon('\uEBD5', "Arrowdown");
		public static readonly LightningUtilityIcon UtilityArrowup = new LightningUtilityIcon('\uEBD6', "Arrowup");
		public static readonly LightningUtilityIcon UtilityAttach = new LightningUtilityIcon('\uEBD7', "Attach");
		public static readonly LightningUtilityIcon UtilityAutomate = new LightningUtilityIcon('\uEBD8', "Automate");
		/// <summary>
		/// Back uses U+EA08, one above Approval's U+EA07. In the lowest band the values rise in the
		/// same order as the names drawn from it: Announcement, Approval, Back, Check and on to
		/// Upload. In the list, though, these fields are separated by many entries from the main
		/// band.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityBack = new LightningUtilityIcon('\uEA08', "Back");
		public static readonly LightningUtilityIcon UtilityBan = new LightningUtilityIcon('\uEBDA', "Ban");
		public static readonly LightningUtilityIcon UtilityBlockVisitor = new LightningUtilityIcon('\uEBDB', "BlockVisitor");
		public static readonly LightningUtilityIcon UtilityBold = new LightningUtilityIcon('\uEBDC', "Bold");
		public static readonly LightningUtilityIcon UtilityBookmark = new LightningUtilityIcon('\uEBDD', "Bookmark");
		public static readonly LightningUtilityIcon UtilityBreadcrumbs = new LightningUtilityIcon('\uEBDE', "Breadcrumbs");
		public static readonly LightningUtilityIcon UtilityBroadcast = new LightningUtilityIcon('\uEBDF', "Broadcast");
		public static readonly LightningUtilityIcon UtilityBrush = new LightningUtilityIcon('\uEBE0', "Brush");
		public static readonly LightningUtilityIcon UtilityBucket = new LightningUtilityIcon('\uEBE1', "Bucket");
		public static readonly LightningUtilityIcon UtilityBuilder = new LightningUtilityIcon('\uEBE2', "Builder");
		/// <summary>
		/// Call at U+EB39 comes from the middle band. There too the values rise with the
		/// alphabetical order of the names: Apps U+EB2F, Call U+EB39, Datadotcom U+EB51, and so on
		/// up to Topic2 U+EBC3. A name does not fix its value, but a value can be checked against
		/// its neighbours within the same band.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityCall = new LightningUtilityIcon('\uEB39', "Call");
		public static readonly LightningUtilityIcon UtilityCampaign = new LightningUtilityIcon('\uEBE4', "Campaign");
		public static readonly LightningUtilityIcon UtilityCancelFileRequest = new LightningUtilityIcon('\uEBE5', "CancelFileRequest");
		public static readonly LightningUtilityIcon UtilityCancelTransfer = new LightningUtilityIcon('\uEBE6', "CancelTransfer");
		public static readonly LightningUtilityIcon UtilityCapslock = new LightningUtilityIcon('\uEBE7', "Capslock");
		/// <summary>
		/// Case at U+EBE8 and Cases at U+EBE9 are two fields with two glyphs, and their names
		/// differ only by the final letter. Picking the wrong one compiles and renders without any
		/// error, so the field name is the only guard.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityCase = new LightningUtilityIcon('\uEBE8', "Case");
		public static readonly LightningUtilityIcon UtilityCases = new LightningUtilityIcon('\uEBE9', "Cases");
		public static readonly LightningUtilityIcon UtilityCenterAlignText = new LightningUtilityIcon('\uEBEA', "CenterAlignText");
		public static readonly LightningUtilityIcon UtilityChangeOwner = new LightningUtilityIcon('\uEBEB', "ChangeOwner");
		public static readonly LightningUtilityIcon UtilityChangeRecordType = new LightningUtilityIcon('\uEBEC', "ChangeRecordType");
		public static readonly LightningUtilityIcon UtilityChart = new LightningUtilityIcon('\uEBED', "Chart");
		public static readonly LightningUtilityIcon UtilityChat = new LightningUtilityIcon('\uEBEE', "Chat");
		/// <summary>
		/// Check at U+EA0D lies far below its neighbours in the list, Chat at U+EBEE and Checkin at
		/// U+EBF0. Sorting the fields by code point would move Check near the top. The declaration
		/// order affects only when each field is initialised, never which glyph it draws.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityCheck = new LightningUtilityIcon('\uEA0D', "Check");
		public static readonly LightningUtilityIcon UtilityCheckin = new LightningUtilityIcon('\uEBF0', "Checkin");
		/// <summary>
		/// The four chevrons run down, left, right and up at U+EBF1 through U+EBF4. This follows
		/// the alphabetical order of the direction words, not any turning order. Adding one to
		/// Chevrondown's value gives the left chevron, not the right one.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityChevrondown = new LightningUtilityIcon('\uEBF1', "Chevrondown");
		public static readonly LightningUtilityIcon UtilityChevronleft = new LightningUtilityIcon('\uEBF2', "Chevronleft");
		public static readonly LightningUtilityIcon UtilityChevronright = new LightningUtilityIcon('\uEBF3', "Chevronright");
		public static readonly LightningUtilityIcon UtilityChevronup = new LightningUtilityIcon('\uEBF4', "Chevronup");
		public static readonly LightningUtilityIcon UtilityClassicInterface = new LightningUtilityIcon('\uEBF5', "ClassicInterface");
		public static readonly LightningUtilityIcon UtilityClear = new LightningUtilityIcon('\uEBF6', "Clear");
		public static readonly LightningUtilityIcon UtilityClock = new LightningUtilityIcon('\uEBF7', "Clock");
		public static readonly LightningUtilityIcon UtilityClose = new LightningUtilityIcon('\uEBF8', "Close");
		public static readonly LightningUtilityIcon UtilityCollapseAll = new LightningUtilityIcon('\uEBF9', "CollapseAll");
		public static readonly LightningUtilityIcon UtilityComments = new LightningUtilityIcon('\uEBFA', "Comments");
		public static readonly LightningUtilityIcon UtilityCompany = new LightningUtilityIcon('\uEBFB', "Company");
		public static readonly LightningUtilityIcon UtilityConnectedApps = new LightningUtilityIcon('\uEBFC', "ConnectedApps");
		public static readonly LightningUtilityIcon UtilityContract = new LightningUtilityIcon('\uEBFD', "Contract");
		public static readonly LightningUtilityIcon UtilityContractAlt = new LightningUtilityIcon('\uEBFE', "ContractAlt");
		/// <summary>
		/// Copy is U+EBFF and CopyToClipboard is U+EC00: adding one carries into the next hex
		/// digit, since 0xEBFF + 1 = 0xEC00. The main band crosses that boundary here without a
		/// break, so a change in the third digit is not by itself a sign of a misplaced value.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityCopy = new LightningUtilityIcon('\uEBFF', "Copy");
		public static readonly LightningUtilityIcon UtilityCopyToClipboard = new LightningUtilityIcon('\uEC00', "CopyToClipboard");
		public static readonly LightningUtilityIcon UtilityCrossfilter = new LightningUtilityIcon('\uEC01', "Crossfilter");
		public static readonly LightningUtilityIcon UtilityCustomApps = new LightningUtilityIcon('\uEC02', "CustomApps");
		public static readonly LightningUtilityIcon UtilityCut = new LightningUtilityIcon('\uEC03', "Cut");
		public static readonly LightningUtilityIcon UtilityDash = new LightningUtilityIcon('\uEC04', "Dash");
		public static readonly LightningUtilityIcon UtilityDatabase = new LightningUtilityIcon('\uEC05', "Database");
		/// <summary>
		/// Datadotcom keeps its name as one lower-case run after the capital D. Its value, U+EB51
		/// from the middle band, lies well below its list neighbours Database at U+EC05 and Dayview
		/// at U+EC07.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityDatadotcom = new LightningUtilityIcon('\uEB51', "Datadotcom");
		public static readonly LightningUtilityIcon UtilityDayview = new LightningUtilityIcon('\uEC07', "Dayview");
		public static readonly LightningUtilityIcon UtilityDelete = new LightningUtilityIcon('\uEA11', "Delete");
		public static readonly LightningUtilityIcon UtilityDeprecate = new LightningUtilityIcon('\uEC09', "Deprecate");
		public static readonly LightningUtilityIcon UtilityDescription = new LightningUtilityIcon('\uEC0A', "Description");
		public static readonly LightningUtilityIcon UtilityDesktop = new LightningUtilityIcon('\uEC0B', "Desktop");
		public static readonly LightningUtilityIcon UtilityDislike = new LightningUtilityIcon('\uEC0C', "Dislike");
		public static readonly LightningUtilityIcon UtilityDockPanel = new LightningUtilityIcon('\uEC0D', "DockPanel");
		public static readonly LightningUtilityIcon UtilityDown = new LightningUtilityIcon('\uEC0E', "Down");
		/// <summary>
		/// Download at U+EA14 and Upload at U+EAB2 are both in the lowest band, while Down at
		/// U+EC0E and Up at U+ECCD are in the main band. The two pairs look alike by name but share
		/// no pattern in their values, so neither pair can be worked out from the other.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityDownload = new LightningUtilityIcon('\uEA14', "Download");
		public static readonly LightningUtilityIcon UtilityEdit = new LightningUtilityIcon('\uEC10', "Edit");
		public static readonly LightningUtilityIcon UtilityEditForm = new LightningUtilityIcon('\uEC11', "EditForm");
		public static readonly LightningUtilityIcon UtilityEmail = new LightningUtilityIcon('\uEC12', "Email");
		public static readonly LightningUtilityIcon UtilityEmoji = new LightningUtilityIcon('\uEC13', "Emoji");
		public static readonly LightningUtilityIcon UtilityEndCall = new LightningUtilityIcon('\uEC14', "EndCall");
		public static readonly LightningUtilityIcon UtilityEndChat = new LightningUtilityIcon('\uEC15', "EndChat");
		public static readonly LightningUtilityIcon UtilityErectWindow = new LightningUtilityIcon('\uEC16', "ErectWindow");
		public static readonly LightningUtilityIcon UtilityError = new LightningUtilityIcon('\uEC17', "Error");
		/// <summary>
		/// Event at U+EB5F and Feed at U+EB60 are one apart in the middle band, yet several
		/// main-band entries separate them in the list. Adjacent values do not mean adjacent
		/// fields, and adjacent fields do not mean adjacent values.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityEvent = new LightningUtilityIcon('\uEB5F', "Event");
		public static readonly LightningUtilityIcon UtilityExpand = new LightningUtilityIcon('\uEC19', "Expand");
		public static readonly LightningUtilityIcon UtilityExpandAll = new LightningUtilityIcon('\uEC1A', "ExpandAll");
		public static readonly LightningUtilityIcon UtilityExpandAlt = new LightningUtilityIcon('\uEC1B', "ExpandAlt");
		public static readonly LightningUtilityIcon UtilityFallback = new LightningUtilityIcon('\uEA19', "Fallback");
		public static readonly LightningUtilityIcon UtilityFavorite = new LightningUtilityIcon('\uEC1D', "Favorite");
		public static readonly LightningUtilityIcon UtilityFeed = new LightningUtilityIcon('\uEB60', "Feed");
		public static readonly LightningUtilityIcon UtilityFile = new LightningUtilityIcon('\uEC1F', "File");
		/// <summary>
		/// Fallback, Filter and Flow use U+EA19, U+EA1A and U+EA1B, three values in a row in the
		/// lowest band. In the list they are split up by Favorite, Feed and File, so the bands and
		/// the list order interleave.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityFilter = new LightningUtilityIcon('\uEA1A', "Filter");
		public static readonly LightningUtilityIcon UtilityFlow = new LightningUtilityIcon('\uEA1B', "Flow");
		/// <summary>
		/// FoodAndDrink at U+EC23 is four above File at U+EC1F in the main band. No field in this
		/// class uses U+EC20, U+EC21 or U+EC22, yet only two entries from other bands lie between
		/// File and FoodAndDrink. A gap in the run is therefore not always matched by an entry
		/// elsewhere.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityFoodAndDrink = new LightningUtilityIcon('\uEC23', "FoodAndDrink");
		public static readonly LightningUtilityIcon UtilityForward = new LightningUtilityIcon('\uEC24', "Forward");
		public static readonly LightningUtilityIcon UtilityFrozen = new LightningUtilityIcon('\uEC25', "Frozen");
		public static readonly LightningUtilityIcon UtilityFullWidthView = new LightningUtilityIcon('\uEC26', "FullWidthView");
		public static readonly LightningUtilityIcon UtilityGraph = new LightningUtilityIcon('\uEC27', "Graph");
		/// <summary>
		/// Groups, Hierarchy and Home take U+EB69, U+EB6A and U+EB6B, three consecutive middle-band
		/// values. Help and Hide sit between them in the list with main-band values U+EC29 and
		/// U+EC2A.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityGroups = new LightningUtilityIcon('\uEB69', "Groups");
		public static readonly LightningUtilityIcon UtilityHelp = new LightningUtilityIcon('\uEC29', "Help");
		public static readonly LightningUtilityIcon UtilityHide = new LightningUtilityIcon('\uEC2A', "Hide");
		public static readonly LightningUtilityIcon UtilityHierarchy = new LightningUtilityIcon('\uEB6A', "Hierarchy");
		public static readonly LightningUtilityIcon UtilityHome = new LightningUtilityIcon('\uEB6B', "Home");
		public static readonly LightningUtilityIcon UtilityIdentity = new LightningUtilityIcon('\uEC2C', "Identity");
		public static readonly LightningUtilityIcon UtilityImage = new LightningUtilityIcon('\uEC2D', "Image");
		public static readonly LightningUtilityIcon UtilityInbox = new LightningUtilityIcon('\uEC2E', "Inbox");
		public static readonly LightningUtilityIcon UtilityInfo = new LightningUtilityIcon('\uEC2F', "Info");
		/// <summary>
		/// Info at U+EC2F and InfoAlt at U+EC30 are separate glyphs. The Alt suffix, as on
		/// ContractAlt and ExpandAlt, is only part of the name string and has no special handling
		/// in this class.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityInfoAlt = new LightningUtilityIcon('\uEC30', "InfoAlt");
		public static readonly LightningUtilityIcon UtilityInsertTagField = new LightningUtilityIcon('\uEC31', "InsertTagField");
		public static readonly LightningUtilityIcon UtilityInsertTemplate = new LightningUtilityIcon('\uEC32', "InsertTemplate");
		public static readonly LightningUtilityIcon UtilityInternalShare = new LightningUtilityIcon('\uEC33', "InternalShare");
		public static readonly LightningUtilityIcon UtilityItalic = new LightningUtilityIcon('\uEC34', "Italic");
		public static readonly LightningUtilityIcon UtilityJumpToBottom = new LightningUtilityIcon('\uEC35', "JumpToBottom");
		public static readonly LightningUtilityIcon UtilityJumpToTop = new LightningUtilityIcon('\uEC36', "JumpToTop");
		public static readonly LightningUtilityIcon UtilityJustifyText = new LightningUtilityIcon('\uEC37', "JustifyText");
		public static readonly LightningUtilityIcon UtilityKanban = new LightningUtilityIcon('\uEC38', "Kanban");
		public static readonly LightningUtilityIcon UtilityKeyboardDismiss = new LightningUtilityIcon('\uEC39', "KeyboardDismiss");
		public static readonly LightningUtilityIcon UtilityKnowledgeBase = new LightningUtilityIcon('\uEC3A', "KnowledgeBase");
		public static readonly LightningUtilityIcon UtilityLayers = new LightningUtilityIcon('\uEC3B', "Layers");
		public static readonly LightningUtilityIcon UtilityLayout = new LightningUtilityIcon('\uEC3C', "Layout");
		public static readonly LightningUtilityIcon UtilityLeft = new LightningUtilityIcon('\uEC3D', "Left");
		public static readonly LightningUtilityIcon UtilityLeftAlignText = new LightningUtilityIcon('\uEC3E', "LeftAlignText");
		public static readonly LightningUtilityIcon UtilityLevelUp = new LightningUtilityIcon('\uEC3F', "LevelUp");
		public static readonly LightningUtilityIcon UtilityLightBulb = new LightningUtilityIcon('\uEC40', "LightBulb");
		public static readonly LightningUtilityIcon UtilityLike = new LightningUtilityIcon('\uEC41', "Like");
		/// <summary>
		/// Link at U+EB72 and Location at U+EB75 both come from the middle band, with List at
		/// U+EC43 between them in the list. Reading the values in list order therefore jumps up and
		/// back down again.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityLink = new LightningUtilityIcon('\uEB72', "Link");
		public static readonly LightningUtilityIcon UtilityList = new LightningUtilityIcon('\uEC43', "List");
		public static readonly LightningUtilityIcon UtilityLocation = new LightningUtilityIcon('\uEB75', "Location");
		public static readonly LightningUtilityIcon UtilityLock = new LightningUtilityIcon('\uEC45', "Lock");
		/// <summary>
		/// LogACall keeps a capital A for the one-letter word, so the name is "LogACall" and not
		/// "LogaCall" or "LogACALL". Its value, U+EA25, comes from the lowest band, far below Lock
		/// at U+EC45 and Logout at U+EC47.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityLogACall = new LightningUtilityIcon('\uEA25', "LogACall");
		public static readonly LightningUtilityIcon UtilityLogout = new LightningUtilityIcon('\uEC47', "Logout");
		public static readonly LightningUtilityIcon UtilityLowerFlag = new LightningUtilityIcon('\uEC48', "LowerFlag");
		public static readonly LightningUtilityIcon UtilityMacros = new LightningUtilityIcon('\uEB77', "Macros");
		public static readonly LightningUtilityIcon UtilityMagicwand = new LightningUtilityIcon('\uEC4A', "Magicwand");
		public static readonly LightningUtilityIcon UtilityMarkAllAsRead = new LightningUtilityIcon('\uEC4B', "MarkAllAsRead");
		public static readonly LightningUtilityIcon UtilityMatrix = new LightningUtilityIcon('\uEC4C', "Matrix");
		public static readonly LightningUtilityIcon UtilityMerge = new LightningUtilityIcon('\uEC4D', "Merge");
		public static readonly LightningUtilityIcon UtilityMergeField = new LightningUtilityIcon('\uEC4E', "MergeField");
		public static readonly LightningUtilityIcon UtilityMetrics = new LightningUtilityIcon('\uEC4F', "Metrics");
		public static readonly LightningUtilityIcon UtilityMinimizeWindow = new LightningUtilityIcon('\uEC50', "MinimizeWindow");
		public static readonly LightningUtilityIcon UtilityMoneybag = new LightningUtilityIcon('\uEC51', "Moneybag");
		public static readonly LightningUtilityIcon UtilityMonthlyview = new LightningUtilityIcon('\uEC52', "Monthlyview");
		public static readonly LightningUtilityIcon UtilityMove = new LightningUtilityIcon('\uEC53', "Move");
		public static readonly LightningUtilityIcon UtilityMuted = new LightningUtilityIcon('\uEC54', "Muted");
		/// <summary>
		/// New at U+EA2A shares a name prefix with NewDirectMessage at U+EC56 and NewWindow at
		/// U+EC57 but not a band. Grouping icons by name prefix would gather glyphs from unrelated
		/// ranges.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityNew = new LightningUtilityIcon('\uEA2A', "New");
		public static readonly LightningUtilityIcon UtilityNewDirectMessage = new LightningUtilityIcon('\uEC56', "NewDirectMessage");
		public static readonly LightningUtilityIcon UtilityNewWindow = new LightningUtilityIcon('\uEC57', "NewWindow");
		public static readonly LightningUtilityIcon UtilityNews = new LightningUtilityIcon('\uEB7D', "News");
		public static readonly LightningUtilityIcon UtilityNote = new LightningUtilityIcon('\uEC59', "Note");
		public static readonly LightningUtilityIcon UtilityNotebook = new LightningUtilityIcon('\uEC5A', "Notebook");
		public static readonly LightningUtilityIcon UtilityNotification = new LightningUtilityIcon('\uEC5B', "Notification");
		public static readonly LightningUtilityIcon UtilityOffice365 = new LightningUtilityIcon('\uEC5C', "Office365");
		public static readonly LightningUtilityIcon UtilityOffline = new LightningUtilityIcon('\uEC5D', "Offline");
		public static readonly LightningUtilityIcon UtilityOfflineCached = new LightningUtilityIcon('\uEC5E', "OfflineCached");
		public static readonly LightningUtilityIcon UtilityOmniChannel = new LightningUtilityIcon('\uEC5F', "OmniChannel");
		public static readonly LightningUtilityIcon UtilityOpen = new LightningUtilityIcon('\uEC60', "Open");
		public static readonly LightningUtilityIcon UtilityOpenFolder = new LightningUtilityIcon('\uEC61', "OpenFolder");
		/// <summary>
		/// OpenFolder at U+EC61 and OpenedFolder at U+EC62 differ by two letters in the name and by
		/// one step in value. Both names are stored exactly as written, so a text match for one
		/// never finds the other.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityOpenedFolder = new LightningUtilityIcon('\uEC62', "OpenedFolder");
		public static readonly LightningUtilityIcon UtilityOverflow = new LightningUtilityIcon('\uEC63', "Overflow");
		public static readonly LightningUtilityIcon UtilityPackage = new LightningUtilityIcon('\uEC64', "Package");
		public static readonly LightningUtilityIcon UtilityPackageOrg = new LightningUtilityIcon('\uEC65', "PackageOrg");
		public static readonly LightningUtilityIcon UtilityPackageOrgBeta = new LightningUtilityIcon('\uEC66', "PackageOrgBeta");
		public static readonly LightningUtilityIcon UtilityPage = new LightningUtilityIcon('\uEC67', "Page");
		public static readonly LightningUtilityIcon UtilityPalette = new LightningUtilityIcon('\uEC68', "Palette");
		public static readonly LightningUtilityIcon UtilityPaste = new LightningUtilityIcon('\uEC69', "Paste");
		public static readonly LightningUtilityIcon UtilityPause = new LightningUtilityIcon('\uEC6A', "Pause");
		public static readonly LightningUtilityIcon UtilityPeople = new LightningUtilityIcon('\uEC6B', "People");
		/// <summary>
		/// The orientation pairs for phone, U+EC6C and U+EC6D, and for tablet, U+ECB6 and U+ECB7,
		/// each put Landscape one below Portrait. This matches the alphabetical order of the two
		/// words.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityPhoneLandscape = new LightningUtilityIcon('\uEC6C', "PhoneLandscape");
		public static readonly LightningUtilityIcon UtilityPhonePortrait = new LightningUtilityIcon('\uEC6D', "PhonePortrait");
		public static readonly LightningUtilityIcon UtilityPhoto = new LightningUtilityIcon('\uEB87', "Photo");
		public static readonly LightningUtilityIcon UtilityPicklist = new LightningUtilityIcon('\uEC6F', "Picklist");
		public static readonly LightningUtilityIcon UtilityPin = new LightningUtilityIcon('\uEC70', "Pin");
		public static readonly LightningUtilityIcon UtilityPinned = new LightningUtilityIcon('\uEC71', "Pinned");
		public static readonly LightningUtilityIcon UtilityPower = new LightningUtilityIcon('\uEC72', "Power");
		/// <summary>
		/// Preview at U+EA9D sits in the list between Power at U+EC72 and Priority at U+EC74. In
		/// the lowest band it comes after New at U+EA2A, and the band's values are spread out with
		/// wide spaces rather than packed together.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityPreview = new LightningUtilityIcon('\uEA9D', "Preview");
		public static readonly LightningUtilityIcon UtilityPriority = new LightningUtilityIcon('\uEC74', "Priority");
		public static readonly LightningUtilityIcon UtilityPrivatelyShared = new LightningUtilityIcon('\uEC75', "PrivatelyShared");
		public static readonly LightningUtilityIcon UtilityProcess = new LightningUtilityIcon('\uEB8C', "Process");
		public static readonly LightningUtilityIcon UtilityPush = new LightningUtilityIcon('\uEC77', "Push");
		public static readonly LightningUtilityIcon UtilityPuzzle = new LightningUtilityIcon('\uEC78', "Puzzle");
		public static readonly LightningUtilityIcon UtilityQuestion = new LightningUtilityIcon('\uEC79', "Question");
		public static readonly LightningUtilityIcon UtilityQuestionMark = new LightningUtilityIcon('\uEC7A', "QuestionMark");
		public static readonly LightningUtilityIcon UtilityQuestionsAndAnswers = new LightningUtilityIcon('\uEC7B', "QuestionsAndAnswers");
		public static readonly LightningUtilityIcon UtilityQuickText = new LightningUtilityIcon('\uEC7C', "QuickText");
		public static readonly LightningUtilityIcon UtilityQuotationMarks = new LightningUtilityIcon('\uEC7D', "QuotationMarks");
		public static readonly LightningUtilityIcon UtilityRating = new LightningUtilityIcon('\uEC7E', "Rating");
		public static readonly LightningUtilityIcon UtilityRecord = new LightningUtilityIcon('\uEC7F', "Record");
		public static readonly LightningUtilityIcon UtilityRecordCreate = new LightningUtilityIcon('\uEC80', "RecordCreate");
		public static readonly LightningUtilityIcon UtilityRedo = new LightningUtilityIcon('\uEC81', "Redo");
		public static readonly LightningUtilityIcon UtilityRefresh = new LightningUtilityIcon('\uEC82', "Refresh");
		public static readonly LightningUtilityIcon UtilityRelate = new LightningUtilityIcon('\uEC83', "Relate");
		public static readonly LightningUtilityIcon UtilityReminder = new LightningUtilityIcon('\uEC84', "Reminder");
		public static readonly LightningUtilityIcon UtilityRemoveFormatting = new LightningUtilityIcon('\uEC85', "RemoveFormatting");
		public static readonly LightningUtilityIcon UtilityRemoveLink = new LightningUtilityIcon('\uEC86', "RemoveLink");
		public static readonly LightningUtilityIcon UtilityReplace = new LightningUtilityIcon('\uEC87', "Replace");
		public static readonly LightningUtilityIcon UtilityReply = new LightningUtilityIcon('\uEC88', "Reply");
		public static readonly LightningUtilityIcon UtilityReplyAll = new LightningUtilityIcon('\uEC89', "ReplyAll");
		public static readonly LightningUtilityIcon UtilityResetPassword = new LightningUtilityIcon('\uEC8A', "ResetPassword");
		public static readonly LightningUtilityIcon UtilityResourceAbsence = new LightningUtilityIcon('\uEC8B', "ResourceAbsence");
		/// <summary>
		/// ResourceCapacity takes U+EBA1 from the middle band, while its list neighbours
		/// ResourceAbsence and ResourceTerritory are at U+EC8B and U+EC8D. The three share a name
		/// prefix, but only the outer two are two steps apart in the main band.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityResourceCapacity = new LightningUtilityIcon('\uEBA1', "ResourceCapacity");
		public static readonly LightningUtilityIcon UtilityResourceTerritory = new LightningUtilityIcon('\uEC8D', "ResourceTerritory");
		public static readonly LightningUtilityIcon UtilityRetweet = new LightningUtilityIcon('\uEC8E', "Retweet");
		/// <summary>
		/// The four Richtext entries, U+EC8F to U+EC92, keep their names as one lower-case run
		/// after the capital R. Most multi-word names here, such as RemoveFormatting, capitalise
		/// each word instead. Write these four exactly as shown when matching by name.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityRichtextbulletedlist = new LightningUtilityIcon('\uEC8F', "Richtextbulletedlist");
		public static readonly LightningUtilityIcon UtilityRichtextindent = new LightningUtilityIcon('\uEC90', "Richtextindent");
		public static readonly LightningUtilityIcon UtilityRichtextnumberedlist = new LightningUtilityIcon('\uEC91', "Richtextnumberedlist");
		public static readonly LightningUtilityIcon UtilityRichtextoutdent = new LightningUtilityIcon('\uEC92', "Richtextoutdent");
		public static readonly LightningUtilityIcon UtilityRight = new LightningUtilityIcon('\uEC93', "Right");
		public static readonly LightningUtilityIcon UtilityRightAlignText = new LightningUtilityIcon('\uEC94', "RightAlignText");
		public static readonly LightningUtilityIcon UtilityRotate = new LightningUtilityIcon('\uEC95', "Rotate");
		public static readonly LightningUtilityIcon UtilityRows = new LightningUtilityIcon('\uEC96', "Rows");
		public static readonly LightningUtilityIcon UtilityRules = new LightningUtilityIcon('\uEC97', "Rules");
		public static readonly LightningUtilityIcon UtilitySalesforce1 = new LightningUtilityIcon('\uEC98', "Salesforce1");
		public static readonly LightningUtilityIcon UtilitySave = new LightningUtilityIcon('\uEC99', "Save");
		public static readonly LightningUtilityIcon UtilitySearch = new LightningUtilityIcon('\uEC9A', "Search");
		public static readonly LightningUtilityIcon UtilitySettings = new LightningUtilityIcon('\uEC9B', "Settings");
		public static readonly LightningUtilityIcon UtilitySetup = new LightningUtilityIcon('\uEC9C', "Setup");
		public static readonly LightningUtilityIcon UtilitySetupAssistantGuide = new LightningUtilityIcon('\uEC9D', "SetupAssistantGuide");
		public static readonly LightningUtilityIcon UtilityShare = new LightningUtilityIcon('\uEC9E', "Share");
		/// <summary>
		/// ShareFile at U+EAA9 and SharePost at U+EAAC come from the lowest band. Share at U+EC9E
		/// and ShareMobile at U+ECA0 stay in the main band. Four fields with one prefix end up
		/// drawing from two bands.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityShareFile = new LightningUtilityIcon('\uEAA9', "ShareFile");
		public static readonly LightningUtilityIcon UtilityShareMobile = new LightningUtilityIcon('\uECA0', "ShareMobile");
		public static readonly LightningUtilityIcon UtilitySharePost = new LightningUtilityIcon('\uEAAC', "SharePost");
		public static readonly LightningUtilityIcon UtilityShield = new LightningUtilityIcon('\uECA2', "Shield");
		public static readonly LightningUtilityIcon UtilityShoppingBag = new LightningUtilityIcon('\uECA3', "ShoppingBag");
		public static readonly LightningUtilityIcon UtilitySideList = new LightningUtilityIcon('\uECA4', "SideList");
		public static readonly LightningUtilityIcon UtilitySignpost = new LightningUtilityIcon('\uECA5', "Signpost");
		public static readonly LightningUtilityIcon UtilitySmileyAndPeople = new LightningUtilityIcon('\uECA6', "SmileyAndPeople");
		public static readonly LightningUtilityIcon UtilitySms = new LightningUtilityIcon('\uECA7', "Sms");
		public static readonly LightningUtilityIcon UtilitySnippet = new LightningUtilityIcon('\uECA8', "Snippet");
		public static readonly LightningUtilityIcon UtilitySocialshare = new LightningUtilityIcon('\uECA9', "Socialshare");
		/// <summary>
		/// Sort uses U+EAAE, two above SharePost's U+EAAC in the lowest band. Its list neighbours
		/// Socialshare at U+ECA9 and Spinner at U+ECAB are main-band values.
		/// </summary>
		public static readonly LightningUtilityIcon UtilitySort = new LightningUtilityIcon('\uEAAE', "Sort");
		public static readonly LightningUtilityIcon UtilitySpinner = new LightningUtilityIcon('\uECAB', "Spinner");
		public static readonly LightningUtilityIcon UtilityStandardObjects = new LightningUtilityIcon('\uECAC', "StandardObjects");
		public static readonly LightningUtilityIcon UtilityStop = new LightningUtilityIcon('\uECAD', "Stop");
		public static readonly LightningUtilityIcon UtilityStrikethrough = new LightningUtilityIcon('\uECAE', "Strikethrough");
		public static readonly LightningUtilityIcon UtilitySuccess = new LightningUtilityIcon('\uECAF', "Success");
		public static readonly LightningUtilityIcon UtilitySummary = new LightningUtilityIcon('\uECB0', "Summary");
		public static readonly LightningUtilityIcon UtilitySummarydetail = new LightningUtilityIcon('\uECB1', "Summarydetail");
		public static readonly LightningUtilityIcon UtilitySwitch = new LightningUtilityIcon('\uECB2', "Switch");
		public static readonly LightningUtilityIcon UtilitySymbols = new LightningUtilityIcon('\uECB3', "Symbols");
		public static readonly LightningUtilityIcon UtilitySync = new LightningUtilityIcon('\uECB4', "Sync");
		public static readonly LightningUtilityIcon UtilityTable = new LightningUtilityIcon('\uECB5', "Table");
		public static readonly LightningUtilityIcon UtilityTabletLandscape = new LightningUtilityIcon('\uECB6', "TabletLandscape");
		public static readonly LightningUtilityIcon UtilityTabletPortrait = new LightningUtilityIcon('\uECB7', "TabletPortrait");
		public static readonly LightningUtilityIcon UtilityTabset = new LightningUtilityIcon('\uECB8', "Tabset");
		/// <summary>
		/// Task at U+EBB8 and Tabset at U+ECB8 differ in a single hex digit, B against C. Typing
		/// one for the other still gives a valid char literal and a real glyph, just the wrong one.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityTask = new LightningUtilityIcon('\uEBB8', "Task");
		public static readonly LightningUtilityIcon UtilityTextBackgroundColor = new LightningUtilityIcon('\uECBA', "TextBackgroundColor");
		public static readonly LightningUtilityIcon UtilityTextColor = new LightningUtilityIcon('\uECBB', "TextColor");
		/// <summary>
		/// Threedots at U+ECBC and ThreedotsVertical at U+ECBD are distinct glyphs. The plain name
		/// has no direction word, and the second name adds Vertical to it.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityThreedots = new LightningUtilityIcon('\uECBC', "Threedots");
		public static readonly LightningUtilityIcon UtilityThreedotsVertical = new LightningUtilityIcon('\uECBD', "ThreedotsVertical");
		public static readonly LightningUtilityIcon UtilityThunder = new LightningUtilityIcon('\uECBE', "Thunder");
		public static readonly LightningUtilityIcon UtilityTileCardList = new LightningUtilityIcon('\uECBF', "TileCardList");
		public static readonly LightningUtilityIcon UtilityTopic = new LightningUtilityIcon('\uECC0', "Topic");
		/// <summary>
		/// Topic and Topic2 are separate fields with separate glyphs (U+ECC0 and U+EBC3). The
		/// numeric suffix is part of the name string, so any lookup by name must use it exactly as
		/// written.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityTopic2 = new LightningUtilityIcon('\uEBC3', "Topic2");
		/// <summary>
		/// TouchAction at U+ECC1 follows Topic at U+ECC0 with no gap, even though Topic2 sits
		/// between them in the list. Around Answer an entry from another band lines up with a
		/// skipped value, but here it does not. Counting entries cannot predict the next value.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityTouchAction = new LightningUtilityIcon('\uECC1', "TouchAction");
		public static readonly LightningUtilityIcon UtilityTrail = new LightningUtilityIcon('\uECC2', "Trail");
		public static readonly LightningUtilityIcon UtilityTravelAndPlaces = new LightningUtilityIcon('\uECC3', "TravelAndPlaces");
		public static readonly LightningUtilityIcon UtilityTrending = new LightningUtilityIcon('\uECC4', "Trending");
		public static readonly LightningUtilityIcon UtilityTurnOffNotifications = new LightningUtilityIcon('\uECC5', "TurnOffNotifications");
		public static readonly LightningUtilityIcon UtilityTypeTool = new LightningUtilityIcon('\uECC6', "TypeTool");
		public static readonly LightningUtilityIcon UtilityUndelete = new LightningUtilityIcon('\uECC7', "Undelete");
		public static readonly LightningUtilityIcon UtilityUndeprecate = new LightningUtilityIcon('\uECC8', "Undeprecate");
		public static readonly LightningUtilityIcon UtilityUnderline = new LightningUtilityIcon('\uECC9', "Underline");
		public static readonly LightningUtilityIcon UtilityUndo = new LightningUtilityIcon('\uECCA', "Undo");
		public static readonly LightningUtilityIcon UtilityUnlock = new LightningUtilityIcon('\uECCB', "Unlock");
		public static readonly LightningUtilityIcon UtilityUnmuted = new LightningUtilityIcon('\uECCC', "Unmuted");
		public static readonly LightningUtilityIcon UtilityUp = new LightningUtilityIcon('\uECCD', "Up");
		/// <summary>
		/// Upload at U+EAB2 is the highest value in the lowest band, and Announcement at U+EA05 is
		/// the lowest. Every other value in that band lies between these two.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityUpload = new LightningUtilityIcon('\uEAB2', "Upload");
		public static readonly LightningUtilityIcon UtilityUser = new LightningUtilityIcon('\uECCF', "User");
		public static readonly LightningUtilityIcon UtilityUserRole = new LightningUtilityIcon('\uECD0', "UserRole");
		public static readonly LightningUtilityIcon UtilityVideo = new LightningUtilityIcon('\uECD1', "Video");
		public static readonly LightningUtilityIcon UtilityVoicemailDrop = new LightningUtilityIcon('\uECD2', "VoicemailDrop");
		public static readonly LightningUtilityIcon UtilityVolumeHigh = new LightningUtilityIcon('\uECD3', "VolumeHigh");
		public static readonly LightningUtilityIcon UtilityVolumeLow = new LightningUtilityIcon('\uECD4', "VolumeLow");
		public static readonly LightningUtilityIcon UtilityVolumeOff = new LightningUtilityIcon('\uECD5', "VolumeOff");
		public static readonly LightningUtilityIcon UtilityWarning = new LightningUtilityIcon('\uECD6', "Warning");
		public static readonly LightningUtilityIcon UtilityWeeklyview = new LightningUtilityIcon('\uECD7', "Weeklyview");
		public static readonly LightningUtilityIcon UtilityWifi = new LightningUtilityIcon('\uECD8', "Wifi");
		public static readonly LightningUtilityIcon UtilityWorkOrderType = new LightningUtilityIcon('\uECD9', "WorkOrderType");
		public static readonly LightningUtilityIcon UtilityWorld = new LightningUtilityIcon('\uECDA', "World");
		public static readonly LightningUtilityIcon UtilityYubiKey = new LightningUtilityIcon('\uECDB', "YubiKey");
		public static readonly LightningUtilityIcon UtilityZoomin = new LightningUtilityIcon('\uECDC', "Zoomin");
		/// <summary>
		/// Zoomout at U+ECDD ends the list and has the highest value of any field, with Zoomin one
		/// below it at U+ECDC. Moving a field to another place in the list changes only when it is
		/// initialised relative to the others, never which glyph it draws.
		/// </summary>
		public static readonly LightningUtilityIcon UtilityZoomout = new LightningUtilityIcon('\uECDD', "Zoomout");

		/// <summary>
		/// The second argument carries the readable name, such as "Add" or "Sync", despite its
		/// parameter name. It is passed to the base constructor unchanged, along with the glyph.
		/// </summary>
		private LightningUtilityIcon(char glyph, string iconCategory) : base(glyph, iconCategory) { }
	}
}
