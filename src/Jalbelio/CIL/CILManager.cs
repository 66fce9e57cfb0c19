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
	/// it. As it wakes it loads the document, or makes one with a new id, adds this project to it,
	/// provides itself and publishes DocumentUpdate; at start it publishes Register when this project
	/// was new to the document (isFirstProject when the id is new).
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

		private bool registered;
		private bool isNew;

		void Awake()
		{
			isNew = !File.Exists(FilePath);
			CilDocument document = isNew ? new CilDocument() { cilID = System.Guid.NewGuid().ToString("N") } : JsonSerializer.Deserialize<CilDocument>(File.ReadAllText(FilePath));
			string project = ConfigManager.ConfigMain.projectCode;
			registered = !document.projects.Contains(project);
			if (registered)
			{
				document.projects.Add(project);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(document));
			}
			currentDocument = document;
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<CILManager>(this));
			EventBus.Instance.Publish(new CilEventChannel.DocumentUpdate(currentDocument));
		}

		new void Start()
		{
			base.Start();
			if (registered)
			{
				EventBus.Instance.Publish(new CilEventChannel.Register(isNew));
			}
		}

		public bool HasData()
		{
			return currentDocument != null && !string.IsNullOrEmpty(currentDocument.cilID);
		}
	}
}
