/*
 * Moves defaults tables between the program and disk files: a dialog picks the path, writing saves
 * a DataSet as XML with its schema, and reading fills a list of tables from that XML or from a
 * legacy comma-separated text file. The .txt extension alone decides the legacy case, and that
 * check gates both the read and the write paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DotNetRoots.DatabaseAccess;
using Microsoft.Win32;
using ControlLibrary.Properties;

namespace ControlLibrary.Defaults
{
	public static class DefaultsFiler
	{
		/// <summary>
		/// Export offers only XML, while import also accepts legacy text files; each filter pair is
		/// description|pattern, with the description read from the prompt table. The result of
		/// ShowDialog is ignored, so callers must handle the empty name a fresh dialog returns when
		/// it is cancelled.
		/// </summary>
		public static string GetFileLocation(bool export)
		{
			string promptTxt = OleDbReader.ReadPrompt("IDS_TXT", OleDbReader.PromptClass.BridetraDefaults);
			string promptXml = OleDbReader.ReadPrompt("IDS_XML", OleDbReader.PromptClass.BridetraDefaults);

			FileDialog dialogBox = null;
			if (export)
			{
				dialogBox = new SaveFileDialog();
				dialogBox.Filter = promptXml + "|*.xml";
			}
			else
			{
				dialogBox = new OpenFileDialog();
				dialogBox.Filter = promptXml + "|*.xml|" +
															 	promptTxt + "|*.txt";
			}
			dialogBox.ShowDialog();

			return dialogBox.FileName;
		}

		//This function and IsLegacyFile() are written just to accommodate the transition from the legacy .txt files to the new .xml files
		private static object[] ReadCSVDataFromString(string data)
		{
			var ret = new List<object>();

			// read comma separated data
			// quoted data CANNOT contain double quotes
			while (!string.IsNullOrEmpty(data))
			{
				if (data.StartsWith("\""))
				{
					// parse quoted data
					int quotePos = -1, prevPos = -1;
					do
					{
						// Skips doubled quotes: when the next quote found starts a "" pair, both
						// searches return the same index and the search restarts two characters
						// on. For "ab","c" the first quote is at 3 with no pair, so the field is
						// ab and parsing resumes at index 5, past the closing quote and its comma.
						quotePos = data.IndexOf("\"", prevPos + 2);
						prevPos = data.IndexOf("\"\"", prevPos + 2);
					} while (quotePos == prevPos);
					ret.Add(data.Substring(1, quotePos - 1));
					data = data.Substring(quotePos + 2);
				}
				else
				{
					// parse normal data
					int commaPos = data.IndexOf(",");
					// Empty fields between commas yield empty strings, but a trailing comma adds
					// no final field because the loop ends once data is empty.
					if (commaPos != -1)
					{
						ret.Add(data.Substring(0, commaPos));
						data = data.Substring(commaPos + 1);
					}
					else
					{
						ret.Add(data);
						data = string.Empty;
					}
				}
			}

			return ret.ToArray();
		}

		private static bool IsLegacyFile(string file)
		{
			// Lowercasing makes .TXT count as legacy too.
			file = file.ToLower();
			if (file.EndsWith(".txt"))
				return true;


			return false;
		}

		public static void WriteTableToFile(DataSet dataSet, string exportFile)
		{
			// Export to a .txt path writes nothing.
			if (IsLegacyFile(exportFile))
				return;

			// The schema is embedded so ReadTableFromFile can restore table names and column types
			// with XmlReadMode.ReadSchema.
			dataSet.WriteXml(exportFile, XmlWriteMode.WriteSchema);
		}

		public static List<DataTable> ReadTableFromFile(ref List<DataTable> returnedTables, string file, string profileName)
		{
			if (IsLegacyFile(file))
			{
				// The legacy path reuses the caller's tables: it expects at least three, in INT,
				// DBL, STR order, renames them with the profile suffix and empties them before
				// adding rows.
				using (StreamReader sr = new StreamReader(file, Encoding.GetEncoding(1252)))
				{
					returnedTables[0].TableName = nameof(DefaultsWindow.DefaultDb.Default_INT) + "_" + profileName;
					returnedTables[0].Rows.Clear();
					returnedTables[1].TableName = nameof(DefaultsWindow.DefaultDb.Default_DBL) + "_" + profileName;
					returnedTables[1].Rows.Clear();
					returnedTables[2].TableName = nameof(DefaultsWindow.DefaultDb.Default_STR) + "_" + profileName;
					returnedTables[2].Rows.Clear();
					string line = string.Empty;
					while (!sr.EndOfStream)
					{
						line = sr.ReadLine();
						// Only lines starting with the I: marker produce rows; P: lines are
						// ignored.
						if (line.StartsWith("\"P:\""))
						//skip for now
						{
						}
						else if (line.StartsWith("\"I:\""))
						{
							// One item can span several physical lines; following lines are
							// appended until the next one begins with a quote or the stream ends.
							while ((char)sr.Peek() != '\"' && !sr.EndOfStream)
							{
								line += sr.ReadLine();
							}
							Object[] split = ReadCSVDataFromString(line);
							int itemIndex = -1;
							switch (split[2] as string)
							{
								case "INT":
									itemIndex = 0;
									break;
								case "DBL":
									itemIndex = 1;
									break;
								case "STR":
									itemIndex = 2;
									break;
							}
							if (itemIndex == 2) //STR
							{
								split[3] = split[3].ToString().Replace("\"\"", "\"");
							}
							// Reorders parsed fields into the target table's column order; each
							// item needs at least thirteen fields, indices 0 to 12.
							var rowData = new Object[]{split[1], 
							                           split[3], 
							                           split[10], 
							                           split[11],
														split[5], 
							                           split[9], 
							                           split[7], 
							                           split[8], 
							                           split[6], 
							                           split[12],
							                           split[4]};
							DataRow newRow = returnedTables[itemIndex].NewRow();
							newRow.ItemArray = rowData;
							returnedTables[itemIndex].Rows.Add(newRow);
						}
					}
				}
				return returnedTables;
			}
			// The XML path discards the caller's tables and rebuilds the same list from the file,
			// so the ref argument and the return value are one object.
			returnedTables.Clear();
			DataSet ds = new DataSet();
			XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(file, readerSettings))
			{
				ds.ReadXml(reader, XmlReadMode.ReadSchema);
			}
			for (int i = 0; i < ds.Tables.Count; i++)
			{
				DataTable table = ds.Tables[i];
				if (table.TableName == nameof(DefaultsWindow.DefaultDb.Default_INT) ||
					table.TableName == nameof(DefaultsWindow.DefaultDb.Default_DBL) ||
					table.TableName == nameof(DefaultsWindow.DefaultDb.Default_STR))
				{
					// Only the three base tables get the profile suffix; other tables keep their
					// stored names.
					table.TableName = table.TableName + "_" + profileName;
				}
				returnedTables.Add(table);
			}

			return returnedTables;
		}
	}
}
