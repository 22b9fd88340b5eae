/*
 * Serializable record pairing a string identifier with a 64-bit score.
 */
using Facebook.Unity;
using UnityEngine;

namespace  Pelsara.Framework.Social.Facebook{
    [System.Serializable]public class FacebookUserScore
    {
        public string Id;
        public long Score;        
    }   
}
