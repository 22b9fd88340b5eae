/*
 * Holds one analytics event row: its name, description, comment and parameter names. Event is
 * marked as the primary key and AnalyticsEventsSheet keys its cache on it. Parameters starts as an
 * empty array rather than null.
 */
using System;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
    [Serializable]
    public class AnalyticsEventRecord 
    {
#pragma warning disable
		[SerializeField, Column(Name = "Event", IsPrimaryKey = true)] private string _event;
		[SerializeField, Column(Name = "Description")] private string description;
		[SerializeField, Column(Name = "Comment")] private string comment;
		[SerializeField, Column(Name = "Parameters")] private string[] parameters = new string[0];
	#pragma warning restore

        public string Event => _event;

        public string[] Parameters => parameters;
        public string Description => description;
        public string Comment => comment;
    }
}
