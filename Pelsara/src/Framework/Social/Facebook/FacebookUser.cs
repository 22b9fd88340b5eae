/*
 * Holds a Facebook profile's fields and fetches its profile picture from PictureUrl on demand.
 * GetUserProfilePicture answers at once from the cached texture when one exists. Otherwise it
 * starts a Routine that runs the download routine, waits on it, and then calls back with whatever
 * texture is cached. That texture is null if the download failed, and a later request tries the
 * download again.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.Framework.Social.Facebook
{
    [System.Serializable]
    public class FacebookUser
    {
        public string Name;
        public string Id;
        public long Score;
        public System.DateTime BirthDay;
        public string Gender;
        public string Location;
        public string PictureUrl;
        public string Locale;

        private Texture2D picture;

        public FacebookUser()
        {
            Name = string.Empty;
            Id = string.Empty;
            Score = 0;
            picture = null;
        }

        /// <summary>
        /// Subtracts calendar years only, ignoring month and day; a BirthDay in 1990 read in 2024
        /// gives 34.
        /// </summary>
        public int BirthYear
        {
            get { return System.DateTime.Now.Year - BirthDay.Year; }
        }

        public void GetUserProfilePicture(System.Action<Texture> onProfilePictureReady)
        {
            if (picture != null)
            {
                onProfilePictureReady(picture);
                return;
            }
            Routine.Start(LoadAndReturnPictureWithCallback(onProfilePictureReady));
        }

        private IEnumerator LoadAndReturnPictureWithCallback(System.Action<Texture> onProfilePictureReady)
        {
            if (picture == null)
            {
                Routine loadingPictureRoutine = Routine.Start(LoadPictureRoutine());
                yield return loadingPictureRoutine;
            }

            onProfilePictureReady(picture);
        }

        private IEnumerator LoadPictureRoutine()
        {
            if (picture == null)
            {
                // Start a download of the given URL
                WWW www = new WWW(PictureUrl);

                // Wait for download to complete
                yield return www;

                // assign texture
                if (www.error != null)
                {
                    Debug.LogWarning(www.error);
                    // Leaving picture null lets the next request start a new download instead of
                    // reusing a failure.
                    this.picture = null;
                    yield break;
                }
                this.picture = www.texture;
            }
        }

        public override string ToString()
        {
            return Name + " (" + Id + ")";
        }
    }
}
