using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities.Bathing;
using Pelsara.MTF.Activities.Eating;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using UnityEngine;

namespace Pelsara.MTF.UI.Activities.Bathing
{
    /// <summary>
    /// The bath: the soap rubbed on the pet foams it up to the pet's foam count; dropped with a full
    /// foam, the shower head comes in and its water on the pet rinses the foam off. Released after a
    /// full rinse, the pet is clean.
    /// </summary>
    public class BathingWindow : MonoBehaviour, IOnWindowShow
    {
        [SerializeField] private Draggable soap = null;
        [SerializeField] private ShowerHeadSubPrefab showerHead = null;
        /// <summary>
        /// How far the soap is rubbed over the pet for each foam.
        /// </summary>
        [SerializeField] private float rubDistancePerFoam = 0.05f;

        private int foamCount;
        private float rubbedDistance;
        private Vector3 lastSoapPosition;

        private int FullFoamCount { get { return ActiveTamagotchi.Instance.TamagotchiID.BathingFoamCount; } }
        private float FoamProgress { get { return (float)foamCount / FullFoamCount; } }
        private static Vector3 Eye { get { return Services.CameraController.CurrentCamera.transform.position; } }

        private void Awake()
        {
            soap.OnDragStartEvent += OnGrabSoap;
            soap.OnDragEndEvent += OnDropSoap;
        }

        void IOnWindowShow.OnWindowShow()
        {
            foamCount = 0;
            soap.gameObject.SetActive(true);
            soap.Initialize(new Plane(soap.transform.forward, soap.transform.position));
            showerHead.Instance.gameObject.SetActive(false);
        }

        private void Update()
        {
            // The soap foams the pet where the camera sees it over the pet, one foam per rubbed distance.
            Vector3 soapPosition = soap.transform.position;
            if (soap.IsDragging && foamCount < FullFoamCount && HitsPet(new Ray(Eye, soapPosition - Eye)))
            {
                rubbedDistance += Vector3.Distance(soapPosition, lastSoapPosition);
                if (rubbedDistance >= rubDistancePerFoam)
                {
                    rubbedDistance = 0f;
                    foamCount++;
                    Events.Game.Activities.Bathing.OnFoaming.Dispatch(FoamProgress);
                }
            }
            lastSoapPosition = soapPosition;
        }

        private static bool HitsPet(Ray ray)
        {
            return ActiveTamagotchiVisual.Instance.TamagotchiBehaviour.Collider.Raycast(ray, out _, Mathf.Infinity);
        }

        private void OnGrabSoap(Draggable draggable)
        {
            Events.Game.Activities.Bathing.OnGrabSoap.Dispatch();
        }

        private void OnDropSoap(Draggable draggable)
        {
            // The soap goes back to its holder.
            soap.SetLocalTargetPosition(Vector3.zero);
            Events.Game.Activities.Bathing.OnDropSoap.Dispatch(FoamProgress);
            if (foamCount < FullFoamCount)
            {
                return;
            }

            soap.gameObject.SetActive(false);
            Events.Game.Activities.Bathing.OnReadyToRinse.Dispatch();
            showerHead.Instance.Show(null, OnMoveShower, OnReleaseShower);
        }

        /// <summary>
        /// The water falls from the shower head; each move with it on the pet rinses one foam.
        /// </summary>
        private void OnMoveShower()
        {
            if (foamCount > 0 && HitsPet(new Ray(showerHead.Instance.Position, Vector3.down)))
            {
                foamCount--;
                Events.Game.Activities.Bathing.OnRinsing.Dispatch(1f - FoamProgress);
            }
        }

        private void OnReleaseShower()
        {
            Events.Game.Activities.Bathing.OnReleaseShower.Dispatch(1f - FoamProgress);
            if (foamCount > 0)
            {
                return;
            }

            showerHead.Instance.Hide();
            StatType.Dirty.SetValue(1f);
            Events.Game.Activities.Bathing.OnClean.Dispatch();
        }
    }
}
