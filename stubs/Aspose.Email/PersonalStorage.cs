// Stand-in for the PST store of the Aspose.Email library. No served package writes the PST
// format, so this opens the file on Create, keeps the store's folder tree and its messages in
// memory and, on Dispose, writes them to the file as plain text in place of a PST file.
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Outlook;

namespace Aspose.Email.Outlook.Pst
{
	public enum FileFormatVersion
	{
		Unicode
	}

	public enum StandardIpmFolder
	{
		Inbox
	}

	public sealed class PersonalStorage : IDisposable
	{
		#region Data Members

		private StreamWriter writer;
		private readonly Dictionary<StandardIpmFolder, FolderInfo> predefinedFolders = new Dictionary<StandardIpmFolder, FolderInfo>();

		#endregion Data Members

		#region Constructor

		private PersonalStorage(string path)
		{
			this.writer = new StreamWriter(path);
			this.Store = new MessageStore();
			this.RootFolder = new FolderInfo(string.Empty);
		}

		#endregion Constructor

		#region Properties

		public MessageStore Store { get; private set; }

		public FolderInfo RootFolder { get; private set; }

		#endregion Properties

		#region Methods

		public static PersonalStorage Create(string path, FileFormatVersion version)
		{
			return new PersonalStorage(path);
		}

		public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder folderType)
		{
			if (this.predefinedFolders.ContainsKey(folderType))
			{
				throw new InvalidOperationException("The store already has its " + folderType + " folder.");
			}
			FolderInfo folder = this.RootFolder.AddSubFolder(name);
			this.predefinedFolders.Add(folderType, folder);
			return folder;
		}

		public FolderInfo GetPredefinedFolder(StandardIpmFolder folderType)
		{
			FolderInfo folder;
			this.predefinedFolders.TryGetValue(folderType, out folder);
			return folder;
		}

		public void Dispose()
		{
			if (this.writer == null)
			{
				return;
			}
			using (StreamWriter writer = this.writer)
			{
				this.writer = null;
				writer.WriteLine("# Plain-text stand-in for a PST store: its folders and messages.");
				writer.WriteLine(this.Store.DisplayName);
				foreach (FolderInfo folder in this.RootFolder.SubFolders)
				{
					folder.Write(writer, string.Empty);
				}
			}
		}

		#endregion Methods
	}

	public sealed class MessageStore
	{
		#region Properties

		internal string DisplayName { get; private set; }

		#endregion Properties

		#region Methods

		public void ChangeDisplayName(string displayName)
		{
			this.DisplayName = displayName;
		}

		#endregion Methods
	}

	public sealed class FolderInfo
	{
		#region Data Members

		private readonly string name;
		private readonly List<string> messages = new List<string>();

		#endregion Data Members

		#region Constructor

		internal FolderInfo(string name)
		{
			this.name = name;
			this.SubFolders = new List<FolderInfo>();
		}

		#endregion Constructor

		#region Properties

		internal List<FolderInfo> SubFolders { get; private set; }

		#endregion Properties

		#region Methods

		public FolderInfo GetSubFolder(string name)
		{
			return this.SubFolders.Find(folder => folder.name == name);
		}

		public FolderInfo AddSubFolder(string name)
		{
			FolderInfo folder = new FolderInfo(name);
			this.SubFolders.Add(folder);
			return folder;
		}

		public void AddMessage(MapiMessage message)
		{
			this.messages.Add(Guid.NewGuid().ToString("N") + "\t" + message.Subject);
		}

		internal void Write(TextWriter writer, string parentPath)
		{
			string folderPath = parentPath + "/" + this.name;
			// Each folder line ends with the kind of item it holds: Inbox, the only kind the program
			// asks for, makes every folder a mail folder.
			writer.WriteLine(folderPath + "\tIPF.Note");
			foreach (string message in this.messages)
			{
				writer.WriteLine("\t" + message);
			}
			foreach (FolderInfo folder in this.SubFolders)
			{
				folder.Write(writer, folderPath);
			}
		}

		#endregion Methods
	}
}
