/*
 * Reports a "cloudConnect" event comparing a cloud save with the local one: whether the cloud save
 * is available, the level and play time on each side, whether a restore was proposed and whether
 * local data was overwritten.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class CloudConnectEvent : AnalyticsEvent
    {
        /// <summary>
        /// Boolean here is System.Boolean, the same type as bool, which is why the System namespace
        /// is imported.
        /// </summary>
        public CloudConnectEvent(
            Boolean cloudSaveAvailable,
            int cloudLevel,
            int localLevel,
            float cloudPlayTime,
            float localPlayTime,
            Boolean restoreCloudProposed,
            Boolean overwriteLocal
        ) : base("cloudConnect")
        {
            AddParam("cloudSaveAvailable", cloudSaveAvailable);
            // Cloud and local levels are sent as separate raw values and neither is compared with
            // the other; cloud 12 and local 9 are both sent exactly as given.
            AddParam("cloudLevel", cloudLevel);
            AddParam("localLevel", localLevel);
            AddParam("cloudPlayTime", cloudPlayTime);
            AddParam("localPlayTime", localPlayTime);
            AddParam("restoreCloudProposed", restoreCloudProposed);
            AddParam("overwriteLocal", overwriteLocal);
        }

        public static void Send(
            Boolean cloudSaveAvailable,
            int cloudLevel,
            int localLevel,
            float cloudPlayTime,
            float localPlayTime,
            Boolean restoreCloudProposed,
            Boolean overwriteLocal
        ) {
            CloudConnectEvent cloudConnect = new CloudConnectEvent(
                cloudSaveAvailable,
                cloudLevel,
                localLevel,
                cloudPlayTime,
                localPlayTime,
                restoreCloudProposed,
                overwriteLocal
            );
            cloudConnect.SendInternal();
        }
    }
}
