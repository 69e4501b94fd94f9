using System;
using System.Runtime.InteropServices;


namespace Redemption
{
	#region Interfaces

	#region IRDOSession

	/// <summary>
	/// COM type holding only the two session members this code calls. Not marked as an embedded
	/// type, so that callers outside this assembly can name it and hand in a session. The other
	/// members are not declared, so calls go through IDispatch by DispId, not by vtable slot.
	/// </summary>
	[ComImport]
	[Guid("E54C5168-AA8C-405F-9C14-A4037302BD9D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IRDOSession
	{
		[DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		RDOFolder GetDefaultFolder([In] rdoDefaultFolders FolderType);

		[DispId(20)]
		[return: MarshalAs(UnmanagedType.Interface)]
		RDOMail GetMessageFromMsgFile([In, MarshalAs(UnmanagedType.BStr)] string FileName, [Optional, In, DefaultParameterValue(true)] bool CreateNew);

	}

	/// <summary>
	/// Coclass interface over IRDOSession, with the same Guid.
	/// </summary>
	[ComImport]
	[Guid("E54C5168-AA8C-405F-9C14-A4037302BD9D")]
	public interface RDOSession : IRDOSession
	{
	}

	#endregion

	#region RDOMail

	/// <summary>
	/// The two message members this code calls: a field by its DASL name, and a move to a folder.
	/// </summary>
	public interface RDOMail
	{
		object get_Fields(object PropTag);

		RDOMail Move(RDOFolder DestFolder);
	}

	#endregion

	#region RDOFolder

	public interface RDOFolder
	{
	}

	#endregion

	#endregion

	#region Enums

	#region rdoDefaultFolders

	/// <summary>
	/// Values must match the COM library's numbers exactly, since they are passed straight through
	/// to GetDefaultFolder.
	/// </summary>
	[Guid("0710311C-A3F3-4CF1-9407-87439D38C544")]
	public enum rdoDefaultFolders
	{
		olFolderDeletedItems = 3,
		olFolderOutbox = 4,
		olFolderSentMail = 5,
		olFolderInbox = 6,
		olFolderCalendar = 9,
		olFolderContacts = 10,
		olFolderJournal = 11,
		olFolderNotes = 12,
		olFolderTasks = 13,
		olFolderDrafts = 16,
		olPublicFoldersAllPublicFolders = 18,
		olFolderConflicts = 19,
		olFolderSyncIssues = 20,
		olFolderLocalFailures = 21,
		olFolderServerFailures = 22,
		olFolderJunk = 23,
		olFolderRssSubscriptions = 25,
		olFolderToDo = 28,
		olFolderManagedEmail = 29,
		olPublicFoldersFavorites = 9029,
		olFolderSuggestedContacts = 30
	}

	#endregion

	#endregion
}
