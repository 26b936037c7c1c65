/*
 * Holds one project's settings and reads and writes them as an XML file with a .dap extension in
 * the project folder. LoadProjectFile fills the fields from an existing file and takes projectPath
 * from that file's folder. SaveProjectFile creates the project folder with source and dependencies
 * subfolders, then writes the fields back. A project is either local, with a folder, or repository
 * based, with a URI and a list of revisions; the local flag decides which of these are read and
 * whether revisions are written. Both methods return false on failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace DependencyAnalyzer.Global
{
    public class ProjectInformation
    {
        /// <summary>
        /// Set by the constructor to the current short date and time, and replaced by the stored
        /// value when a file is loaded.
        /// </summary>
        public string createDate;
        public string projectName;
        public string projectPath;

        /// <summary>
        /// When true only localFolder is meaningful; when false repositoryUri and revisions are
        /// used instead.
        /// </summary>
        public bool local;
        public string localFolder;

        public string repositoryUri;
        public string lastRevision;
        public List<string> revisions;


        public ProjectInformation()
        {
            createDate = string.Format("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());

            revisions = new List<string>();
        }

        #region Load/Save

        public bool LoadProjectFile(string filePath)
        {
            try
            {
                // The project path comes from the loaded file's directory, so a later
                // SaveProjectFile writes back into the same folder.
                projectPath = Path.GetDirectoryName(filePath);
                #region XML
                XmlDocument doc = new XmlDocument();
                // With no resolver the document does not fetch external resources, such as a
                // referenced DTD, while it loads.
                doc.XmlResolver = null;
                doc.Load(filePath);
                // If any of these nodes is missing, the InnerText access below throws, and the
                // catch turns that into a false result.
                XmlNode Pname = doc.SelectSingleNode("/Project/Projectname");
                XmlNode NLocal = doc.SelectSingleNode("/Project/Local");
                projectName = Pname.InnerText;
                createDate = doc.SelectSingleNode("/Project/CreateDate").InnerText;
                // The text is compared with "True", which is exactly what bool.ToString writes in
                // SaveProjectFile; any other spelling, such as "true", reads as false.
                local = NLocal.Attributes.GetNamedItem("active").InnerText.Equals("True");
                if (local == true)
                {
                    localFolder = NLocal.InnerText;
                }
                else
                {
                    repositoryUri = doc.SelectSingleNode("/Project/Repository").InnerText;
                    // Revisions are added to the list the object already holds; the list is not
                    // cleared first.
                    XmlNodeList revisions = doc.SelectNodes("/Project/Revisions/Revision");
                    foreach (XmlNode n in revisions)
                    {
                        this.revisions.Add(n.InnerText);
                    }
                }
                #endregion
                return true;
            }
            catch (Exception)
            {
                // Fields assigned before the failure keep their new values; for example
                // projectPath is always set first.
                return false;
            }
        }

        public bool SaveProjectFile()
        {
            XmlTextWriter writer = null;
            try
            {
                // CreateDirectory does nothing for a folder that already exists, so saving over an
                // existing project works.
                Directory.CreateDirectory(projectPath);
                Directory.CreateDirectory(string.Format("{0}\\source", projectPath));
                Directory.CreateDirectory(string.Format("{0}\\dependencies", projectPath));
                // For projectPath "C:\P" and projectName "Demo" the file is "C:\P\Demo.dap"; a
                // null encoding makes XmlTextWriter write UTF-8.
                writer = new XmlTextWriter(string.Format("{0}\\{1}.dap", projectPath, projectName), null);
                #region XML
                writer.WriteStartDocument();
                writer.WriteComment("DependencyAnalyzer project file");
                writer.WriteStartElement("Project");
                writer.WriteStartElement("CreateDate");
                writer.WriteString(createDate);
                writer.WriteEndElement();

                writer.WriteStartElement("Projectname");
                writer.WriteString(projectName);
                writer.WriteEndElement();

                // Local and Repository are both written, each with an active attribute set to the
                // opposite value; loading reads only the attribute on Local.
                writer.WriteStartElement("Local");
                writer.WriteStartAttribute("active");
                writer.WriteString(local.ToString());
                writer.WriteEndAttribute();
                writer.WriteString(localFolder);
                writer.WriteEndElement();

                writer.WriteStartElement("Repository");
                writer.WriteStartAttribute("active");
                writer.WriteString((!local).ToString());
                writer.WriteEndAttribute();
                writer.WriteString(repositoryUri);
                writer.WriteEndElement();

                // Revisions are written only for repository projects, which matches the only case
                // in which LoadProjectFile reads them.
                if (!local)
                {
                    writer.WriteStartElement("Revisions");
                    foreach (string rev in revisions)
                    {
                        writer.WriteStartElement("Revision");
                        writer.WriteString(rev);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
                #endregion
                return true;
            }
            catch (Exception)
            {
                // Closing the writer releases the file, but the file may be left holding only part
                // of the document.
                if (writer != null)
                {
                    writer.Close();
                }
                return false;
            }
        }

        #endregion
    }
}
