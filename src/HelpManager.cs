using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.Core.Properties;

namespace torneTec.SystemDesk.Core
{
	/// <summary>
	/// Represents the help manager.
	/// </summary>
	public class HelpManager : IHelpContext
	{
		/// <summary>
		/// Field for storing the name of the torneTec help desk.
		/// </summary>
		private const string TornetecHelpDesk = "torneTecHelpDesk.chm";
		
		/// <summary>
		/// Static field for storing refrences to <see cref="HelpFileItem"/>.
		/// </summary>
		private static IList<HelpFileItem> helpFileItems = new List<HelpFileItem>();

		/// <summary>
		/// Field for storing the help file name.
		/// </summary>
		private string helpFile = ""; // may be empty

		/// <summary>
		/// Field for storing the main module number.
		/// </summary>
		private int mainModuleNumber = 0;

		/// <summary>
		/// Field for storing the sub module number.
		/// </summary>
		private int subModuleNumber = 0;

		/// <summary>
		/// Field for storing the help context ID.
		/// </summary>
		private int contextId = 0;

		/// <summary>
		/// Static method that creates a help context using the specified main module number and sub module numbe.
		/// </summary>

		public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber)
		{
			// An empty help file name defers the lookup to the HelpFile getter, which searches the
			// ranges registered with AddHelpFile.
			return new HelpManager("", mainModuleNumber, subModuleNumber, 0);
		}

		/// <summary>
		/// Static method that creates a help context using the specified main module number, sub module number,
		/// and context ID.
		/// </summary>
		public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int contextId)
		{
			return new HelpManager("", mainModuleNumber, subModuleNumber, contextId);
		}

		/// <summary>
		/// Static method that creates a help context using the specified help file, main module number, and sub module
		/// number.
		/// </summary>
		public static IHelpContext CreateHelpContext(string helpFile, int mainModuleNumber, int subModuleNumber)
		{
			return new HelpManager(helpFile, mainModuleNumber, subModuleNumber, 0);
		}

		/// <summary>
		/// Static method that creates a help context using the specified help files, main module number, sub module
		/// number, and context ID.
		/// </summary>
		public static IHelpContext CreateHelpContext(string helpFile, int mainModuleNumber, int subModuleNumber, int contextId)
		{
			return new HelpManager(helpFile, mainModuleNumber, subModuleNumber, contextId);
		}

		/// <summary>
		/// Prevents a default instance of the <c>HelpManager</c> class from being created.
		/// </summary>
		private HelpManager(string helpFile, int mainModuleNumber, int subModuleNumber, int contextId)
		{
			// The file name may be a bare name or a path. GetHelpFilePath resolves it when the
			// help is shown.
			this.helpFile = helpFile;
			this.mainModuleNumber = mainModuleNumber;
			this.subModuleNumber = subModuleNumber;
			this.contextId = contextId;
		}

		/// <summary>
		/// Shows the contents page of the torneTec help desk.
		/// </summary>
		public static void ShowContentsPage()
		{
			// The contents, index and search pages always use the help desk file, whatever file a
			// context was created with.
			ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// Shows the index page of the torneTec help desk.
		/// </summary>
		public static void ShowIndexPage()
		{
			ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.Index);
		}

		/// <summary>
		/// Shows the search page of the torneTec help desk.
		/// </summary>
		public static void ShowSearchPage()
		{
			ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.Find);
		}

		/// <summary>
		/// Shows the search page of specified help file and searches the
		/// search string showing the result for a keyword.
		/// </summary>
		public static void ShowHelpKeyword(string keyword)
		{
			// If the help desk file is missing, this still returns a path, and Help.ShowHelp
			// raises the error that is caught below.
			string helpFilePath = GetHelpFilePath(TornetecHelpDesk);
			try
			{
				// Use the "Show" method in the Help class to show the
				// torneTec help desk for the specifed keyword
				Form form = new Form();
				// The hidden form acts as the owner window, so the help viewer gets the
				// application icon.
				form.CreateControl();
				form.Icon = Resources._030604_16_Icon;
				Help.ShowHelp(form, helpFilePath, keyword);
			}
			catch (ArgumentException)
			{
				// Show message that the help file not exist
				string message = string.Format(Resources.CannotOpenHelpFile, helpFilePath);
				MessageBox.Show(message, Resources.CannotOpenHelpFileCaption);
			}
		}

		/// <summary>
		/// Gets the reference document.
		/// </summary>
		private static string ReferenceDocument
		{
			get
			{
				// Check the reference of torneTec SystemDesk
				string helpFile = "SystemDesk4xReference.chm";
				// The SystemDesk reference file is tried first; the help desk file is the second
				// choice.
				if (File.Exists(GetHelpFilePath(helpFile)))
				{
					return helpFile;
				}

				// Check the reference of torneTec help desk
				if (File.Exists(GetHelpFilePath(TornetecHelpDesk)))
				{
					return TornetecHelpDesk;
				}
				// If neither file exists, the reference name is still returned, so
				// ShowHelpInternal reports it as missing instead of failing silently.
				return helpFile; // probably invalid
			}
		}

		/// <summary>
		/// Gets the name of the help file.
		/// </summary>
		/// <returns>
		/// Name of the help file.
		/// </returns>
		public string HelpFile
		{
			get
			{
				// The lookup result is cached in the field. If no registered range matches, the
				// field stays empty and the lookup runs again on every read.
				if ((helpFile == null) || (helpFile.Length == 0))
				{
					// try to find a matching help file
					helpFile = FindHelpFile(MainModuleNumber, SubModuleNumber, ContextId);
				}
				return helpFile;
			}
		}

		/// <summary>
		/// Gets the main module number.
		/// </summary>
		/// <returns>
		/// Main module number.
		/// </returns>
		public int MainModuleNumber
		{
			get
			{
				return mainModuleNumber;
			}
		}

		/// <summary>
		/// Gets the submodule number.
		/// </summary>
		/// <returns>
		/// Submodule number.
		/// </returns>
		public int SubModuleNumber
		{
			get
			{
				return subModuleNumber;
			}
		}

		/// <summary>
		/// Gets the context id.
		/// </summary>
		/// <returns>
		/// Context id.
		/// </returns>
		public int ContextId
		{
			get
			{
				return contextId;
			}
		}


		/// <summary>
		/// Shows the help file.
		/// </summary>
		public void Show()
		{
			string helpFilePath;
			// With no file set or found, the reference document is used directly.
			if (string.IsNullOrEmpty(HelpFile))
			{
				helpFilePath = GetHelpFilePath(ReferenceDocument); // no help file set
			}
			else
			{
				helpFilePath = GetHelpFilePath(HelpFile);
				// A named file that cannot be found falls back to the reference document, but only
				// if that document exists. Otherwise the missing path is kept so the error message
				// names it.
				if (!File.Exists(helpFilePath))
				{
					string referenceDocument = GetHelpFilePath(ReferenceDocument);
					if (File.Exists(referenceDocument))
					{
						helpFilePath = referenceDocument; // fallback to reference document
					}
				}
			}
			int helpId;
			// Files whose names start with "msgref" (in any case) pack the sub module into the
			// bits from 20 upward, for example sub 3 and context 5 give 3 * 1048576 + 5 = 3145733.
			if (!string.IsNullOrEmpty(HelpFile) && HelpFile.ToLower().StartsWith("msgref"))
			{
				helpId = (SubModuleNumber << 20) + ContextId;
			}
			else if (ContextId < 4096)
			{
				// The context takes the low 12 bits, hence the limit of 4096. The sub module takes
				// bits 12 to 22 and the main module bits 23 and up, for example 100, 100, 10 gives
				// 838860800 + 409600 + 10 = 839270410. Sub modules of 2048 or more spill into the
				// main module bits, and main modules of 256 or more overflow the int.
				helpId = (MainModuleNumber << 23) + (SubModuleNumber << 12) + ContextId;
			}
			else
			{
				// Context IDs of 4096 or more are taken as complete topic IDs and are not combined
				// with the module numbers.
				helpId = ContextId;
			}
			ShowHelpInternal(helpFilePath, HelpNavigator.TopicId, helpId);
		}

		/// <summary>
		/// Static method that gets the path of the help file.
		/// </summary>
		/// <param name="helpFileName">
		///  Name of the Chm help file.
		/// </param>
		/// <returns>
		/// Path of the help file specified.
		/// </returns>
		private static string GetHelpFilePath(string helpFileName)
		{
			// Check the name of the help file
			if (string.IsNullOrEmpty(helpFileName))
			{
				// Return empty path
				return "";
			}

			// Return the file if it exist
			if (File.Exists(helpFileName))
			{
				// An absolute name, or one relative to the current directory, is used as it is
				// when it exists.
				return helpFileName;
			}

			// Check if the help file exist in the specified file path with filename
			string fullHelpFilePath = EnvironmentManager.HelpFilePath + Path.Combine(@"\", helpFileName);
			if (File.Exists(fullHelpFilePath))
			{
				return fullHelpFilePath;
			}

			// Return the file path for the help file name (if not exist)
			return fullHelpFilePath;
		}

		/// <summary>
		/// Static method that loads the help navigation interface of a specified help file in a specified navigation mode.
		/// </summary>
		private static void ShowHelpInternal(string helpFilePath, HelpNavigator helpNavigator)
		{
			ShowHelpInternal(helpFilePath, helpNavigator, null);
		}

		/// <summary>
		/// Static method that loads the help navigation interface of a specified help file in a specified navigation mode
		/// with a specified help or topic ID.
		/// </summary>
		private static void ShowHelpInternal(string helpFilePath, HelpNavigator helpNavigator, int? topicId)
		{
			// Check the help file
			if (!File.Exists(helpFilePath))
			{
                // help file not found
                string message = string.Format(Resources.CannotOpenHelpFile, helpFilePath);
                MessageBox.Show(message, Resources.CannotOpenHelpFileCaption);
				return;
			}

			// Get the topic id
			string topicIdString = topicId == null ? "" : topicId.ToString();

			try
			{
				// Use the "Show" method in the Help class to show help via the
				// specified help file in the specified navigation mode
				Form form = new Form();
				form.CreateControl();
				form.Icon = Resources._030604_16_Icon;
				Help.ShowHelp(form, helpFilePath, helpNavigator, topicIdString);
			}
			catch (ArgumentException)
			{
				// Show message that the help file not exist
				string message = string.Format(Resources.CannotOpenHelpFile, helpFilePath);
				MessageBox.Show(message, Resources.CannotOpenHelpFileCaption);
			}
		}

		/// <summary>
		/// Static method that adds a help file for the help manager.
		/// </summary>
		/// <remarks>
		/// Use this method
		///    for MAIN modules that are in use
		///    for each default sub module
		/// </remarks>
		public static void AddHelpFile(string helpFile, int mainModuleNumber, int subModuleNumber)
		{
			// The item covers context IDs 0 to int.MaxValue, so it matches every non-negative
			// context ID in that module pair.
			HelpFileItem helpFileItem = new HelpFileItem(helpFile,
				mainModuleNumber, mainModuleNumber, subModuleNumber, subModuleNumber, 0, int.MaxValue);
			// FindHelpFile returns the first match, so register narrower ranges before broad ones.
			// The list is static, shared by all contexts and not locked.
			helpFileItems.Add(helpFileItem); // add to list
		}

		/// <summary>
		/// Static method that adds a help file for the help manager for a special context id range.
		/// </summary>
		/// <remarks>
		/// Use this method
		///    for context IDs with index >= 4096
		/// </remarks>
		public static void AddHelpFile(string helpFile, int mainModuleNumber, int subModuleNumber, int fromContextId, int toContextId)
		{
			// Both bounds of every range are inclusive.
			HelpFileItem helpFileItem = new HelpFileItem(helpFile, mainModuleNumber, mainModuleNumber, subModuleNumber, subModuleNumber, fromContextId, toContextId);
			helpFileItems.Add(helpFileItem); // add to list
		}

		/// <summary>
		/// Static method that adds a help file for the help manager for a special range of main module numbers,
		/// sub module numbers and context IDs.
		/// </summary>
		public static void AddHelpFile(string helpFile, int fromMainModuleNumber, int toMainModuleNumber, int fromSubModuleNumber, int toSubModuleNumber, int fromContextId, int toContextId)
		{
			HelpFileItem helpFileItem = new HelpFileItem(helpFile, fromMainModuleNumber, toMainModuleNumber, fromSubModuleNumber, toSubModuleNumber, fromContextId, toContextId);
			helpFileItems.Add(helpFileItem); // add to list
		}

		/// <summary>
		/// Static method that finds the help file for a specified main module number, sub module number and context id
		/// </summary>
		public static string FindHelpFile(int mainModuleNumber, int subModuleNumber, int contextId)
		{
			// The items are searched in registration order, and the first item whose three ranges
			// all contain the numbers wins.
			foreach (HelpFileItem item in helpFileItems)
			{
				if ((mainModuleNumber >= item.FromMainModuleNumber) && (mainModuleNumber <= item.ToMainModuleNumber) &&
					(subModuleNumber >= item.FromSubModuleNumber) && (subModuleNumber <= item.ToSubModuleNumber) &&
					(contextId >= item.FromContextId) && (contextId <= item.ToContextId))
				{
					return item.HelpFile;
				}
			}
			// An empty result makes Show fall back to the reference document.
			return string.Empty;
		}

		/// <summary>
		/// Structure class that represents a help file item.
		/// </summary>
		private struct HelpFileItem
		{
			/// <summary>
			/// Field for storing the help file.
			/// </summary>
			private string helpFile;

			/// <summary>
			/// Field for storing the main module number from.
			/// </summary>
			private int fromMainModuleNumber;

			/// <summary>
			/// Field for storing the main module number to.
			/// </summary>
			private int toMainModuleNumber;

			/// <summary>
			/// Field for storing the sub module number from.
			/// </summary>
			private int fromSubModuleNumber;

			/// <summary>
			/// Field for storing the sub module number to.
			/// </summary>
			private int toSubModuleNumber;

			/// <summary>
			/// Field for storing the context ID from.
			/// </summary>
			private int fromContextId;

			/// <summary>
			/// Field for storing the context ID to.
			/// </summary>
			private int toContextId;

			/// <summary>
			/// Constructor for this structure class.
			/// </summary>
			internal HelpFileItem(string helpFile, int fromMainModuleNumber, int toMainModuleNumber,
				int fromSubModuleNumber, int toSubModuleNumber, int fromContextId, int toContextId)
			{
				this.helpFile = helpFile;
				this.fromMainModuleNumber = fromMainModuleNumber;
				this.toMainModuleNumber = toMainModuleNumber;
				this.fromSubModuleNumber = fromSubModuleNumber;
				this.toSubModuleNumber = toSubModuleNumber;
				this.fromContextId = fromContextId;
				this.toContextId = toContextId;
			}

			/// <summary>
			/// Gets the help file name.
			/// </summary>
			/// <returns>
			/// Name of the help file.
			/// </returns>
			internal string HelpFile
			{
				get
				{
					return helpFile;
				}
			}
			
			/// <summary>
			/// Gets the main module number from.
			/// </summary>
			/// <returns>
			/// Main module number from.
			/// </returns>
			internal int FromMainModuleNumber
			{
				get
				{
					return fromMainModuleNumber;
				}
			}

			/// <summary>
			/// Gets the main module number to.
			/// </summary>
			/// <returns>
			/// Main module number to.
			/// </returns>
			internal int ToMainModuleNumber
			{
				get
				{
					return toMainModuleNumber;
				}
			}

			/// <summary>
			/// Gets the sub module number from.
			/// </summary>
			/// <returns>
			/// Sub module number from.
			/// </returns>
			internal int FromSubModuleNumber
			{
				get
				{
					return fromSubModuleNumber;
				}
			}

			/// <summary>
			/// Gets the sub module number to.
			/// </summary>
			/// <returns>
			/// Sub module number to.
			/// </returns>
			internal int ToSubModuleNumber
			{
				get
				{
					return toSubModuleNumber;
				}
			}

			/// <summary>
			/// Gets the context ID id from.
			/// </summary>
			/// <returns>
			/// Context ID from.
			/// </returns>
			internal int FromContextId
			{
				get
				{
					return fromContextId;
				}
			}

			/// <summary>
			/// Gets the context id to.
			/// </summary>
			/// <returns>
			/// Context id to.
			/// </returns>
			internal int ToContextId
			{
				get
				{
					return toContextId;
				}
			}
		}
	}
}
