/*
 * Relays drag-end and pointer-down input from the Unity event system as plain events; each needs a
 * subscriber, since both are invoked without a null check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Telretor.Application.Entities {
	public class Scroll : MonoBehaviour, IEndDragHandler, IPointerDownHandler {
		public event System.Action OnDragEnded;
		public event System.Action OnDownPointer;

		public void OnEndDrag(PointerEventData data) {
			OnDragEnded.Invoke();
		}

		public void OnPointerDown(PointerEventData data) {
			OnDownPointer.Invoke();
		}
	}
}
