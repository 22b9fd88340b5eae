using System;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Pelsara.MTF.Activities.Eating
{
	[RequireComponent(typeof(Collider))]
	public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Set by subclasses; not read here.
		/// </summary>
		protected bool isActive;


		public event Action<Draggable> OnDragStartEvent;
		public event Action<Draggable> OnDragEndEvent;

		private void DispatchOnDragStartEvent()
		{
			if (OnDragStartEvent != null)
			{
				OnDragStartEvent(this);
			}
		}

		private void DispatchOnDragEndEvent()
		{
			if (OnDragEndEvent != null)
			{
				OnDragEndEvent(this);
			}
		}

		public delegate void VoidDelegate();

		protected Vector3 localTargetPosition;

		private Plane dragPlane;

		// This is true if a draggable is actually moved by the user.
		protected bool isDragging;

		public bool IsDragging { get { return isDragging; } }

		// This is true when any draggable can be dragged else it will be false
		protected bool canDrag;

		protected virtual void Awake()
		{
			localTargetPosition = Vector3.zero;
			canDrag = true;
		}    
		
		public void SetLocalTargetPosition(Vector3 localTargetPosition)
		{
			this.localTargetPosition = localTargetPosition;
		}

		public virtual void Initialize(Plane dragPlane)
		{
			this.dragPlane = dragPlane;
			canDrag = true;
		}

		/* Rule of thumb for drag and drop on GameObjects:
		 * get the position from the event data
		 * convert to world position
		 * apply offsets if needed
		 * set the local position of the object to that value
		 */

		protected virtual void Update()
		{
			// Eases 30% of the remaining distance each frame, so speed depends on frame rate and
			// the target is reached only approximately.
			transform.localPosition = Vector3.Lerp(transform.localPosition, localTargetPosition, 0.3f);
		}

		private void OnDisable()
		{
			// Snaps to the target on disable so a re-enabled object does not glide from an old
			// spot.
			transform.localPosition = localTargetPosition;
		}

		public virtual void DragStart(PointerEventData eventData)
		{
			isDragging = true;
			DispatchOnDragStartEvent();
		}

		public virtual void DragEnd(PointerEventData eventData)
		{
			isDragging = false;
			DispatchOnDragEndEvent();
		}


		void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
		{
			if (!canDrag)
			{
				return;
			}

			DragStart(eventData);

			UpdatePositionOnDrag(eventData);
		}

		protected virtual void UpdatePositionOnDrag(PointerEventData eventData)
		{
			float dist;
			// Uses the press camera of the event; the raycast fails for rays parallel to the
			// plane, and the target then stays unchanged.
			Ray ray = RectTransformUtility.ScreenPointToRay(eventData.pressEventCamera, eventData.position);
			if (dragPlane.Raycast(ray, out dist))
			{
				// Stored in parent space because Update eases localPosition toward it.
				localTargetPosition = transform.parent.InverseTransformPoint(ray.origin + (ray.direction * dist));
			}
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			// A drag that began while dragging was blocked never sets isDragging, so it stays
			// ignored even if dragging is enabled mid-drag.
			if (!canDrag || !isDragging)
			{
				return;
			}

			UpdatePositionOnDrag(eventData);
		}

		void IEndDragHandler.OnEndDrag(PointerEventData eventData)
		{
			// DragEnd and its event run even when dragging is blocked, so listeners may see an end
			// without a start.
			if (canDrag)
			{
				UpdatePositionOnDrag(eventData);
			}

			DragEnd(eventData);
		}
	}
}
