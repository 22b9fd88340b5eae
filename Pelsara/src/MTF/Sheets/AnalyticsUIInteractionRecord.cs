/*
 * Holds one row pairing a Sources value with a targets value; neither column is marked as a
 * primary key.
 */
using System;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
    [Serializable]
    public class AnalyticsUIInteractionRecord 
    {
#pragma warning disable
		[SerializeField, Column(Name = "Sources")] private string sources;
		[SerializeField, Column(Name = "targets")] private string targets;
	#pragma warning restore

        public string Sources => sources;
        public string Targets => targets;
    }
}
