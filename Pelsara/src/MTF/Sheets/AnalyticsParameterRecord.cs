/*
 * Holds one analytics parameter row: an Events value, a Parameters string, an
 * AnalyticsParameterType, a description, a comment and any enumerated values. Events is marked as
 * the primary key, but AnalyticsParametersSheet groups rows by it, so one Events value can carry
 * several rows. EnumeratedValues starts empty rather than null.
 */
using System;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Analytics.Sheets;

namespace Pelsara.MTF.Sheets
{
    [Serializable]
    public class AnalyticsParameterRecord 
    {
#pragma warning disable
		[SerializeField, Column(Name = "Events", IsPrimaryKey = true)] private string events;
		[SerializeField, Column(Name = "Parameters")] private string parameters;
		[SerializeField, Column(Name = "Type")] private AnalyticsParameterType type;
		[SerializeField, Column(Name = "Description")] private string description;
		[SerializeField, Column(Name = "Comment")] private string comment;
		[SerializeField, Column(Name = "Enumerated Values")] private string[] enumeratedValues = new string[0];
	#pragma warning restore

        public string Events => events;
        public string Parameters => parameters;
        public AnalyticsParameterType Type => type;
        public string Description => description;
        public string[] EnumeratedValues => enumeratedValues;
        public string Comment => comment;
    }
}
