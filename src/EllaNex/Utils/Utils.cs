/*
 * Asks Google Play Services, through Unity's Android Java bridge, whether the services are usable
 * on this device. The integer result code is mapped onto PlayServicesState.
 */
using UnityEngine;


namespace EllaNex.Utils
{
    public class Utils
    {
        public enum PlayServicesState
        {
            Null,
            Available,
            Service_missing,
            UpdateRequired,
            ServiceDisabled,
            Invalid,
            Updating
        }

        /// <summary>
        /// Gets the GoogleApiAvailability singleton and the current Unity activity, then calls
        /// isGooglePlayServicesAvailable with that activity. Because it relies on AndroidJavaClass,
        /// it can only work on an Android player with the Play Services library present.
        /// </summary>
        public static PlayServicesState GetPlayServicesState()
        {
            AndroidJavaClass GoogleApiAvailability = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
            AndroidJavaObject googleApiAvailabilityInstance = GoogleApiAvailability.CallStatic<AndroidJavaObject>("getInstance");

            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            int resultCode = googleApiAvailabilityInstance.Call<int>("isGooglePlayServicesAvailable", activity);

            // Only the listed codes are recognised.
            switch(resultCode)
            {
                case 0:
                    return PlayServicesState.Available;                    
                case 1:
                    return PlayServicesState.Service_missing;
                case 2:
                    return PlayServicesState.UpdateRequired;
                case 3:
                    return PlayServicesState.ServiceDisabled;
                case 9:
                    return PlayServicesState.Invalid;
                case 18:
                    return PlayServicesState.Updating;
                // Any code not listed, for example 4, falls back to Null rather than throwing.
                default:
                    return PlayServicesState.Null;
            }
            
        }
    }
}
