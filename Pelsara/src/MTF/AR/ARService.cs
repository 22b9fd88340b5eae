/*
 * Starts and pauses the native AR session and mirrors the planes it reports into a dictionary
 * keyed by plane identifier. StartSession subscribes to the native plane events and StopSession
 * unsubscribes from them. Each native event updates the dictionary and is then re-raised as a C#
 * event carrying the stored anchor.
 */
using System;
using System.Collections.Generic;
using Pelsara.MTF.General;
using UnityEngine;
using UnityEngine.XR.iOS;

namespace Pelsara.MTF.AR
{
    /// <summary>
    /// Runs the device's AR session and keeps the horizontal planes it tracks.
    /// </summary>
    public class ARService : AutoRegisterService<ARService>
    {
        /// <summary>
        /// Keyed by identifier, so an update for a known plane replaces its entry instead of adding
        /// another.
        /// </summary>
        private readonly Dictionary<string, ARPlaneAnchor> planes = new Dictionary<string, ARPlaneAnchor>();

        public event Action<ARPlaneAnchor> OnPlaneAddedOrUpdatedEvent;
        public event Action<ARPlaneAnchor> OnPlaneRemovedEvent;

        /// <summary>
        /// Queried from the native interface on every read rather than cached.
        /// </summary>
        public bool IsSessionRunning { get { return UnityARSessionNativeInterface.GetARSessionNativeInterface().IsRunning; } }
        public ICollection<ARPlaneAnchor> Planes { get { return planes.Values; } }

        public void StartSession()
        {
            // Skipping a running session keeps the handlers from being subscribed twice.
            if (IsSessionRunning)
                return;

            // Subscribing before Run means planes reported as soon as the session starts are not
            // missed.
            UnityARSessionNativeInterface.ARPlaneAddedOrUpdatedEvent += OnPlaneAddedOrUpdated;
            UnityARSessionNativeInterface.ARPlaneRemovedEvent += OnPlaneRemoved;
            UnityARSessionNativeInterface.GetARSessionNativeInterface().Run();
        }

        public void StopSession()
        {
            // Unsubscribing a handler that was never added does nothing, so StopSession can be
            // called without a prior start.
            UnityARSessionNativeInterface.ARPlaneAddedOrUpdatedEvent -= OnPlaneAddedOrUpdated;
            UnityARSessionNativeInterface.ARPlaneRemovedEvent -= OnPlaneRemoved;
            UnityARSessionNativeInterface.GetARSessionNativeInterface().Pause();
            // The planes are cleared without raising OnPlaneRemovedEvent, so listeners are not
            // told about them.
            planes.Clear();
        }

        protected override void OnDestroy()
        {
            StopSession();
            base.OnDestroy();
        }

        private void OnPlaneAddedOrUpdated(string identifier, Matrix4x4 pose, Vector3 center, Vector3 extent)
        {
            // Every plane is stored as horizontal, whatever the native callback passes.
            ARPlaneAnchor anchor = new ARPlaneAnchor
            {
                identifier = identifier,
                transform = pose,
                alignment = ARPlaneAnchorAlignment.ARPlaneAnchorAlignmentHorizontal,
                center = center,
                extent = extent
            };
            planes[identifier] = anchor;
            if (OnPlaneAddedOrUpdatedEvent != null)
                OnPlaneAddedOrUpdatedEvent(anchor);
        }

        private void OnPlaneRemoved(string identifier)
        {
            ARPlaneAnchor anchor;
            // Identifiers that were never stored are ignored, so the removal event only fires for
            // known planes.
            if (!planes.TryGetValue(identifier, out anchor))
                return;

            planes.Remove(identifier);
            if (OnPlaneRemovedEvent != null)
                OnPlaneRemovedEvent(anchor);
        }
    }
}
