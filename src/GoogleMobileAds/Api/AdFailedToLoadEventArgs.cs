/*
 * Event arguments carrying a text message for an ad that failed to load.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs: EventArgs
    {
        public string Message {
            set; get;
        }
    }
}
