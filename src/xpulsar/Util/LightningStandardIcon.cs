/*
 * Defines a fixed set of named icon values, each one a shared static instance that pairs a single
 * character glyph with a short name and passes both to the LightningBaseIcon constructor. Callers
 * get an icon through one of the static fields, because the constructor is private and outside
 * code can't create one. The runtime builds all the fields in declaration order the first time the
 * class is touched, and from then on each field always returns the same object. Every instance
 * reports the same IconCategory, "Standard", whatever name it was built with.
 */
namespace xpulsar.Util
{
    /// <summary>
    /// Sealed, so no subclass can add a public constructor or override IconCategory again. With the
    /// private constructor, this means only the static fields below can create instances. A new
    /// icon of this kind has to be added as a field here; it can't be built with new from outside.
    /// The fields are set up by the type initializer, which the CLR runs once under its own lock,
    /// so threads that touch the class at the same moment still see fully built instances.
    /// </summary>
    public sealed class LightningStandardIcon : LightningBaseIcon
    {
        /// <summary>
        /// Each field pairs a char literal written out by hand with a name string. No glyph is
        /// computed from the field's position, so adding, removing or reordering fields never
        /// changes another icon's glyph. Because the fields are static readonly, nothing can
        /// reassign them after the type initializer has run, and C# runs these initializers in the
        /// order they appear in the file. The name string here is the field name without its
        /// Standard prefix: StandardAccount is built with "Account". If the base constructor throws
        /// for any one field, the whole type initializer fails, and every later access to any field
        /// throws TypeInitializationException.
        /// </summary>
        public static readonly LightningStandardIcon StandardAccount = new LightningStandardIcon('\uEB28', "Account");
        public static readonly LightningStandardIcon StandardAddress = new LightningStandardIcon('\uEB29', "Address");
        public static readonly LightningStandardIcon StandardAnnouncement = new LightningStandardIcon('\uEA05', "Announcement");
        public static readonly LightningStandardIcon StandardAnswerBest = new LightningStandardIcon('\uEB2B', "AnswerBest");
        public static readonly LightningStandardIcon StandardAnswerPrivate = new LightningStandardIcon('\uEB2C', "AnswerPrivate");
        public static readonly LightningStandardIcon StandardAnswerPublic = new LightningStandardIcon('\uEB2D', "AnswerPublic");
        public static readonly LightningStandardIcon StandardApex = new LightningStandardIcon('\uEBD2', "Apex");
        public static readonly LightningStandardIcon StandardApproval = new LightningStandardIcon('\uEA07', "Approval");
        public static readonly LightningStandardIcon StandardApps = new LightningStandardIcon('\uEB2F', "Apps");
        public static readonly LightningStandardIcon StandardAppsAdmin = new LightningStandardIcon('\uEB30', "AppsAdmin");
        public static readonly LightningStandardIcon StandardArticle = new LightningStandardIcon('\uEB31', "Article");
        public static readonly LightningStandardIcon StandardAssetRelationship = new LightningStandardIcon('\uEB32', "AssetRelationship");
        public static readonly LightningStandardIcon StandardAssignedResource = new LightningStandardIcon('\uEB33', "AssignedResource");
        public static readonly LightningStandardIcon StandardAvatar = new LightningStandardIcon('\uEB34', "Avatar");
        public static readonly LightningStandardIcon StandardAvatarLoading = new LightningStandardIcon('\uEB35', "AvatarLoading");
        public static readonly LightningStandardIcon StandardBot = new LightningStandardIcon('\uEB36', "Bot");
        public static readonly LightningStandardIcon StandardBusinessHours = new LightningStandardIcon('\uEB37', "BusinessHours");
        public static readonly LightningStandardIcon StandardCalibration = new LightningStandardIcon('\uEB38', "Calibration");
        public static readonly LightningStandardIcon StandardCall = new LightningStandardIcon('\uEB39', "Call");
        public static readonly LightningStandardIcon StandardCallHistory = new LightningStandardIcon('\uEB3A', "CallHistory");
        /// <summary>
        /// The glyph values don't follow one running sequence down the list, and StandardCampaign
        /// is one example. You can't work out a field's glyph from its neighbours, so read the
        /// literal on that field's own line.
        /// </summary>
        public static readonly LightningStandardIcon StandardCampaign = new LightningStandardIcon('\uEBE4', "Campaign");
        public static readonly LightningStandardIcon StandardCampaignMembers = new LightningStandardIcon('\uEB3C', "CampaignMembers");
        public static readonly LightningStandardIcon StandardCanvas = new LightningStandardIcon('\uEB3D', "Canvas");
        public static readonly LightningStandardIcon StandardCarousel = new LightningStandardIcon('\uEB3E', "Carousel");
        public static readonly LightningStandardIcon StandardCase = new LightningStandardIcon('\uEBE8', "Case");
        public static readonly LightningStandardIcon StandardCaseChangeStatus = new LightningStandardIcon('\uEB40', "CaseChangeStatus");
        public static readonly LightningStandardIcon StandardCaseComment = new LightningStandardIcon('\uEB41', "CaseComment");
        public static readonly LightningStandardIcon StandardCaseEmail = new LightningStandardIcon('\uEB42', "CaseEmail");
        /// <summary>
        /// StandardCaseLogACall and the later StandardLogACall are separate objects with different
        /// glyphs and name strings. Nothing in this class maps one to the other, so callers have to
        /// choose between them by field.
        /// </summary>
        public static readonly LightningStandardIcon StandardCaseLogACall = new LightningStandardIcon('\uEB43', "CaseLogACall");
        public static readonly LightningStandardIcon StandardCaseMilestone = new LightningStandardIcon('\uEB44', "CaseMilestone");
        public static readonly LightningStandardIcon StandardCaseTranscript = new LightningStandardIcon('\uEB45', "CaseTranscript");
        public static readonly LightningStandardIcon StandardClient = new LightningStandardIcon('\uEB46', "Client");
        public static readonly LightningStandardIcon StandardCms = new LightningStandardIcon('\uEB47', "Cms");
        public static readonly LightningStandardIcon StandardCoaching = new LightningStandardIcon('\uEB48', "Coaching");
        public static readonly LightningStandardIcon StandardConnectedApps = new LightningStandardIcon('\uEBFC', "ConnectedApps");
        public static readonly LightningStandardIcon StandardContact = new LightningStandardIcon('\uEB4A', "Contact");
        public static readonly LightningStandardIcon StandardContactList = new LightningStandardIcon('\uEB4B', "ContactList");
        public static readonly LightningStandardIcon StandardContract = new LightningStandardIcon('\uEB4C', "Contract");
        public static readonly LightningStandardIcon StandardContractLineItem = new LightningStandardIcon('\uEB4D', "ContractLineItem");
        public static readonly LightningStandardIcon StandardCustom = new LightningStandardIcon('\uEB4E', "Custom");
        public static readonly LightningStandardIcon StandardCustomNotification = new LightningStandardIcon('\uEB4F', "CustomNotification");
        public static readonly LightningStandardIcon StandardDashboard = new LightningStandardIcon('\uEB50', "Dashboard");
        public static readonly LightningStandardIcon StandardDatadotcom = new LightningStandardIcon('\uEB51', "Datadotcom");
        /// <summary>
        /// StandardDefault is an ordinary member with its own glyph and name. Nothing in this class
        /// returns it as a fallback for an unknown icon, so code that wants a default has to pick
        /// this field itself.
        /// </summary>
        public static readonly LightningStandardIcon StandardDefault = new LightningStandardIcon('\uEB52', "Default");
        public static readonly LightningStandardIcon StandardDocument = new LightningStandardIcon('\uEB53', "Document");
        public static readonly LightningStandardIcon StandardDrafts = new LightningStandardIcon('\uEB54', "Drafts");
        public static readonly LightningStandardIcon StandardEmail = new LightningStandardIcon('\uEC12', "Email");
        public static readonly LightningStandardIcon StandardEmailChatter = new LightningStandardIcon('\uEB56', "EmailChatter");
        /// <summary>
        /// StandardEmpty also carries a real glyph and a non-empty name, just like every other
        /// field. It is a normal instance, not null, and this class gives it no special handling.
        /// </summary>
        public static readonly LightningStandardIcon StandardEmpty = new LightningStandardIcon('\uEB57', "Empty");
        public static readonly LightningStandardIcon StandardEndorsement = new LightningStandardIcon('\uEB58', "Endorsement");
        public static readonly LightningStandardIcon StandardEntitlement = new LightningStandardIcon('\uEB59', "Entitlement");
        public static readonly LightningStandardIcon StandardEntitlementProcess = new LightningStandardIcon('\uEB5A', "EntitlementProcess");
        public static readonly LightningStandardIcon StandardEntitlementTemplate = new LightningStandardIcon('\uEB5B', "EntitlementTemplate");
        public static readonly LightningStandardIcon StandardEntity = new LightningStandardIcon('\uEB5C', "Entity");
        public static readonly LightningStandardIcon StandardEntityMilestone = new LightningStandardIcon('\uEB5D', "EntityMilestone");
        public static readonly LightningStandardIcon StandardEnvironmentHub = new LightningStandardIcon('\uEB5E', "EnvironmentHub");
        public static readonly LightningStandardIcon StandardEvent = new LightningStandardIcon('\uEB5F', "Event");
        public static readonly LightningStandardIcon StandardFeed = new LightningStandardIcon('\uEB60', "Feed");
        public static readonly LightningStandardIcon StandardFeedback = new LightningStandardIcon('\uEB61', "Feedback");
        public static readonly LightningStandardIcon StandardFile = new LightningStandardIcon('\uEC1F', "File");
        public static readonly LightningStandardIcon StandardFlow = new LightningStandardIcon('\uEA1B', "Flow");
        public static readonly LightningStandardIcon StandardFolder = new LightningStandardIcon('\uEB64', "Folder");
        public static readonly LightningStandardIcon StandardForecasts = new LightningStandardIcon('\uEB65', "Forecasts");
        public static readonly LightningStandardIcon StandardGenericLoading = new LightningStandardIcon('\uEB66', "GenericLoading");
        public static readonly LightningStandardIcon StandardGoals = new LightningStandardIcon('\uEB67', "Goals");
        public static readonly LightningStandardIcon StandardGroupLoading = new LightningStandardIcon('\uEB68', "GroupLoading");
        public static readonly LightningStandardIcon StandardGroups = new LightningStandardIcon('\uEB69', "Groups");
        public static readonly LightningStandardIcon StandardHierarchy = new LightningStandardIcon('\uEB6A', "Hierarchy");
        public static readonly LightningStandardIcon StandardHome = new LightningStandardIcon('\uEB6B', "Home");
        public static readonly LightningStandardIcon StandardHousehold = new LightningStandardIcon('\uEB6C', "Household");
        public static readonly LightningStandardIcon StandardInsights = new LightningStandardIcon('\uEB6D', "Insights");
        public static readonly LightningStandardIcon StandardInvestmentAccount = new LightningStandardIcon('\uEB6E', "InvestmentAccount");
        public static readonly LightningStandardIcon StandardKanban = new LightningStandardIcon('\uEC38', "Kanban");
        public static readonly LightningStandardIcon StandardLead = new LightningStandardIcon('\uEB6F', "Lead");
        public static readonly LightningStandardIcon StandardLeadInsights = new LightningStandardIcon('\uEB70', "LeadInsights");
        public static readonly LightningStandardIcon StandardLeadList = new LightningStandardIcon('\uEB71', "LeadList");
        public static readonly LightningStandardIcon StandardLink = new LightningStandardIcon('\uEB72', "Link");
        public static readonly LightningStandardIcon StandardListEmail = new LightningStandardIcon('\uEB73', "ListEmail");
        public static readonly LightningStandardIcon StandardLiveChat = new LightningStandardIcon('\uEB74', "LiveChat");
        public static readonly LightningStandardIcon StandardLocation = new LightningStandardIcon('\uEB75', "Location");
        public static readonly LightningStandardIcon StandardLogACall = new LightningStandardIcon('\uEA25', "LogACall");
        public static readonly LightningStandardIcon StandardMacros = new LightningStandardIcon('\uEB77', "Macros");
        public static readonly LightningStandardIcon StandardMaintenanceAsset = new LightningStandardIcon('\uEB78', "MaintenanceAsset");
        public static readonly LightningStandardIcon StandardMaintenancePlan = new LightningStandardIcon('\uEB79', "MaintenancePlan");
        public static readonly LightningStandardIcon StandardMarketingActions = new LightningStandardIcon('\uEB7A', "MarketingActions");
        public static readonly LightningStandardIcon StandardMerge = new LightningStandardIcon('\uEC4D', "Merge");
        public static readonly LightningStandardIcon StandardMetrics = new LightningStandardIcon('\uEC4F', "Metrics");
        public static readonly LightningStandardIcon StandardNews = new LightningStandardIcon('\uEB7D', "News");
        public static readonly LightningStandardIcon StandardNote = new LightningStandardIcon('\uEC59', "Note");
        public static readonly LightningStandardIcon StandardOmniSupervisor = new LightningStandardIcon('\uEB7F', "OmniSupervisor");
        public static readonly LightningStandardIcon StandardOperatingHours = new LightningStandardIcon('\uEB80', "OperatingHours");
        public static readonly LightningStandardIcon StandardOpportunity = new LightningStandardIcon('\uEB81', "Opportunity");
        public static readonly LightningStandardIcon StandardOpportunitySplits = new LightningStandardIcon('\uEB82', "OpportunitySplits");
        public static readonly LightningStandardIcon StandardOrders = new LightningStandardIcon('\uEB83', "Orders");
        public static readonly LightningStandardIcon StandardPeople = new LightningStandardIcon('\uEC6B', "People");
        public static readonly LightningStandardIcon StandardPerformance = new LightningStandardIcon('\uEB85', "Performance");
        public static readonly LightningStandardIcon StandardPersonAccount = new LightningStandardIcon('\uEB86', "PersonAccount");
        public static readonly LightningStandardIcon StandardPhoto = new LightningStandardIcon('\uEB87', "Photo");
        public static readonly LightningStandardIcon StandardPoll = new LightningStandardIcon('\uEB88', "Poll");
        public static readonly LightningStandardIcon StandardPortal = new LightningStandardIcon('\uEB89', "Portal");
        public static readonly LightningStandardIcon StandardPost = new LightningStandardIcon('\uEB8A', "Post");
        public static readonly LightningStandardIcon StandardPricebook = new LightningStandardIcon('\uEB8B', "Pricebook");
        public static readonly LightningStandardIcon StandardProcess = new LightningStandardIcon('\uEB8C', "Process");
        public static readonly LightningStandardIcon StandardProduct = new LightningStandardIcon('\uEB8D', "Product");
        public static readonly LightningStandardIcon StandardProductConsumed = new LightningStandardIcon('\uEB8E', "ProductConsumed");
        public static readonly LightningStandardIcon StandardProductItem = new LightningStandardIcon('\uEB8F', "ProductItem");
        public static readonly LightningStandardIcon StandardProductItemTransaction = new LightningStandardIcon('\uEB90', "ProductItemTransaction");
        public static readonly LightningStandardIcon StandardProductRequest = new LightningStandardIcon('\uEB91', "ProductRequest");
        public static readonly LightningStandardIcon StandardProductRequestLineItem = new LightningStandardIcon('\uEB92', "ProductRequestLineItem");
        public static readonly LightningStandardIcon StandardProductRequired = new LightningStandardIcon('\uEB93', "ProductRequired");
        public static readonly LightningStandardIcon StandardProductTransfer = new LightningStandardIcon('\uEB94', "ProductTransfer");
        public static readonly LightningStandardIcon StandardQuestionBest = new LightningStandardIcon('\uEB95', "QuestionBest");
        public static readonly LightningStandardIcon StandardQuestionFeed = new LightningStandardIcon('\uEB96', "QuestionFeed");
        public static readonly LightningStandardIcon StandardQuickText = new LightningStandardIcon('\uEC7C', "QuickText");
        public static readonly LightningStandardIcon StandardQuip = new LightningStandardIcon('\uEB98', "Quip");
        public static readonly LightningStandardIcon StandardQuipSheet = new LightningStandardIcon('\uEB99', "QuipSheet");
        public static readonly LightningStandardIcon StandardQuotes = new LightningStandardIcon('\uEB9A', "Quotes");
        public static readonly LightningStandardIcon StandardRecent = new LightningStandardIcon('\uEB9B', "Recent");
        public static readonly LightningStandardIcon StandardRecord = new LightningStandardIcon('\uEC7F', "Record");
        public static readonly LightningStandardIcon StandardRecordCreate = new LightningStandardIcon('\uEC80', "RecordCreate");
        public static readonly LightningStandardIcon StandardRelatedList = new LightningStandardIcon('\uEB9D', "RelatedList");
        public static readonly LightningStandardIcon StandardRelationship = new LightningStandardIcon('\uEB9E', "Relationship");
        public static readonly LightningStandardIcon StandardReport = new LightningStandardIcon('\uEB9F', "Report");
        public static readonly LightningStandardIcon StandardResourceAbsence = new LightningStandardIcon('\uEC8B', "ResourceAbsence");
        public static readonly LightningStandardIcon StandardResourceCapacity = new LightningStandardIcon('\uEBA1', "ResourceCapacity");
        public static readonly LightningStandardIcon StandardResourcePreference = new LightningStandardIcon('\uEBA2', "ResourcePreference");
        public static readonly LightningStandardIcon StandardResourceSkill = new LightningStandardIcon('\uEBA3', "ResourceSkill");
        public static readonly LightningStandardIcon StandardReward = new LightningStandardIcon('\uEBA4', "Reward");
        public static readonly LightningStandardIcon StandardRtcPresence = new LightningStandardIcon('\uEBA5', "RtcPresence");
        public static readonly LightningStandardIcon StandardSalesPath = new LightningStandardIcon('\uEBA6', "SalesPath");
        public static readonly LightningStandardIcon StandardScanCard = new LightningStandardIcon('\uEBA7', "ScanCard");
        public static readonly LightningStandardIcon StandardSearch = new LightningStandardIcon('\uEC9A', "Search");
        public static readonly LightningStandardIcon StandardServiceAppointment = new LightningStandardIcon('\uEBA8', "ServiceAppointment");
        public static readonly LightningStandardIcon StandardServiceContract = new LightningStandardIcon('\uEBA9', "ServiceContract");
        public static readonly LightningStandardIcon StandardServiceCrew = new LightningStandardIcon('\uEBAA', "ServiceCrew");
        public static readonly LightningStandardIcon StandardServiceCrewMember = new LightningStandardIcon('\uEBAB', "ServiceCrewMember");
        public static readonly LightningStandardIcon StandardServiceReport = new LightningStandardIcon('\uEBAC', "ServiceReport");
        public static readonly LightningStandardIcon StandardServiceResource = new LightningStandardIcon('\uEBAD', "ServiceResource");
        public static readonly LightningStandardIcon StandardServiceTerritory = new LightningStandardIcon('\uEBAE', "ServiceTerritory");
        public static readonly LightningStandardIcon StandardServiceTerritoryLocation = new LightningStandardIcon('\uEBAF', "ServiceTerritoryLocation");
        public static readonly LightningStandardIcon StandardServiceTerritoryMember = new LightningStandardIcon('\uEBB0', "ServiceTerritoryMember");
        public static readonly LightningStandardIcon StandardShipment = new LightningStandardIcon('\uEBB1', "Shipment");
        public static readonly LightningStandardIcon StandardSkill = new LightningStandardIcon('\uEBB2', "Skill");
        public static readonly LightningStandardIcon StandardSkillEntity = new LightningStandardIcon('\uEBB3', "SkillEntity");
        public static readonly LightningStandardIcon StandardSkillRequirement = new LightningStandardIcon('\uEBB4', "SkillRequirement");
        public static readonly LightningStandardIcon StandardSms = new LightningStandardIcon('\uECA7', "Sms");
        public static readonly LightningStandardIcon StandardSnippet = new LightningStandardIcon('\uECA8', "Snippet");
        public static readonly LightningStandardIcon StandardSocial = new LightningStandardIcon('\uEBB5', "Social");
        public static readonly LightningStandardIcon StandardSolution = new LightningStandardIcon('\uEBB6', "Solution");
        public static readonly LightningStandardIcon StandardSossession = new LightningStandardIcon('\uEBB7', "Sossession");
        public static readonly LightningStandardIcon StandardTask = new LightningStandardIcon('\uEBB8', "Task");
        /// <summary>
        /// StandardTask2 is an instance separate from StandardTask, with its own glyph. The
        /// trailing digit is part of the name string passed to the base, so the two names differ
        /// only by that character.
        /// </summary>
        public static readonly LightningStandardIcon StandardTask2 = new LightningStandardIcon('\uEBB9', "Task2");
        public static readonly LightningStandardIcon StandardTeamMember = new LightningStandardIcon('\uEBBA', "TeamMember");
        public static readonly LightningStandardIcon StandardTemplate = new LightningStandardIcon('\uEBBB', "Template");
        public static readonly LightningStandardIcon StandardThanks = new LightningStandardIcon('\uEBBC', "Thanks");
        public static readonly LightningStandardIcon StandardThanksLoading = new LightningStandardIcon('\uEBBD', "ThanksLoading");
        public static readonly LightningStandardIcon StandardTimesheet = new LightningStandardIcon('\uEBBE', "Timesheet");
        public static readonly LightningStandardIcon StandardTimesheetEntry = new LightningStandardIcon('\uEBBF', "TimesheetEntry");
        public static readonly LightningStandardIcon StandardTimeslot = new LightningStandardIcon('\uEBC0', "Timeslot");
        public static readonly LightningStandardIcon StandardToday = new LightningStandardIcon('\uEBC1', "Today");
        public static readonly LightningStandardIcon StandardTopic = new LightningStandardIcon('\uECC0', "Topic");
        /// <summary>
        /// StandardTopic2 is separate from StandardTopic in the same way. It has its own glyph, and
        /// its name is "Topic2" rather than "Topic".
        /// </summary>
        public static readonly LightningStandardIcon StandardTopic2 = new LightningStandardIcon('\uEBC3', "Topic2");
        public static readonly LightningStandardIcon StandardUnmatched = new LightningStandardIcon('\uEBC4', "Unmatched");
        public static readonly LightningStandardIcon StandardUser = new LightningStandardIcon('\uECCF', "User");
        public static readonly LightningStandardIcon StandardWorkOrder = new LightningStandardIcon('\uEBC6', "WorkOrder");
        public static readonly LightningStandardIcon StandardWorkOrderItem = new LightningStandardIcon('\uEBC7', "WorkOrderItem");
        /// <summary>
        /// This is the last field the type initializer builds. After it finishes, the set of
        /// instances is complete, and the private constructor below can't be reached again.
        /// </summary>
        public static readonly LightningStandardIcon StandardWorkType = new LightningStandardIcon('\uEBC8', "WorkType");
        /// <summary>
        /// Private, so its only callers are the field initializers above. It adds no logic of its
        /// own and passes the glyph and the string unchanged to LightningBaseIcon. The parameter is
        /// named iconCategory, but each field passes its own icon name, such as "Account" or
        /// "WorkType". This class's IconCategory property ignores that string and returns
        /// "Standard". What the base does with the string is decided in LightningBaseIcon, so check
        /// that class before relying on the value it stores.
        /// </summary>
        private LightningStandardIcon(char glyph, string iconCategory) : base(glyph, iconCategory)
        {
        }
        /// <summary>
        /// Returns the literal "Standard" for every instance and reads no field. It ignores the
        /// string each field passed to the constructor, so two different icons such as
        /// StandardAccount and StandardUser report the same category. Because this is an override,
        /// a caller that holds the object as a LightningBaseIcon still gets "Standard" and not
        /// whatever the base would have returned. If you change this literal, the category changes
        /// at once for all the fields in this class.
        /// </summary>
        public override string IconCategory { get { return "Standard"; } }
    }
}
