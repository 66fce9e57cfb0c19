using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.CIL
{
	/// <summary>
	/// Scene component of the program's root holding the user's CIL document: the user's id shared by
	/// the projects on this device, kept in the data folder (cil.json) with the projects registered on
	/// it. It provides itself at once; at start it loads the document, or makes one with a new id,
	/// registers this project on it the first time (Register, isFirstProject when the id is new) and
	/// publishes DocumentUpdate.
	/// </summary>
	public class CILManager : MHBehaviour
	{
		public class CilDocument
		{
			public string cilID { get; set; }
			public List<string> projects { get; set; } = new List<string>();
		}

		public CilDocument currentDocument;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "cil.json"); } }

		void Awake()
		{
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<CILManager>(this));
		}

		new void Start()
		{
			base.Start();
			bool isNew = !File.Exists(FilePath);
			CilDocument document = isNew ? new CilDocument() { cilID = System.Guid.NewGuid().ToString("N") } : JsonSerializer.Deserialize<CilDocument>(File.ReadAllText(FilePath));
			string project = ConfigManager.ConfigMain.projectCode;
			bool register = !document.projects.Contains(project);
			if (register)
			{
				document.projects.Add(project);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(document));
			}
			currentDocument = document;
			if (register)
			{
				EventBus.Instance.Publish(new CilEventChannel.Register(isNew));
			}
			EventBus.Instance.Publish(new CilEventChannel.DocumentUpdate(currentDocument));
		}

		public bool HasData()
		{
			return currentDocument != null && !string.IsNullOrEmpty(currentDocument.cilID);
		}
	}
}
