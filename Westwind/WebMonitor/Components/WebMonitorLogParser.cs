/*
 * Turns XML monitor logs into DataTables, one row per event element; ParseErrorLog's table has
 * URL, search and response text columns, ParseDetailLog's a decimal Secs column. Both read forward
 * with XmlTextReader and keep the current row in a local that an event start tag creates, child
 * elements fill and the event end tag adds to the table. The event's first attribute becomes
 * SiteName and its second, if present, SiteId.
 */
namespace Westwind.WebMonitor.Components
{
    using System;
    using System.Xml;		
    using System.Data;			
    using System.IO;			
    using System.Diagnostics;
	
	public class WebMonitorLogParser 
	{
        /// <summary>
        /// Reads event elements into rows. Returns null if the file is missing or can't be opened.
        /// Parse errors inside the loop are skipped; a malformed document ends the reading, and
        /// the rows read so far are kept.
        /// </summary>
        public static DataTable ParseErrorLog(string FileName) 
		{
            if (!File.Exists(FileName))
                return null;

            DataTable table = new DataTable("wmErrorLog");

            // Define the table columns
            table.Columns.Add(new DataColumn("SiteName",typeof(string)));
			table.Columns.Add(new DataColumn("SiteId",typeof(string)));
            table.Columns.Add(new DataColumn("Url",typeof(string)));
            table.Columns.Add(new DataColumn("Time",typeof(DateTime)));
            table.Columns.Add(new DataColumn("Type",typeof(string)));
			table.Columns.Add(new DataColumn("Message",typeof(string)));
            table.Columns.Add(new DataColumn("SearchFor",typeof(string)));
            table.Columns.Add(new DataColumn("lastresponsetext",typeof(string)));

            // Declared outside the try so the finally block can close them.
            XmlTextReader reader = null;
            Stream Fs = null;
			
            try 
			{
                // The open fails, and null is returned, if another handle has the file open for
                // writing, since FileShare.Read only admits other readers.
                Fs = new FileStream(FileName,FileMode.Open,FileAccess.Read,FileShare.Read);
                reader = new XmlTextReader(Fs);
                // Leaves external references in the document unresolved.
                reader.XmlResolver = null;
            } catch {
                return null;
            }
	  
            // Holds the event being filled between its start and end tags, so it has to outlive
            // single loop iterations.
            DataRow row = null;            
            try
            {
            while (reader.Read()) 
			{
				try
				{
					if (reader.NodeType == XmlNodeType.Element) 
					{	
						if (reader.Name == "event") 
						{
							if (reader.HasAttributes)
							{
								// Attributes are taken by position, not name: for <event a="Main"
								// b="3"> SiteName is Main and SiteId is 3. An event with no
								// attributes starts no new row.
								reader.MoveToAttribute(0);						
								row = table.NewRow();

								row["SiteName"] = reader.Value;
								if (reader.AttributeCount > 1)
								{
									reader.MoveToAttribute(1);
									row["SiteId"] = reader.Value;
								}                                
							}
						} 
						else if (reader.Name == "url")
							{
								// Steps onto the element's text node, whose Value is the element's
								// content.
								reader.Read();
								row["Url"] = reader.Value;
							}
							else if (reader.Name == "time") 
							{					
								try 
								{
									reader.Read();
									// Expects XML Schema dateTime text; anything it can't parse
									// gets the fixed marker time in the catch.
									row["Time"] = XmlConvert.ToDateTime(reader.Value);
								} catch 
								{
									row["Time"] = Convert.ToDateTime("01/02/1900"); // Parse Error
								}
							}
							else if (reader.Name == "message") 
							{
								reader.Read();
								row["Message"] = reader.Value;
							}
							else if (reader.Name == "type") 
							{
								reader.Read();
								row["type"] = reader.Value;
							}
							else if (reader.Name == "searchfor")
							{
								reader.Read();
								row["SearchFor"] = reader.Value;
							}
							else if (reader.Name == "responsetext")
							{
								reader.Read();
								row["LastResponseText"] = reader.Value;
							}
					}
                
					// Checked on every node after the element branch; an end tag with this name
					// adds the row filled since the matching start tag.
					if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "event") 
						table.Rows.Add(row);
				}
				catch (Exception e)
				{
					// A failure on one node is reported through Debug.Assert, active only in DEBUG
					// builds, and reading goes on with the next node.
					Debug.Assert(false,"Error Parsing XML Error Log Document", e.Message + "\r\n\r\n" + e.StackTrace);
				}
            }
            }
            catch (XmlException)
            {
                // A malformed or partly written log ends the reading; the rows read so far are kept.
            }
            finally
            {
                // Both are non-null here, because a failed open has already returned null.
                reader.Close();
                Fs.Close();		
            }
            // An openable file with no events yields an empty table, not null.
            return table;
        }

        /// <summary>
        /// Same reading scheme as ParseErrorLog, with a Secs column in place of the URL, search and
        /// response columns.
        /// </summary>
        public static DataTable ParseDetailLog(string FileName) 
		{
            if (!File.Exists(FileName))
                return null;

            DataTable table = new DataTable("wmDetailLog");

            // Define the table columns	
            table.Columns.Add(new DataColumn("SiteName",typeof(string)));
			table.Columns.Add(new DataColumn("SiteId",typeof(string)));
            table.Columns.Add(new DataColumn("Time",typeof(DateTime)));
			table.Columns.Add(new DataColumn("Secs",typeof(decimal)));
            table.Columns.Add(new DataColumn("Type",typeof(string)));
			table.Columns.Add(new DataColumn("Message",typeof(string)));

            XmlTextReader reader = null;
			FileStream Fs = null;
            try 
			{
				Fs = new FileStream(FileName,FileMode.Open,FileAccess.Read,FileShare.Read);
                reader = new XmlTextReader(Fs);
                reader.XmlResolver = null;
            } catch {
                return null;
            }
            DataRow row = null;
            try
            {
            while (reader.Read()) 
			{
				try
				{
					if (reader.NodeType == XmlNodeType.Element) 
					{	
						if (reader.Name == "event") 
						{
							if (reader.HasAttributes)
							{
								reader.MoveToAttribute(0);						
								row = table.NewRow();

								row["SiteName"] = reader.Value;
								if (reader.AttributeCount > 1)
								{
									reader.MoveToAttribute(1);
									row["SiteId"] = reader.Value;
								}
							}
						} 
						else if (reader.Name == "type") 
							{
								reader.Read();
								row["type"] = reader.Value;
							}
							else if (reader.Name == "time") 
							{					
								try 
								{
									reader.Read();
									row["Time"] = XmlConvert.ToDateTime(reader.Value);
								} catch {
									row["Time"] = Convert.ToDateTime("01/02/1900"); // Parse Error
								}
							}
							else if (reader.Name == "secs")
							{
								try
								{
									reader.Read();
									// Parsed culture-invariantly, e.g. "1.25"; text that fails to
									// parse stores 0.
									row["secs"] = XmlConvert.ToDecimal(reader.Value);
								}
								catch
								{
									row["secs"] = 0;
								}
							}
							else if (reader.Name == "message") 
							{
								reader.Read();
								row["Message"] = reader.Value;
							}							
					}
                
					if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "event") 
						table.Rows.Add(row);
				}
				catch (Exception e)
				{
					Debug.Assert(false,"Error Parsing XML Detail Log Document",e.Message + "\r\n\r\n" + e.StackTrace);
				}
            }
            }
            catch (XmlException)
            {
                // A malformed or partly written log ends the reading; the rows read so far are kept.
            }
            finally
            {
                reader.Close();
                Fs.Close();
            }
            return table;
        }
	}
}
