/*
 * Shows one career path of the active pet at a time and lets the player page through the list and
 * start the one shown. On each show the list is reloaded for the current pet; the displayed career
 * is the service's current one when it is in that list, otherwise the first, or null for an empty
 * list. Every paging click or start goes through UpdateVisual, which derives a CareerState and
 * sets the state markers, the study button, the paging buttons and the objective list from it.
 */
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Objectives;
using UnityEngine;

namespace Pelsara.MTF.UI.CareerProgress
{
    /// <summary>
    /// The careers of the active pet, one at a time: its state, its objectives and, when it can be
    /// chosen, the study button that starts it. Opens on the career in progress.
    /// </summary>
    public class CareersWindow : SingletonWindow<CareersWindow>, IOnWindowShow
    {
        [SerializeField]
        private StyledText careerNameText = null;
        [SerializeField]
        private GenericButtonSubprefab previousButton = null;
        [SerializeField]
        private GenericButtonSubprefab nextButton = null;
        [SerializeField]
        private GenericButtonSubprefab studyButton = null;
        [SerializeField]
        private ObjectiveGUIs objectiveGUIs = null;
        [SerializeField]
        private GameObject notAdultYetObject = null;
        [SerializeField]
        private GameObject lockedObject = null;
        [SerializeField]
        private GameObject completedObject = null;

        /// <summary>
        /// Replaced on each show; starts empty, so the count is zero before the first show.
        /// </summary>
        private IList<CareerPath> careerPaths = new List<CareerPath>();
        private CareerPath displayingCareerPath;
        /// <summary>
        /// Reused as the buffer that a previewed career fills with its requirements.
        /// </summary>
        private readonly List<Objective> previewRequirements = new List<Objective>();

        public CareerPath DisplayingCareerPath
        {
            get { return displayingCareerPath; }
        }

        public CareerState State
        {
            get { return GetState(displayingCareerPath); }
        }

        protected override void OnWindowInitialized()
        {
            previousButton.OnClickEvent += OnClickPrevious;
            nextButton.OnClickEvent += OnClickNext;
            studyButton.OnClickEvent += OnClickStudy;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            previousButton.OnClickEvent -= OnClickPrevious;
            nextButton.OnClickEvent -= OnClickNext;
            studyButton.OnClickEvent -= OnClickStudy;
        }

        void IOnWindowShow.OnWindowShow()
        {
            careerPaths = CareerPaths.CareerPaths.GetCareerPaths(ActiveTamagotchi.Instance.TamagotchiID);
            CareerPath current = Services.CareerPathService.CurrentCareerPath;
            displayingCareerPath = careerPaths.Contains(current) ? current : (careerPaths.Count > 0 ? careerPaths[0] : null);
            UpdateVisual();
        }

        /// <summary>
        /// Only an adult has careers; the career in progress may be complete already.
        /// </summary>
        public static CareerState GetState(CareerPath careerPath)
        {
            // A null career, as with an empty list, also reports NotAdultYet, which hides the
            // study button and clears the objectives.
            if (careerPath == null || ActiveTamagotchi.Instance.TamagotchiID.EvolutionPhaseID != EvolutionPhaseID.Adult)
            {
                return CareerState.NotAdultYet;
            }

            if (careerPath.IsLocked)
            {
                return CareerState.Locked;
            }

            // The service's current career is judged by the service's completion flag and any
            // other by whether it was ever completed, so a career finished earlier shows as
            // Completed and cannot be studied again.
            if (Services.CareerPathService.CurrentCareerPath == careerPath)
            {
                return Services.CareerPathService.IsComplete ? CareerState.Completed : CareerState.InProgress;
            }

            return careerPath.HasEverCompletedCareer ? CareerState.Completed : CareerState.Available;
        }

        private void OnClickPrevious()
        {
            displayingCareerPath = careerPaths.PreviousOrLast(displayingCareerPath);
            UpdateVisual();
        }

        private void OnClickNext()
        {
            displayingCareerPath = careerPaths.NextOrFirst(displayingCareerPath);
            UpdateVisual();
        }

        private void OnClickStudy()
        {
            // Checked again on click because the state is derived at that moment from the pet and
            // the service.
            if (State != CareerState.Available)
            {
                return;
            }

            Services.CareerPathService.StartCareerPath(displayingCareerPath);
            // Redrawn so the state derived after the start decides the markers and objectives.
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            CareerState state = State;

            careerNameText.Text = displayingCareerPath != null ? displayingCareerPath.DisplayName : string.Empty;
            notAdultYetObject.SetActive(state == CareerState.NotAdultYet);
            lockedObject.SetActive(state == CareerState.Locked);
            completedObject.SetActive(state == CareerState.Completed);
            studyButton.gameObject.SetActive(state == CareerState.Available);

            // The paging buttons show only when there are two or more careers.
            bool canBrowse = careerPaths.Count > 1;
            previousButton.gameObject.SetActive(canBrowse);
            nextButton.gameObject.SetActive(canBrowse);

            // The career in progress shows its own objectives with their counts; another one
            // shows what it would ask.
            if (state == CareerState.InProgress || state == CareerState.Completed && Services.CareerPathService.CurrentCareerPath == displayingCareerPath)
            {
                objectiveGUIs.Populate(Services.CareerPathService.Requirements);
            }
            else if (displayingCareerPath != null && state != CareerState.NotAdultYet)
            {
                displayingCareerPath.GenerateRequirements(previewRequirements);
                objectiveGUIs.Populate(previewRequirements);
            }
            else
            {
                objectiveGUIs.Clear();
            }
        }
    }
}
