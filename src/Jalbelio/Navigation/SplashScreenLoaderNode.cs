/*
 * Puts the splash prefab on the screen and, once it is on the scene, runs a coroutine on the modal
 * that waits one frame, publishes how long the splash took, then finishes the modal. attachTime,
 * set in Attach, is the shared start for that measure.
 */
using System.Collections;
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.MHResources;
using Jalbelio.Modals;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the splash while the first frame loads, then finishes so the start flow goes on.
	/// </summary>
	public class SplashScreenLoaderNode : Node
	{
		private float attachTime;

		public override void Attach(MHScreen screen, object args)
		{
			attachTime = UnityEngine.Time.realtimeSinceStartup;
			AttachModalWithCallback(GetResourceSlug("SplashScreenLoaderPrefab"), screen);
		}

		protected override void AfterAttachOnScene(Modal model, ModalViewModel modalView)
		{
			modalView.StartCoroutine(FinishWhenLoaded(modalView));
		}

		private IEnumerator FinishWhenLoaded(ModalViewModel modalView)
		{
			yield return null;
			// Elapsed real seconds times 1000, truncated to whole milliseconds: attached at 2.5 s
			// and reaching here at 2.5337 s gives 33.
			eventBus.Publish(new SplashScreenLoaderChannel.SplashScreenLoaderFinished((long)((UnityEngine.Time.realtimeSinceStartup - attachTime) * 1000)));
			modalView.Finish();
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>() {
				new ResourceOptions(GetResourceSlug("SplashScreenLoaderPrefab"), ResourceType.Required, 1)
			});
		}

		public override string GetFeatureSlug()
		{
			return "SplashScreenLoader";
		}
	}
}
