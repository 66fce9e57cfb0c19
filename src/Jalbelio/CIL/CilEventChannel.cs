using Jalbelio.Events;

namespace Jalbelio.CIL
{
	/// <summary>
	/// The user's CIL document: it was updated (loaded or changed), and this program registered on it,
	/// first of the projects when the document was made new for it.
	/// </summary>
	public class CilEventChannel : GameEvent
	{
		public class DocumentUpdate : CilEventChannel
		{
			public CILManager.CilDocument document;

			public DocumentUpdate(CILManager.CilDocument document)
			{
				this.document = document;
			}
		}

		public class Register : CilEventChannel
		{
			public bool isFirstProject;

			public Register(bool isFirstProject)
			{
				this.isFirstProject = isFirstProject;
			}
		}
	}
}
