/*
 * One recyclable background section covering floorsHeight floors of the tower. Build names the
 * piece for its floor range, shows ground objects for the lowest piece, and otherwise shows one of
 * three sky variants in a repeating cycle. CanBeRecycled reports when the piece has dropped far
 * enough below the current floor. Taps are throttled into a BackgroundTapped event once Init has
 * run.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalbelio.Tower
{
    [DisallowMultipleComponent]
    public class TowerBackgroundPieceVM : MHBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Extra floors below the current one that keep this piece from being recycled.
        /// </summary>
        public int floosVisibleBelowCurrent = 0;
        [HideInInspector]
        public int floorsHeight = 3;
        public GameObject groundObjects;
        public GameObject[] skyObjectsInOrder;
        
        protected int myBottomFloor;
        protected ThrottleCallback backgroundTap;

		void Start () 
        {
            base.Start();
		}

        public void Init()
        {
            // Until Init runs, backgroundTap is null and clicks do nothing.
            backgroundTap = new ThrottleCallback(() =>
            {
                EventBus.Instance.Publish(new TowerChannel.BackgroundTapped());
            }, "BackgroundTapped");

            backgroundTap.throttleTime = 1f;
        }

        public void Build(int myBottomFloor)
        {
            this.Log("Build background in " + this.transform.parent.gameObject.name + " for floor " + myBottomFloor);

            this.myBottomFloor = myBottomFloor;

            // With bottom floor 4 and height 3 the name is "BackPiece_4-6_".
            this.name = "BackPiece_" + myBottomFloor + "-" + (myBottomFloor + floorsHeight - 1) + "_";
            
            // Setting the objects to show
            // Ground
            bool isVisibleGround = myBottomFloor <= floorsHeight;
            // With height 3, bottom floors 3 and below show ground, and no sky object is shown
            // with it.
            groundObjects.SetActive(isVisibleGround);
            // Sky
            int pieceIndex = myBottomFloor / floorsHeight;
            bool isVisibleSky1 = !isVisibleGround && pieceIndex % 3 == 1;
            skyObjectsInOrder[0].SetActive(isVisibleSky1);
            bool isVisibleSky2 = !isVisibleGround && pieceIndex % 3 == 2;
            skyObjectsInOrder[1].SetActive(isVisibleSky2);
            bool isVisibleSky3 = !isVisibleGround && pieceIndex % 3 == 0;
            skyObjectsInOrder[2].SetActive(isVisibleSky3);
        }

        public bool CanBeRecycled(int currentFloor)
        {
            // The top floor is bottom plus height minus one: bottom 4 and height 3 give top 6,
            // which is recyclable at current floor 7 with no visible floors below, but not at 6.
            return this.myBottomFloor + floorsHeight - 1 < currentFloor - floosVisibleBelowCurrent;
        }

        public void OnPointerClick(PointerEventData e)
        {
            // This function can be called even if I have been hidden, depending of the camera angle.
            if (backgroundTap != null)
            {
                backgroundTap.Trigger();
            }
        }
    }
}
