namespace SyriFen.AppForm
{
    /// <summary>
    /// Un file del backup come lo elenca RESTORE FILELISTONLY
    /// </summary>
    public class MapBackupFiles
    {
        /// <summary>
        /// FileType carries the Type column of the file list; D marks a data file, and any other
        /// value is handled as a log file.
        /// </summary>
        public MapBackupFiles(string LogicalName, string PhysicalName, string FileType)
        {
            this.LogicalName = LogicalName;
            this.PhysicalName = PhysicalName;
            this.FileType = FileType;
        }

        public string LogicalName { get; set; }
        public string PhysicalName { get; set; }
        public string FileType { get; set; }
    }
}
