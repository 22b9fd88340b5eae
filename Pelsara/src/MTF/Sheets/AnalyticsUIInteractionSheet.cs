/*
 * Exposes the uiInteraction worksheet as an asset reached through a lazily loaded Instance. It
 * uses the same document address as the other analytics sheets. Unlike them, it defines no key
 * cache, indexer, ContainsKey or OnValidate of its own, matching its record type, which has no
 * primary key column.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Analytics.Sheets;

namespace Pelsara.MTF.Sheets
{
    /// <summary>
    /// Example instance implementation of the Sheet class
    /// </summary>
    [Serializable]
	[CreateAssetMenu(menuName = "Sheets/AnalyticsUIInteractionSheet", fileName="AnalyticsUIInteractionSheet")]
    public class AnalyticsUIInteractionSheet : Pelsara.Framework.Sheets.Sheet<AnalyticsUIInteractionRecord>
    {
#pragma warning disable
		/// <summary>
		/// When this is set, WorksheetName returns the worksheetName field instead of
		/// "uiInteraction".
		/// </summary>
		[SerializeField] private bool overrideWorksheetName;
		[SerializeField, HideIf("overrideWorksheetName", false)] private string worksheetName;
#pragma warning restore

		#region Implementation

		public override string DocumentUrl 
		{
            get
            {
                return "https://docs.google.com/spreadsheets/d/ANALYTICS_SPREADSHEET_ID/edit?ts=59f0b890#gid=1428827501";
            }
        }

        public override string WorksheetName 
		{
            get
            {
                return overrideWorksheetName ? worksheetName : "uiInteraction";
            }
        }
        
        public override bool IsTransposed {
            get
            {
                return false;
            }
        }
		
		#endregion

		#region Static Access

		private static AnalyticsUIInteractionSheet instance;
		
        /// <summary>
        /// Loads lazily from Resources under the class name. A missing asset logs a warning and
        /// returns null, and the load is retried on the next access.
        /// </summary>
        public static AnalyticsUIInteractionSheet Instance {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<AnalyticsUIInteractionSheet>(typeof(AnalyticsUIInteractionSheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no AnalyticsUIInteractionSheet asset, or it is not located in resources");
                    }
                }
                return instance;
            }
        }

		
        #endregion

    }
}
