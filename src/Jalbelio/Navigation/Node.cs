using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Serves one screen name: says whether the screen may open now, names the resources it needs
	/// and attaches its modal. A node with no modal opens and is done at once.
	/// </summary>
	public class Node : MHModel
	{
		public MHScreen screen;

		protected bool hasModal = true;
		protected bool ignoreEnterTransition = false;
		protected bool ignoreExitTransition = false;
		protected bool destroyModalImmediatelyAtDetach = false;
		/// <summary>
		/// The modal reports the end of its exit (AfterExitAnimationFinished), and only then finishes.
		/// </summary>
		protected bool finishAfterExitAnimation = false;

		/// <summary>
		/// The node's modal while it is on the scene.
		/// </summary>
		internal ModalViewModel modalView;

		protected IEventBus eventBus
		{
			get { return EventBus.Instance; }
		}

		internal bool HasModal
		{
			get { return hasModal; }
		}

		internal bool DestroysModalImmediately
		{
			get { return destroyModalImmediatelyAtDetach; }
		}

		internal bool FinishesAfterExitAnimation
		{
			get { return finishAfterExitAnimation; }
		}

		internal bool IgnoresEnterTransition
		{
			get { return ignoreEnterTransition; }
		}

		internal bool IgnoresExitTransition
		{
			get { return ignoreExitTransition; }
		}

		public virtual bool IsValid(object args)
		{
			return true;
		}

		/// <summary>
		/// Attaches the feature's "Modal" resource as this screen's modal.
		/// </summary>
		public virtual void Attach(MHScreen screen, object args)
		{
			AttachModalWithCallback(GetResourceSlug("Modal"), screen);
		}

		public virtual void Deattach(MHScreen screen, object args)
		{
		}

		public virtual NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>());
		}

		public virtual string GetFeatureSlug()
		{
			return GetType().Name;
		}

		protected FeatureSkinElementSlugs GetResourceSlug(string resourceSlug, string skinSlug = null)
		{
			return new FeatureSkinElementSlugs(GetFeatureSlug(), resourceSlug, skinSlug);
		}

		/// <summary>
		/// Puts the prefab on the screen's layer as this screen's modal; CustomModalSetup and
		/// AfterAttachOnScene run before the modal's listeners hear of it.
		/// </summary>
		protected void AttachModalWithCallback(FeatureSkinElementSlugs slugs, MHScreen screen)
		{
			Manager.Instance.AttachModal(this, slugs, screen);
		}

		protected virtual void CustomModalSetup(GameObject go)
		{
		}

		protected virtual void AfterAttachOnScene(Modal model, ModalViewModel modalView)
		{
		}

		internal void SetUpModal(GameObject go)
		{
			CustomModalSetup(go);
		}

		internal void ModalOnScene(Modal model, ModalViewModel modalView)
		{
			AfterAttachOnScene(model, modalView);
		}

		/// <summary>
		/// The modal tells its node that its enter (or exit) animation is over.
		/// </summary>
		public void AfterEnterAnimationFinished()
		{
			Log("enter animation finished for " + GetType().Name);
		}

		public void AfterExitAnimationFinished()
		{
			Log("exit animation finished for " + GetType().Name);
			if (finishAfterExitAnimation && modalView != null)
			{
				Manager.Instance.EndModal(modalView.modal);
			}
		}
	}
}
