namespace MSGWriter
{
    using log4net;

    /// <summary>
    /// The logger, file names and error texts that the MSG writer's classes share.
    /// </summary>
    internal static class MessageClass
    {
        internal static readonly ILog ObjLogger = LogManager.GetLogger(typeof(MessageClass));

        /// <summary>The calendar property table, in the program's XML folder.</summary>
        internal const string CalendarPropertiesXmlFileName = "CalendarProperties.xml";

        /// <summary>Folder under the temporary storage folder that Methods keeps the temporary .eml files in.</summary>
        internal const string TempEmlFolderName = Methods.TempEmlFolderName;

        internal const string FileExtension = ".msg";

        internal const string ErrMsg_HtmlFormat_Is_Null = "The appointment's properties could not be written as HTML. ";
        internal const string ErrMsg_UnableToCreateEmlFolder = "Unable to create the folder for the temporary eml files. ";
        internal const string ErrMsg_UnableToCreateEmlFile = "Unable to create the temporary eml file. ";
        internal const string ErrMsg_InvalidMail = "The mail, its eml file, the destination folder or the file name is missing. ";
        internal const string ErrMsg_DriveFull = "Not enough free space at the destination: ";
        internal const string ErrMsg_ItemTypeNotSupported = "Items of this kind are not written as MSG: ";
    }
}
